/*
 * Pairs a posting setup with a display description and orders items by that description. CompareTo
 * and the static CompareDescription delegate give the same culture-sensitive ordering, so either
 * can be used to sort a list.
 */
using System;

namespace lanleRa.SmartPost2016
{
    public class PostingListItem : IComparable<PostingListItem>
    {
        #region FIELDS

        private string _description;
        private PostingSetupBase _dataSource;

        #endregion


        #region PROPERTIES
        
        public PostingSetupBase DataSource
        {
            get { return _dataSource; }
        }

        public string Description
        {
            get { return _description; }
        }

        #endregion


        #region CONSTRUCTORS

        public PostingListItem(PostingSetupBase dataSource, string description)
        {
            _dataSource = dataSource;
            _description = description;
        }

        #endregion


        #region METHODS

        public int CompareTo(PostingListItem other)
        {
            // A null Description on this item, or a null other, throws NullReferenceException.
            return Description.CompareTo(other.Description);
        }

        #endregion


        #region STATIC METHODS

        /// <summary>
        /// A ready-made Comparison delegate with the same ordering as CompareTo, for sorting calls
        /// that take a delegate.
        /// </summary>
        public static Comparison<PostingListItem> CompareDescription = delegate(PostingListItem item1, PostingListItem item2)
        {
            return item1.Description.CompareTo(item2.Description);
        };

        #endregion
    }
}
