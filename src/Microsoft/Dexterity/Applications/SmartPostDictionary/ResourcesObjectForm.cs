namespace Microsoft.Dexterity.Applications.SmartPostDictionary
{
	using System;
	using Microsoft.Dexterity.Bridge;

	/// <summary>
	///Form ResourcesObject
	///</summary>
	[OriginalName("ResourcesObject")]
	public class ResourcesObjectForm : FormProxy, IDisposable
	{
		private static ResourcesObjectForm instance;
		private bool disposed;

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
				root.Dictionary.Forms.Remove(root.Dictionary.Forms["ResourcesObject"]);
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
		/// Creates a new ResourcesObjectForm
		/// </summary>
		protected ResourcesObjectForm() : base(root.Dictionary.Forms["ResourcesObject"])
		{
		}

		/// <summary>
		/// ResourcesObjectForm instance
		/// </summary>
		internal static ResourcesObjectForm Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new ResourcesObjectForm();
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
