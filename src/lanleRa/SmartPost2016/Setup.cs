/*
 * Holds the site's single settings record and the process-wide NHibernate and mail plumbing built
 * from it. CreateSession builds the shared session factory: it automaps this assembly's entities
 * with the assembly's conventions, adds hand-written maps from FluentMaps namespaces, and updates
 * the database schema before the factory is built. Instance lazily loads settings row 1, or makes
 * a new Setup when that row is absent. AdminMailClient builds and caches an SmtpClient from those
 * settings, and MailAdmin uses it. Failures in both paths go to the event log, and a static list
 * collects ids of companies that failed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;

namespace lanleRa.SmartPost2016
{
    using FluentNHibernate;
    using FluentNHibernate.Automapping;
    using FluentNHibernate.Cfg;
    using FluentNHibernate.Cfg.Db;
    using NHibernate;
    using NHibernate.Cache;
    using NHibernate.Tool.hbm2ddl;

    public class Setup : EntityBase
    {
        /// <summary>
        /// Stays null until CreateSession succeeds; SessionFactory only reads it.
        /// </summary>
        private static ISessionFactory _sessionFactory;
        private string _email;
        private static Setup _instance;
        /// <summary>
        /// One client shared by every caller. It is built on the first AdminMailClient read made
        /// while ExchangeServer is set.
        /// </summary>
        private static SmtpClient _client;
        private string _exchangeServer;
        private string _reportPath;
        private string _siteName;
        private string _registrationKey;
        private string _serviceEmail;
        private bool _deleteReports;
        private string _smtpUsername;
        private string _smtpPassword;
        private string _smtpDomain;
        private int _smtpPort;
        private int _aaMaxTime;
        private static string _globalSiteName;
        private static string _globalVersion;
        /// <summary>
        /// Process-wide list filled by AddErrorCompany and emptied by ClearErrorCompanies;
        /// duplicates are kept.
        /// </summary>
        private static IList<string> _failedCompanies = new List<string>();

        /// <summary>
        /// The getter always returns 1 and the setter discards its value, so every Setup maps to
        /// the one row GetById loads.
        /// </summary>
        public int Id
        {
            get { return 1; }
            set { }
        }

        public string ServiceEmail
        {
            get { return _serviceEmail; }
            set { _serviceEmail = value; }
        }

        public string AdminEmail
        {
            get { return _email; }
            set { _email = value; }
        }

        public string ExchangeServer
        {
            get { return _exchangeServer; }
            set { _exchangeServer = value; }
        }

        public string ReportPath
        {
            get { return _reportPath; }
            set { _reportPath = value; }
        }

        public string SiteName
        {
            get { return _siteName; }
            set { _siteName = value; }
        }

        public string RegistrationKey
        {
            get { return _registrationKey; }
            set { _registrationKey = value; }
        }

        /// <summary>
        /// Not stored; IsRegistered recomputes it on every read.
        /// </summary>
        public bool Registered
        {
            get { return IsRegistered(); }
        }

        public bool DeleteReports
        {
            get { return _deleteReports; }
            set { _deleteReports = value; }
        }

        public virtual string SmtpUsername
        {
            get { return _smtpUsername; }
            set { _smtpUsername = value; }
        }

        public virtual string SmtpPassword
        {
            get { return _smtpPassword; }
            set { _smtpPassword = value; }
        }

        public virtual string SmtpDomain
        {
            get { return _smtpDomain; }
            set { _smtpDomain = value; }
        }

        public virtual int SmtpPort
        {
            get { return _smtpPort; }
            set { _smtpPort = value; }
        }

        public virtual int AaMaxTime
        {
            get { return _aaMaxTime; }
            set { _aaMaxTime = value; }
        }

        public static SmtpClient AdminMailClient
        {
            get
            {
                // With ExchangeServer empty, null is returned and nothing is cached, so a later
                // read tries again. Assigning null through the setter forces a rebuild from
                // current settings.
                if (_client == null)
                {
                    if (!string.IsNullOrEmpty(Instance.ExchangeServer))
                    {
                        _client = new SmtpClient(Instance.ExchangeServer);
                        // Credentials are set only for a non-empty username; a non-empty
                        // SmtpDomain selects the three-argument domain form.
                        if (Instance.SmtpUsername != string.Empty)
                        {
                            NetworkCredential credential;
                            if (Instance.SmtpDomain != string.Empty)
                                credential = new NetworkCredential(Instance.SmtpUsername, Instance.SmtpPassword, Instance.SmtpDomain);
                            else
                                credential = new NetworkCredential(Instance.SmtpUsername, Instance.SmtpPassword);
                            _client.UseDefaultCredentials = false;
                            _client.Credentials = credential;
                        }
                        // 25 is both the default that HandleDerivedSetup sets and SmtpClient's own
                        // default, so only other ports are written.
                        if (Instance.SmtpPort != 25)
                        {
                            _client.Port = Instance.SmtpPort;
                        }
                        // Read once at build time, so a later change to this flag does not reach
                        // the cached client.
                        _client.EnableSsl = GpAddIn.GpAddIn.Instance._useSSLForEmail;
                    }
                }
                return _client;
            }
            set { _client = value; }
        }

        public static Setup Instance
        {
            // The first read loads or creates the settings and caches them. Assigning null makes
            // the next read load them again.
            get { return _instance ?? (_instance = GetById()); }
            set { _instance = value; }
        }

        public static IList<string> FailedCompanies
        {
            get { return _failedCompanies; }
            set { _failedCompanies = value; }
        }

        public static string GlobalSiteName
        {
            get { return _globalSiteName; }
            set { _globalSiteName = value; }
        }

        public static string GlobalVersion
        {
            get { return _globalVersion; }
            set { _globalVersion = value; }
        }

        public static void MailAdmin(string subject, string errorMessage)
        {
            // MailMessage rejects empty addresses, so unset emails throw inside the try and are
            // logged like a failed send.
            try
            {
                // ServiceEmail is the sender and AdminEmail the recipient.
                MailMessage message = new MailMessage(Instance.ServiceEmail, Instance.AdminEmail, subject, errorMessage);
                AdminMailClient.Send(message);
            }
            catch (Exception ex)
            {
                // Every exception raised inside the try, including one from loading Instance, is
                // logged instead of rethrown.
                CreateEventLogEntry(ex.Message, EventLogEntryType.Error);
            }
        }

        public static void AddErrorCompany(string interCompanyId)
        {
            _failedCompanies.Add(interCompanyId);
        }

        public static void ClearErrorCompanies()
        {
            _failedCompanies.Clear();
        }

        [XmlIgnore]
        public static ISessionFactory SessionFactory
        {
            get { return _sessionFactory; }
        }

        public static void CreateSession(string connectionString)
        {
            // Runs before the factory is built, so a build failure can be written to the event
            // log.
            EventLogHelper.Initialise();
            try
            {
                _sessionFactory = CreateSessionFactory(connectionString);
            }
            catch (Exception ex)
            {
                // The inner message is appended only when an inner exception exists. Callers get
                // only the generic message below, so the detail lives only in the event log.
                string innerMessage = string.Empty;
                if (ex.InnerException != null)
                    innerMessage = ex.InnerException.Message;
                CreateEventLogEntry(ex.Message + Environment.NewLine + innerMessage, EventLogEntryType.Error);
                throw new Exception("Could not create SmartPost session factory.");
            }
        }

        private static ISessionFactory CreateSessionFactory(string connectionString)
        {
            // Targets SQL Server with the 2005 dialect and turns on the query cache, backed by an
            // in-memory hashtable provider.
            FluentConfiguration configuration = Fluently.Configure()
                .Database(MsSqlConfiguration.MsSql2005
                    .ConnectionString(c => c.Is(connectionString)))
                .Cache(c => c.UseQueryCache().ProviderClass<HashtableCacheProvider>())
                .Mappings(GetMappings());
            // Registered here, so BuildSchema runs against the finished configuration while the
            // factory is being built.
            configuration.ExposeConfiguration(BuildSchema);
            // An assembly-qualified name, in the form "Type, Assembly", so the proxy factory type
            // is resolved from the executing assembly.
            string proxyFactory = "NHibernate.ByteCode.Castle.ProxyFactoryFactory, " + Assembly.GetExecutingAssembly().GetName().Name;
            configuration.ExposeConfiguration(c => c.SetProperty("proxyfactory.factory_class", proxyFactory));
            return configuration.BuildSessionFactory();
        }

        private static void BuildSchema(NHibernate.Cfg.Configuration config)
        {
            SchemaExport export = new SchemaExport(config);
            SchemaUpdate update = new SchemaUpdate(config);
            StringBuilder script = new StringBuilder();
            TextWriter writer = new StringWriter(script);
            // script is true and export is false, so the create script is only written to the
            // buffer and not run against the database.
            export.Execute(true, false, false, null, writer);
            // Prints the changes and applies them, adding missing tables and columns without
            // dropping existing ones.
            update.Execute(true, true);
        }

        private static Action<MappingConfiguration> GetMappings()
        {
            return config =>
            {
                // Every entity (a subclass of EntityBase) is automapped, and inheritance always uses
                // joined subclasses.
                AutoPersistenceModel model = new AutoPersistenceModel(new AutomappingConfiguration());
                // Entities are discovered in the same assembly that is scanned for manual maps
                // below.
                model.AddEntityAssembly(Assembly.GetExecutingAssembly());
                SetAutoMapBaseClassesToInclude(model);
                SetAutoMapBaseClassesToIgnore(model);
                // Registers every convention class found in PropertyConvention's assembly.
                model.Conventions.AddFromAssemblyOf<PropertyConvention>();
                config.AutoMappings.Add(model);
                AddManualMapsFromAssembly(config.FluentMappings, Assembly.GetExecutingAssembly());
            };
        }

        /// <summary>
        /// Adds no base classes; the model is passed on unchanged.
        /// </summary>
        public static void SetAutoMapBaseClassesToInclude(AutoPersistenceModel autoPersistanceModel)
        {
        }

        public static void SetAutoMapBaseClassesToIgnore(AutoPersistenceModel autoPersistanceModel)
        {
            // EntityBase gets no table of its own; its properties are mapped into each derived
            // entity.
            autoPersistanceModel.IgnoreBase<EntityBase>();
        }

        private static void AddManualMapsFromAssembly(FluentMappingsContainer container, Assembly assembly)
        {
            foreach (Type type in assembly.GetTypes())
            {
                // Types without a namespace are skipped. Types in a namespace ending in
                // ".FluentMaps" are added as explicit maps and get the same conventions as the
                // automapped model.
                if (type.Namespace != null && type.Namespace.EndsWith(".FluentMaps"))
                    container.Add(type).Conventions.AddFromAssemblyOf<PropertyConvention>();
            }
        }

        public static void CreateEventLogEntry(string message, EventLogEntryType type)
        {
            EventLogHelper.Entry(message, type);
        }

        private static Setup GetById()
        {
            // Settings always live under id 1; when no row exists, a fresh unsaved Setup is
            // returned.
            Setup setup = Get<Setup>(1);
            if (setup == null)
                setup = new Setup();
            return setup;
        }

        public bool IsRegistered()
        {
            // The key is derived from SiteName and the fixed version "2016". A generation
            // exception counts as unregistered; otherwise the result must equal RegistrationKey
            // exactly, using case-sensitive string comparison.
            RegKey regKey = new RegKey(SiteName, 0, 0, GetVersion(), true);
            string generated;
            try
            {
                generated = regKey.Generate();
            }
            catch (Exception)
            {
                return false;
            }
            return generated == RegistrationKey;
        }

        private string GetVersion()
        {
            return "2016";
        }

        public override void HandleDerivedSetup()
        {
            // Strings default to empty rather than null. The AdminMailClient checks compare
            // against string.Empty, so they treat these defaults as unset.
            _email = string.Empty;
            _exchangeServer = string.Empty;
            _reportPath = string.Empty;
            _siteName = string.Empty;
            _registrationKey = string.Empty;
            _serviceEmail = string.Empty;
            _deleteReports = false;
            _smtpDomain = string.Empty;
            _smtpPassword = string.Empty;
            _smtpUsername = string.Empty;
            _smtpPort = 25;
            _aaMaxTime = 0;
        }

        public override bool CheckRequired()
        {
            // No setting is required, so this check always passes.
            return true;
        }
    }
}
