/*
 * Holds one GP company as a posting routine sees it: its ids, display name, a Selected flag and a
 * link to a PostingRoutine. HandleDerivedSetup gives blank defaults, and CheckRequired demands
 * both the inter-company id and the name. Equals and GetHashCode treat two instances as the same
 * company whenever their InterCompanyId values match.
 */
using System;

namespace lanleRa.SmartPost2016
{

    public class GpCompany : EntityBase
    {

        #region Constructors

        public GpCompany()
        {
        }

        #endregion

        #region Public properties

        private Guid _id;
        private short _companyId;
        private string _interCompanyId;
        private string _companyName;
        private bool _selected;
        private PostingRoutine _postingRoutine;

        public virtual Guid Id { get { return _id; } set { _id = value; } }

        public virtual short CompanyId { get { return _companyId; } set { _companyId = value; } }

        public virtual string InterCompanyId { get { return _interCompanyId; } set { _interCompanyId = value; } }

        public virtual string CompanyName { get { return _companyName; } set { _companyName = value; } }

        public virtual bool Selected { get { return _selected; } set { _selected = value; } }

        public virtual PostingRoutine PostingRoutine { get { return _postingRoutine; } set { _postingRoutine = value; } }

        #endregion

        #region HandleDerivedSetup
        public override void HandleDerivedSetup()
        {
            // Empty strings rather than null, so CheckRequired's comparisons with string.Empty see
            // unset text fields as missing.
            _interCompanyId = string.Empty;
            _companyName = string.Empty;
            _companyId = 0;
            _selected = false;
        }
        #endregion

        #region CheckRequired
        public override bool CheckRequired()
        {
            // Only an exact empty string fails. A null id or name compares unequal to string.Empty
            // and passes.
            if(_interCompanyId == string.Empty || _companyName == string.Empty)
                return false;
            return true;
        }
        #endregion

        #region Equals
        public override bool Equals(object obj)
        {
            bool equals = false;
            if (obj != null)
            {
                GpCompany thisItem = obj as GpCompany;
                if (thisItem != null)
                {
                    // Identity rests on InterCompanyId alone. Id, CompanyId and name are ignored,
                    // so two records for the same company with different Guids are equal.
                    equals = this.InterCompanyId == thisItem.InterCompanyId;
                }
            }
            return equals;
        }
        #endregion

        #region GetHashCode
        public override int GetHashCode()
        {
            // The hash follows InterCompanyId alone, as Equals does. A null id hashes as empty.
            return ("" + this.InterCompanyId).GetHashCode();
        }
        #endregion

    }
}
