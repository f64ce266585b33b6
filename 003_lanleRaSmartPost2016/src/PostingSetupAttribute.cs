/*
 * Marks a posting-setup class with a friendly name and a flag for showing it in the UI, as on
 * FinancialPosting.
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
			get
			{
				return _friendlyName;
			}
		}

		public bool ShowInUI
		{
			get
			{
				return _showInUI;
			}
		}

		public PostingSetupAttribute(string friendlyName, bool showInUI)
		{
			_friendlyName = friendlyName;
			_showInUI = showInUI;
		}
	}
}
