/*
 * Exposes the Dexterity form SP_Registration to managed code: its SmartPost Registration window
 * and fields, two form procedures and one table. The form, its window proxy and each procedure
 * wrapper are created lazily and reused. Dispose removes the form from the dictionary and clears
 * only the form's static instance, so the procedure singletons, and any handlers attached to them,
 * stay in place. A procedure call packs its parameters into an Argument array in declaration
 * order, runs the script looked up by name, and copies back any in-out value. Event handlers see
 * those arguments through an InvokeEventArgs built from the array.
 */
namespace Microsoft.Dexterity.Applications.SmartPostDictionary
{
	using System;
	using Microsoft.Dexterity.Bridge;

	/// <summary>
	///Form SP_Registration
	///</summary>
	[OriginalName("SP_Registration")]
	public class SpRegistrationForm : FormProxy, IDisposable
	{
		/// <summary>
		/// Static, so every caller of Instance shares one proxy until Dispose sets this back to
		/// null.
		/// </summary>
		private static SpRegistrationForm instance;
		private bool disposed;

		private SmartPostRegistrationWindow _SmartPostRegistration;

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

			// Removal happens at most once per form object, and later Dispose calls skip it.
			// Clearing instance afterwards lets Instance build a new proxy.
			if (!this.Disposed_)
			{
				root.Dictionary.Forms.Remove(root.Dictionary.Forms["SP_Registration"]);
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
		/// Creates a new SpRegistrationForm
		/// </summary>
		protected SpRegistrationForm() : base((DictionaryForm)root.Dictionary.Forms["SP_Registration"])
		{
		}

		/// <summary>
		/// SpRegistrationForm instance
		/// </summary>
		internal static SpRegistrationForm Instance
		{
			get
			{
				// Built on the first read and returned on every later read until Dispose resets
				// it.
				if (instance == null)
				{
					instance = new SpRegistrationForm();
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
		/// SmartPost Registration window
		/// </summary>
		[OriginalName("SmartPost Registration")]
		public SmartPostRegistrationWindow SmartPostRegistration
		{
			get
			{
				// The window proxy is cached per form object, so a form recreated after Dispose
				// creates a new window proxy.
				if (_SmartPostRegistration == null)
				{
					_SmartPostRegistration = new SmartPostRegistrationWindow();
				}
				return _SmartPostRegistration;
			}
		}

		/// <summary>window SmartPost Registration</summary>
		[OriginalName("SmartPost Registration")]
		public class SmartPostRegistrationWindow : WindowProxy
		{
			protected internal SmartPostRegistrationWindow() : base((Window)root.Dictionary.Forms["SP_Registration"].Windows["SmartPost Registration"])
			{
			}

			/// <summary>field AccountCode</summary>
			[OriginalName("AccountCode")]
			public FieldWithEvents<string> AccountCode
			{
				// Field properties are not cached. Each read resolves form, window and field by
				// name and casts the result, which throws InvalidCastException if the dictionary
				// field is of another kind.
				get { return (FieldWithEvents<string>)root.Dictionary.Forms["SP_Registration"].Windows["SmartPost Registration"].Fields["AccountCode"]; }
			}
			/// <summary>field (L) LicenseType</summary>
			[OriginalName("(L) LicenseType")]
			public SingleSelectList<short> LocalLicenseType
			{
				// Typed as a single-select list over short values, unlike the plain
				// FieldWithEvents properties around it.
				get { return (SingleSelectList<short>)root.Dictionary.Forms["SP_Registration"].Windows["SmartPost Registration"].Fields["(L) LicenseType"]; }
			}
			/// <summary>field Expiration Date</summary>
			[OriginalName("Expiration Date")]
			public FieldWithEvents<DateTime> ExpirationDate
			{
				get { return (FieldWithEvents<DateTime>)root.Dictionary.Forms["SP_Registration"].Windows["SmartPost Registration"].Fields["Expiration Date"]; }
			}
			/// <summary>field IntegerValue</summary>
			[OriginalName("IntegerValue")]
			public FieldWithEvents<short> IntegerValue
			{
				get { return (FieldWithEvents<short>)root.Dictionary.Forms["SP_Registration"].Windows["SmartPost Registration"].Fields["IntegerValue"]; }
			}
			/// <summary>field (L) installedVersion</summary>
			[OriginalName("(L) installedVersion")]
			public FieldWithEvents<string> LocalInstalledVersion
			{
				get { return (FieldWithEvents<string>)root.Dictionary.Forms["SP_Registration"].Windows["SmartPost Registration"].Fields["(L) installedVersion"]; }
			}
			/// <summary>field (L) registeredVersion</summary>
			[OriginalName("(L) registeredVersion")]
			public FieldWithEvents<string> LocalRegisteredVersion
			{
				get { return (FieldWithEvents<string>)root.Dictionary.Forms["SP_Registration"].Windows["SmartPost Registration"].Fields["(L) registeredVersion"]; }
			}
			/// <summary>field Save Button</summary>
			[OriginalName("Save Button")]
			public PushButton SaveButton
			{
				get { return (PushButton)root.Dictionary.Forms["SP_Registration"].Windows["SmartPost Registration"].Fields["Save Button"]; }
			}
			/// <summary>field Cancel Button</summary>
			[OriginalName("Cancel Button")]
			public PushButton CancelButton
			{
				get { return (PushButton)root.Dictionary.Forms["SP_Registration"].Windows["SmartPost Registration"].Fields["Cancel Button"]; }
			}
			/// <summary>field Site Name</summary>
			[OriginalName("Site Name")]
			public FieldWithEvents<string> SiteName
			{
				get { return (FieldWithEvents<string>)root.Dictionary.Forms["SP_Registration"].Windows["SmartPost Registration"].Fields["Site Name"]; }
			}
			/// <summary>field Registration_Keys[1]</summary>
			[OriginalName("Registration_Keys[1]")]
			public FieldWithEvents<string> RegistrationKeys1
			{
				// The two Registration_Keys elements are exposed as separate properties, each
				// addressed by the element's indexed name.
				get { return (FieldWithEvents<string>)root.Dictionary.Forms["SP_Registration"].Windows["SmartPost Registration"].Fields["Registration_Keys[1]"]; }
			}
			/// <summary>field Registration_Keys[2]</summary>
			[OriginalName("Registration_Keys[2]")]
			public FieldWithEvents<string> RegistrationKeys2
			{
				get { return (FieldWithEvents<string>)root.Dictionary.Forms["SP_Registration"].Windows["SmartPost Registration"].Fields["Registration_Keys[2]"]; }
			}
		}

		/// <summary>procedure InitializeWindowRibbon</summary>
		/// <remarks>
		/// inParam1 : ProductId
		/// inParam2 : FormId
		/// inParam3 : WindowId
		/// inParam4 : WindowType
		/// inoutParam5 : RibbonTag
		/// </remarks>
		public class InitializeWindowRibbonProcedure : ProcedureBase
		{
			/// <summary>
			/// One wrapper for this procedure is shared process-wide through _Instance; the form's
			/// Dispose does not reset it.
			/// </summary>
			private static InitializeWindowRibbonProcedure instance;
			/// <summary>
			/// Created empty on the first read of UserProperties; every user of the singleton
			/// shares the same dictionary.
			/// </summary>
			private System.Collections.Generic.Dictionary<string, string> userProperties;
			private string documentation;
			/// <summary>Delegate for events InvokeBeforeOriginal and InvokeAfterOriginal</summary>
			public delegate void InvokeEventHandler(object sender, InvokeEventArgs e);
			/// <summary>Fires before procedure InitializeWindowRibbon</summary>
			/// <remarks>
			/// inParam1 : ProductId
			/// inParam2 : FormId
			/// inParam3 : WindowId
			/// inParam4 : WindowType
			/// inoutParam5 : RibbonTag
			/// </remarks>
			public event InvokeEventHandler InvokeBeforeOriginal
			{
				add { AddEventHandler(value, AttachType.Before); }
				remove { RemoveEventHandler(value); }
			}
			/// <summary>Fires after procedure InitializeWindowRibbon</summary>
			/// <remarks>
			/// inParam1 : ProductId
			/// inParam2 : FormId
			/// inParam3 : WindowId
			/// inParam4 : WindowType
			/// inoutParam5 : RibbonTag
			/// </remarks>
			public event InvokeEventHandler InvokeAfterOriginal
			{
				add { AddEventHandler(value, AttachType.After); }
				remove { RemoveEventHandler(value); }
			}

			private InitializeWindowRibbonProcedure()
			{
			}

			protected override Script WrappedScript
			{
				// Resolved by name each time it is read, so nothing about the script is stored on
				// the wrapper.
				get { return root.Dictionary.Forms["SP_Registration"].Procedures["InitializeWindowRibbon"]; }
			}


			/// <summary>
			/// This singleton instance will return a procedure that
			/// will call the latest loaded modifications
			/// </summary>
			[CLSCompliant(false)]
			public static InitializeWindowRibbonProcedure _Instance
			{
				get
				{
					if (instance == null)
					{
						instance = new InitializeWindowRibbonProcedure();
					}
					return instance;
				}
			}

			/// <summary> collection of user settable properties</summary>
			public System.Collections.Generic.Dictionary<string, string> UserProperties
			{
				get
				{
					if (userProperties == null)
					{
						System.Collections.Generic.Dictionary<string, string> value = new System.Collections.Generic.Dictionary<string, string>();
						userProperties = value;
					}
					return userProperties;
				}
			}

			/// <summary>
			/// Procedure documentation
			/// </summary>
			public string Documentation
			{
				get
				{
					if (documentation == null)
					{
						documentation = @"";
					}
					return documentation;
				}
			}

			protected override void FireInvokeEvent(Argument[] args, Delegate handler)
			{
				((InvokeEventHandler)handler)(this, new InvokeEventArgs(args));
			}

			/// <summary>Invoke procedure InitializeWindowRibbon</summary>
			public void Invoke(FieldReadOnly<short> ProductId, FieldReadOnly<short> FormId, FieldReadOnly<short> WindowId, FieldReadOnly<short> WindowType, ref Field<short> RibbonTag)
			{
				// Local variables
				Argument[] args = new Argument[5];
				// Argument positions must match the script's parameter order. Indexes 0 to 3 carry
				// the four in values, and index 4 carries RibbonTag's current value, which the
				// script may change.
				args[0] = base.PrimitiveToArgument<short>(ProductId);
				args[1] = base.PrimitiveToArgument<short>(FormId);
				args[2] = base.PrimitiveToArgument<short>(WindowId);
				args[3] = base.PrimitiveToArgument<short>(WindowType);
				args[4] = base.PrimitiveToArgument<short>(RibbonTag);

				// The script works on the array, and index 4 is read back from it afterwards.
				this.WrappedScript.Invoke(args);

				// Only an unanchored RibbonTag is updated from args[4]; an anchored field is left
				// untouched. For example, if RibbonTag held 0 and the script set the argument to
				// 7, an unanchored RibbonTag now holds 7.
				if (!RibbonTag.IsAnchored)
				{
					RibbonTag.Value = (short)args[4].Value;
				}
			}

			/// <summary>Invoke procedure InitializeWindowRibbon</summary>
			public void Invoke(short ProductId, short FormId, short WindowId, short WindowType, ref short RibbonTag)
			{
				// The primitive overload wraps each short in a field object through explicit
				// conversions so that it can reuse the field-based Invoke.
				FieldReadOnly<short> ProductId_field = (FieldReadOnly<short>)(ProductId);
				FieldReadOnly<short> FormId_field = (FieldReadOnly<short>)(FormId);
				FieldReadOnly<short> WindowId_field = (FieldReadOnly<short>)(WindowId);
				FieldReadOnly<short> WindowType_field = (FieldReadOnly<short>)(WindowType);
				Field<short> RibbonTag_field = (Field<short>)(RibbonTag);
				Invoke(ProductId_field, FormId_field, WindowId_field, WindowType_field, ref RibbonTag_field);
				// Converts back whatever value RibbonTag_field holds after the call, so the
				// caller's ref short sees the script's result.
				RibbonTag = (short)RibbonTag_field;
			}

			public class InvokeEventArgs : ProcedureEventArgs
			{
				internal InvokeEventArgs(Argument[] args) : base(args)
				{
					// Each argument is converted to short with Convert.ChangeType and cached, so
					// the in properties report the values as they were when these event args were
					// built.
					this._ProductId = (short)Convert.ChangeType(args[0].Value,
							typeof(short));
					this._FormId = (short)Convert.ChangeType(args[1].Value,
							typeof(short));
					this._WindowId = (short)Convert.ChangeType(args[2].Value,
							typeof(short));
					this._WindowType = (short)Convert.ChangeType(args[3].Value,
							typeof(short));
					this._RibbonTag = (short)Convert.ChangeType(args[4].Value,
							typeof(short));
				}

				short _ProductId;
				/// <summary>parameter inParam1 : ProductId</summary>
				public virtual short inParam1
				{
					get
					{
						return _ProductId;
					}
				}

				short _FormId;
				/// <summary>parameter inParam2 : FormId</summary>
				public virtual short inParam2
				{
					get
					{
						return _FormId;
					}
				}

				short _WindowId;
				/// <summary>parameter inParam3 : WindowId</summary>
				public virtual short inParam3
				{
					get
					{
						return _WindowId;
					}
				}

				short _WindowType;
				/// <summary>parameter inParam4 : WindowType</summary>
				public virtual short inParam4
				{
					get
					{
						return _WindowType;
					}
				}

				short _RibbonTag;
				/// <summary>parameter inoutParam5 : RibbonTag</summary>
				public virtual short inoutParam5
				{
					get
					{
						return _RibbonTag;
					}
					// Setting the in-out value updates the cached copy and also the underlying
					// argument at index 4, so a handler's change is not lost in the copy.
					set
					{
						_RibbonTag = value;
						_arguments[4].Value = value;
					}
				}
			}
		}

		/// <summary>procedure SetFields</summary>
		/// <remarks>
		/// inParam1 : LanleRaGuid
		/// </remarks>
		public class SetFieldsProcedure : ProcedureBase
		{
			/// <summary>
			/// A shared singleton like the other procedure wrapper, and likewise untouched by the
			/// form's Dispose.
			/// </summary>
			private static SetFieldsProcedure instance;
			private System.Collections.Generic.Dictionary<string, string> userProperties;
			private string documentation;
			/// <summary>Delegate for events InvokeBeforeOriginal and InvokeAfterOriginal</summary>
			public delegate void InvokeEventHandler(object sender, InvokeEventArgs e);
			/// <summary>Fires before procedure SetFields</summary>
			/// <remarks>
			/// inParam1 : LanleRaGuid
			/// </remarks>
			public event InvokeEventHandler InvokeBeforeOriginal
			{
				add { AddEventHandler(value, AttachType.Before); }
				remove { RemoveEventHandler(value); }
			}
			/// <summary>Fires after procedure SetFields</summary>
			/// <remarks>
			/// inParam1 : LanleRaGuid
			/// </remarks>
			public event InvokeEventHandler InvokeAfterOriginal
			{
				add { AddEventHandler(value, AttachType.After); }
				remove { RemoveEventHandler(value); }
			}

			private SetFieldsProcedure()
			{
			}

			protected override Script WrappedScript
			{
				// Looked up by name on every read.
				get { return root.Dictionary.Forms["SP_Registration"].Procedures["SetFields"]; }
			}


			/// <summary>
			/// This singleton instance will return a procedure that
			/// will call the latest loaded modifications
			/// </summary>
			[CLSCompliant(false)]
			public static SetFieldsProcedure _Instance
			{
				get
				{
					if (instance == null)
					{
						instance = new SetFieldsProcedure();
					}
					return instance;
				}
			}

			/// <summary> collection of user settable properties</summary>
			public System.Collections.Generic.Dictionary<string, string> UserProperties
			{
				get
				{
					if (userProperties == null)
					{
						System.Collections.Generic.Dictionary<string, string> value = new System.Collections.Generic.Dictionary<string, string>();
						userProperties = value;
					}
					return userProperties;
				}
			}

			/// <summary>
			/// Procedure documentation
			/// </summary>
			public string Documentation
			{
				get
				{
					if (documentation == null)
					{
						documentation = @"";
					}
					return documentation;
				}
			}

			/// <summary>
			/// Casts the stored delegate back to this class's InvokeEventHandler and wraps the raw
			/// arguments in InvokeEventArgs for it.
			/// </summary>
			protected override void FireInvokeEvent(Argument[] args, Delegate handler)
			{
				((InvokeEventHandler)handler)(this, new InvokeEventArgs(args));
			}

			/// <summary>Invoke procedure SetFields</summary>
			public void Invoke(FieldReadOnly<string> LanleRaGuid)
			{
				// Local variables
				Argument[] args = new Argument[1];
				// The single in parameter is passed alone; with no in-out parameter, nothing is
				// read back after the script runs.
				args[0] = base.PrimitiveToArgument<string>(LanleRaGuid);

				this.WrappedScript.Invoke(args);

			}

			public class InvokeEventArgs : ProcedureEventArgs
			{
				internal InvokeEventArgs(Argument[] args) : base(args)
				{
					this._LanleRaGuid = (string)Convert.ChangeType(args[0].Value,
							typeof(string));
				}

				string _LanleRaGuid;
				/// <summary>parameter inParam1 : LanleRaGuid</summary>
				public virtual string inParam1
				{
					get
					{
						return _LanleRaGuid;
					}
				}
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

			/// <summary>
			/// InitializeWindowRibbon: Procedure
			/// </summary>
			[OriginalName("InitializeWindowRibbon")]
			public InitializeWindowRibbonProcedure InitializeWindowRibbon
			{
				get
				{
					// Returns the static singleton, so every FormProcedures object, and therefore
					// every form instance, hands out the same wrapper.
					return InitializeWindowRibbonProcedure._Instance;
				}
			}

			/// <summary>
			/// SetFields: Procedure
			/// </summary>
			[OriginalName("SetFields")]
			public SetFieldsProcedure SetFields
			{
				get
				{
					return SetFieldsProcedure._Instance;
				}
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
			private E1RegistrationTable _E1Registration;

			protected internal FormTables()
			{
			}

			/// <summary>
			/// Table E1_Registration
			/// </summary>
			[OriginalName("E1_Registration")]
			public E1RegistrationTable E1Registration
			{
				get
				{
					// Cached per FormTables object. Each form object owns one FormTables, so a
					// recreated form builds a new table wrapper.
					if (_E1Registration == null)
					{
						// The table wrapper is constructed with this form's name, SP_Registration.
						_E1Registration = new E1RegistrationTable("SP_Registration");
					}
					return _E1Registration;
				}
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
