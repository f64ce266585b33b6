/*
 * Marks a class as a posting setup with a display name and a flag for whether it appears in the
 * UI. The constructor sets both values, and they are read-only afterwards.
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
