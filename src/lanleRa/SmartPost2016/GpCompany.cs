/*
 * An entity for a company, holding a Guid key, a numeric company id, an intercompany id, a name, a
 * selection flag and a posting routine. Setup fills in empty defaults, and CheckRequired demands a
 * non-empty intercompany id and name. Equality and hashing both depend only on InterCompanyId, so
 * two instances with different Guids or names but the same intercompany id compare equal.
 */
using System;

namespace lanleRa.SmartPost2016
{
    public class GpCompany : EntityBase
    {
        private Guid _id;
        private short _companyId;
        private string _interCompanyId;
        private string _companyName;
        private bool _selected;
        private PostingRoutine _postingRoutine;

        #region PROPERTIES

        public virtual Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public virtual short CompanyId
        {
            get { return _companyId; }
            set { _companyId = value; }
        }

        public virtual string InterCompanyId
        {
            get { return _interCompanyId; }
            set { _interCompanyId = value; }
        }

        public virtual string CompanyName
        {
            get { return _companyName; }
            set { _companyName = value; }
        }

        public virtual bool Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        public virtual PostingRoutine PostingRoutine
        {
            get { return _postingRoutine; }
            set { _postingRoutine = value; }
        }

        #endregion

        #region CONSTRUCTORS

        public GpCompany() : base() { }

        #endregion

        /// <summary>
        /// _id and _postingRoutine are left as they are; only the identifying text, the numeric id
        /// and the selection flag are reset.
        /// </summary>
        public override void HandleDerivedSetup()
        {
            _interCompanyId = string.Empty;
            _companyName = string.Empty;
            _companyId = 0;
            _selected = false;
        }

        public override bool CheckRequired()
        {
            // The test is against string.Empty only, so a null id or name is not equal to it and
            // does not make this return false.
            if (_interCompanyId == string.Empty || _companyName == string.Empty)
                return false;
            else
                return true;
        }

        #region PUBLIC METHODS
        public override bool Equals(object obj)
        {
            bool isEqual = false;

            if (obj != null)
            {
                GpCompany temp = obj as GpCompany;

                if (temp != null)
                {
                    // String == is an ordinal, case-sensitive comparison, so "ABC" and "abc" are
                    // different companies; two null ids compare equal.
                    isEqual = (this.InterCompanyId == temp.InterCompanyId);
                }
            }

            return isEqual;
        }

        /// <summary>
        /// The hash follows InterCompanyId alone, as Equals does. Don't change it while the company
        /// is a key in a hashed collection.
        /// </summary>
        public override int GetHashCode()
        {
            // A null InterCompanyId concatenates as an empty string.
            return ("" + InterCompanyId).GetHashCode();
        }
        #endregion
    }
}
