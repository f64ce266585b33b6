/*
 * Wraps the Dexterity form SmartPostPost and its one window so managed code can reach them through
 * typed properties. The form is a singleton built lazily through Instance. Its window proxy is
 * created on first access and cached, while each field property looks the field up by name on
 * every read. Dispose removes the form from the dictionary's Forms collection and clears the
 * static instance, so the next Instance read builds a fresh proxy. The procedure, function, table
 * and command collections hold no members.
 */
namespace Microsoft.Dexterity.Applications.SmartPostDictionary
{
	using System;
	using Microsoft.Dexterity.Bridge;

	/// <summary>
	///Form SmartPostPost
	///</summary>
	[OriginalName("SmartPostPost")]
	public class SmartPostPostForm : FormProxy, IDisposable
	{
		/// <summary>
		/// Static and shared by all callers; Instance sets it on first use and Dispose resets it to
		/// null.
		/// </summary>
		private static SmartPostPostForm instance;
		private bool disposed;

		private SmartPostPostWindow _SmartPostPost;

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

			// The flag stops a second removal, so repeated Dispose calls do nothing; a new object
			// from Instance starts with the flag false.
			if (!this.Disposed_)
			{
				root.Dictionary.Forms.Remove(root.Dictionary.Forms["SmartPostPost"]);
				this.Disposed_ = true;
				// Clearing the static reference makes the next Instance read build a new form
				// proxy instead of returning this disposed one.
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
		/// Creates a new SmartPostPostForm
		/// </summary>
		protected SmartPostPostForm() : base(root.Dictionary.Forms["SmartPostPost"])
		{
		}

		/// <summary>
		/// SmartPostPostForm instance
		/// </summary>
		internal static SmartPostPostForm Instance
		{
			get
			{
				// Built on the first read, then reused until Dispose clears it.
				if (instance == null)
				{
					instance = new SmartPostPostForm();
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
		/// SmartPostPost window
		/// </summary>
		[OriginalName("SmartPostPost")]
		public SmartPostPostWindow SmartPostPost
		{
			get
			{
				// The window proxy is built once per form object and kept; a form recreated after
				// Dispose gets its own.
				if (_SmartPostPost == null)
				{
					_SmartPostPost = new SmartPostPostWindow();
				}
				return _SmartPostPost;
			}
		}

		/// <summary>window SmartPostPost</summary>
		[OriginalName("SmartPostPost")]
		public class SmartPostPostWindow : WindowProxy
		{
			protected internal SmartPostPostWindow() : base(root.Dictionary.Forms["SmartPostPost"].Windows["SmartPostPost"])
			{
			}

			/// <summary>field (L) PushButton0</summary>
			[OriginalName("(L) PushButton0")]
			public PushButton LocalPushButton0
			{
				// Each read resolves the form, window and field by name and casts the result; if
				// the dictionary field is not a push button, the cast throws InvalidCastException.
				get { return (PushButton)root.Dictionary.Forms["SmartPostPost"].Windows["SmartPostPost"].Fields["(L) PushButton0"]; }
			}
			/// <summary>field Batch Source</summary>
			[OriginalName("Batch Source")]
			public FieldWithEvents<string> BatchSource
			{
				get { return (FieldWithEvents<string>)root.Dictionary.Forms["SmartPostPost"].Windows["SmartPostPost"].Fields["Batch Source"]; }
			}
			/// <summary>field Batch Number</summary>
			[OriginalName("Batch Number")]
			public FieldWithEvents<string> BatchNumber
			{
				get { return (FieldWithEvents<string>)root.Dictionary.Forms["SmartPostPost"].Windows["SmartPostPost"].Fields["Batch Number"]; }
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
