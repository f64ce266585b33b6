/*
 * Pairs a posting setup with a display text and orders such pairs by that text, so a list of
 * setups can be sorted for display.
 */
namespace lanleRa.SmartPost2016
{
    using System;
    using System.Data.OracleClient;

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
        /// Culture-sensitive comparison of the two descriptions; a null other or a null Description
        /// throws.
        /// </summary>
        public int CompareTo(PostingListItem other)
        {
            return Description.CompareTo(other.Description);
        }

        /// <summary>
        /// Same ordering as CompareTo, given as a delegate for List.Sort.
        /// </summary>
        public static Comparison<PostingListItem> CompareDescription = delegate(PostingListItem item1, PostingListItem item2)
        {
            return item1.Description.CompareTo(item2.Description);
        };
    }
 }
