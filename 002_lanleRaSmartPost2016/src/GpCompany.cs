/*
 * Holds one GP company as a posting target: its ids, its name, a Selected flag and a
 * PostingRoutine reference. PostingHandler posts only for companies whose Selected flag is true.
 * Equals and GetHashCode both use InterCompanyId alone, so two instances with the same
 * InterCompanyId count as one company in sets and lookups.
 */
namespace lanleRa.SmartPost2016
{
    public class GpCompany : EntityBase
    {

        #region Properties

        private System.Guid _id;
        public virtual System.Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private short _companyId;
        public virtual short CompanyId
        {
            get { return _companyId; }
            set { _companyId = value; }
        }

        private string _interCompanyId;
        public virtual string InterCompanyId
        {
            get { return _interCompanyId; }
            set { _interCompanyId = value; }
        }

        private string _companyName;
        public virtual string CompanyName
        {
            get { return _companyName; }
            set { _companyName = value; }
        }

        private bool _selected;
        public virtual bool Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        private PostingRoutine _postingRoutine;
        public virtual PostingRoutine PostingRoutine
        {
            get { return _postingRoutine; }
            set { _postingRoutine = value; }
        }
        
        #endregion

        #region Constructors

        public GpCompany() { }

        #endregion

        /// <summary>
        /// Sets the strings to empty rather than null. CheckRequired compares with string.Empty, so
        /// after this reset a new company fails that check until both the id and the name are
        /// filled.
        /// </summary>
        public override void HandleDerivedSetup()
        {
            _interCompanyId = string.Empty;
            _companyName = string.Empty;
            _companyId = 0;
            _selected = false;
        }

        /// <summary>
        /// Returns false when either InterCompanyId or CompanyName is empty. For example, a company
        /// with an InterCompanyId but an empty name fails.
        /// </summary>
        public override bool CheckRequired()
        {
            if (_interCompanyId == string.Empty ||
                _companyName == string.Empty)
                return false;
            return true;
        }

        /// <summary>
        /// Compares InterCompanyId only and ignores Id, CompanyId and the name, so two instances
        /// with different Guid Ids but the same InterCompanyId are equal. A null argument, or one
        /// that is not a GpCompany, gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var result = false;
            if (obj != null)
            {
                var other = obj as GpCompany;
                if (other != null)
                    result = InterCompanyId == other.InterCompanyId;
            }
            return result;
        }

        public override int GetHashCode()
        {
            // The hash follows InterCompanyId alone, as Equals does. A null id hashes as empty.
            return ("" + InterCompanyId).GetHashCode();
        }
    }
}
