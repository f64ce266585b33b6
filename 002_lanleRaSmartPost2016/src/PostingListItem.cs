/*
 * Pairs a posting setup with a display description and orders items by that description.
 */
using System;

namespace lanleRa.SmartPost2016
{
    public class PostingListItem : IComparable<PostingListItem>
    {
        private string _description;
        private PostingSetupBase _dataSource;

        public PostingSetupBase DataSource
        {
            get
            {
                return _dataSource;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
        }

        public PostingListItem(PostingSetupBase dataSource, string description)
        {
            _dataSource = dataSource;
            _description = description;
        }

        /// <summary>
        /// Uses culture-sensitive string comparison; a null Description on this item, or a null
        /// other, throws.
        /// </summary>
        public int CompareTo(PostingListItem other)
        {
            return Description.CompareTo(other.Description);
        }

        /// <summary>
        /// Same ordering as CompareTo, as a delegate for sort calls that take a Comparison.
        /// </summary>
        public static Comparison<PostingListItem> CompareDescription =
        (PostingListItem item1, PostingListItem item2) =>
        {
            return item1.Description.CompareTo(item2.Description);
        };
    }
}
