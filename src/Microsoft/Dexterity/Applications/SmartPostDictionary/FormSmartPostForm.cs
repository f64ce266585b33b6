namespace Microsoft.Dexterity.Applications.SmartPostDictionary
{
	using System;
	using Microsoft.Dexterity.Bridge;

	/// <summary>
	///Form FormSmartPost
	///</summary>
	[OriginalName("FormSmartPost")]
	public class FormSmartPostForm : FormProxy, IDisposable
	{
		private static FormSmartPostForm instance;
		private bool disposed;

		private FormSmartPostWindow _FormSmartPost;

		/// <summary>Dispose of the form</summary>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>Dispose the form when managedResources is true</summary>
		protected virtual void Dispose(bool managedResources)
		{
			if (!managedResources)
			{
				return;
			}

			if (!this.Disposed_)
			{
				root.Dictionary.Forms.Remove(root.Dictionary.Forms["FormSmartPost"]);
				this.Disposed_ = true;
				instance = null;
			}
		}

		#region Child collections

		private FormProcedures procedures = new FormProcedures();
		/// <summary>Procedures</summary>
		public FormProcedures Procedures
		{
			get { return this.procedures; }
		}

		private FormFunctions functions = new FormFunctions();
		/// <summary>Functions</summary>
		public FormFunctions Functions
		{
			get { return this.functions; }
		}

		private FormTables tables = new FormTables();
		/// <summary>Tables</summary>
		public FormTables Tables
		{
			get { return this.tables; }
		}

		private FormCommands commands = new FormCommands();
		/// <summary>Commands</summary>
		public FormCommands Commands
		{
			get { return this.commands; }
		}
		#endregion

		/// <summary>
		/// Creates a new FormSmartPostForm
		/// </summary>
		protected FormSmartPostForm() : base(root.Dictionary.Forms["FormSmartPost"])
		{
		}

		/// <summary>
		/// FormSmartPostForm instance
		/// </summary>
		internal static FormSmartPostForm Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new FormSmartPostForm();
				}
				return instance;
			}
		}

		private bool Disposed_
		{
			get { return this.disposed; }
			set { this.disposed = value; }
		}

		/// <summary>
		/// FormSmartPost window
		/// </summary>
		[OriginalName("FormSmartPost")]
		public FormSmartPostWindow FormSmartPost
		{
			get
			{
				if (_FormSmartPost == null)
				{
					_FormSmartPost = new FormSmartPostWindow();
				}
				return _FormSmartPost;
			}
		}

		/// <summary>window FormSmartPost</summary>
		[OriginalName("FormSmartPost")]
		public class FormSmartPostWindow : WindowProxy
		{
			protected internal FormSmartPostWindow() : base(root.Dictionary.Forms["FormSmartPost"].Windows["FormSmartPost"])
			{
			}
		}

		/// <summary>
		/// Procedures collection class
		/// </summary>
		public class FormProcedures
		{
			protected internal FormProcedures()
			{
			}
		}

		/// <summary>
		/// Functions collection class
		/// </summary>
		public class FormFunctions
		{
			protected internal FormFunctions()
			{
			}
		}

		/// <summary>
		/// Tables in dictionary class
		/// </summary>
		public class FormTables
		{
			protected internal FormTables()
			{
			}
		}

		/// <summary>
		/// Menu command collection class
		/// </summary>
		public class FormCommands
		{
			protected internal FormCommands()
			{
			}
		}
	}
}
