/*
 * Class-only attribute carrying a friendly name and a show-in-UI flag, both set once by its
 * constructor and read-only afterwards.
 */
using System;

namespace lanleRa.SmartPost2016
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PostingSetupAttribute : Attribute
    {
        private string _friendlyName;
        private bool _showInUI;

        public string FriendlyName
        {
            get { return _friendlyName; }
        }

        public bool ShowInUI
        {
            get { return _showInUI; }
        }

        public PostingSetupAttribute(string friendlyName, bool showInUI)
        {
            _friendlyName = friendlyName;
            _showInUI = showInUI;
        }
    }
}
