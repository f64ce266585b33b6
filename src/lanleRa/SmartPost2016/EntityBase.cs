/*
 * Gives mapped entities a common base for NHibernate persistence. The instance methods Save,
 * SaveStateless and Delete write this object, and the static methods load by id, list by type, run
 * HQL and run native SQL. Each data method opens its own session from Setup.SessionFactory, begins
 * a transaction, logs any exception through Setup.CreateEventLogEntry and closes the session in
 * finally, so returned entities are detached from any session. Entities loaded through Get(Type,
 * id) and the list and query methods are flagged DisplayingExistingRecord. A new instance starts
 * unflagged because the constructor calls SetupDefaults.
 */
namespace lanleRa.SmartPost2016
{
	using NHibernate;
    using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Linq;
	using System.Reflection;
	using System.Runtime.Serialization;
	using System.Collections;

    /// <summary>
    /// IsReference makes the data contract serializer keep object identity, so a shared or circular
    /// reference is written once. Version is the only DataMember declared here.
    /// </summary>
    [DataContract(IsReference = true)]
	public abstract class EntityBase
	{
		private bool _displayExistingRecord;
		private Version _version;

		/// <summary>
		/// Runs from the base constructor, after derived field initializers but before any derived
		/// constructor body, so values assigned in that body are not yet set when it runs.
		/// </summary>
		public abstract void HandleDerivedSetup();

		/// <summary>
		/// Called by Required. Returning false means a required value is missing.
		/// </summary>
		public abstract bool CheckRequired();

		/// <summary>
		/// True for entities loaded by Get(Type, id), GetList and GetByQuery, and false for new
		/// instances. Get&lt;T&gt; and GetFirstByQuery leave it false.
		/// </summary>
		public virtual bool DisplayingExistingRecord
		{
			get { return _displayExistingRecord; }
			set { _displayExistingRecord = value; }
		}

		[DataMember]
		public virtual Version Version
		{
			// Reports the version of the assembly that declares the runtime type of the entity.
			get
			{
				return this.GetType().Assembly.GetName().Version;
			}
			set { _version = value; }
		}

		/// <summary>
		/// Default constructor setup stuff
		/// </summary>
		public EntityBase()
		{
			SetupDefaults();
		}

		/// <summary>
		/// Setup Default stuff which should be applied to all derived objects
		/// </summary>
		private void SetupDefaults()
		{
			_displayExistingRecord = false;

			//Setup derived classes defaults
			HandleDerivedSetup();
		}

		/// <summary>
		/// Generic Save entity method
		/// 
		/// Uses Nhibernate SaveOrUpdate function
		/// Wraps save in transaction and closes connection.
		/// </summary>
		/// <returns></returns>
		public virtual bool Save()
		{
			ISession session = Setup.SessionFactory.OpenSession();
			ITransaction transaction = null;
			try
			{
				transaction = session.BeginTransaction();
				session.SaveOrUpdate(this);
				transaction.Commit();
			}
			catch (Exception ex)
			{
				if (transaction != null)
					transaction.Rollback();

				Setup.CreateEventLogEntry(ex.Message, EventLogEntryType.Error);
				throw new Exception("Could not save record.");
			}
			finally
			{
				session.Close();
			}

			return true;
		}

        /// <summary>
        /// Uses a stateless session. An insertOrUpdate of 1 inserts, and any other value updates;
        /// NHibernate applies no cascades or session cache here.
        /// </summary>
        public virtual bool SaveStateless(int insertOrUpdate)
		{
			IStatelessSession session = Setup.SessionFactory.OpenStatelessSession();
			ITransaction transaction = null;
			try
			{
                transaction = session.BeginTransaction();
                if (insertOrUpdate == 1)
                    session.Insert(this);
                else
                    session.Update(this);
				transaction.Commit();
			}
			catch (Exception ex)
			{
				if (transaction != null)
					transaction.Rollback();

				Setup.CreateEventLogEntry(ex.Message, EventLogEntryType.Error);
				throw new Exception("Could not save record.");
			}
			finally
			{
				session.Close();
			}

			return true;
		}

		/// <summary>
		/// Generic Delete Entity
		/// 
		/// Deletes the entity specified
		/// </summary>
		public virtual bool Delete()
		{
			ISession session = Setup.SessionFactory.OpenSession();
			ITransaction transaction = null;
			try
			{
				transaction = session.BeginTransaction();
				session.Delete(this);
				transaction.Commit();
			}
			catch (Exception ex)
			{
				if (transaction != null)
					transaction.Rollback();

				Setup.CreateEventLogEntry(ex.Message, EventLogEntryType.Error);
				throw ex;
			}
			finally
			{
				session.Close();
			}
			return true;
		}

		/// <summary>
		/// Generic Nhibernate Entity Retreval
		/// 
		/// Retrieves the Entity corresponding to the id
		/// </summary>
		/// <remarks>
		/// Does not tag as a display existing record.
		/// </remarks>
		public static T Get<T>(object id)
		{
			ISession session = Setup.SessionFactory.OpenSession();
			ITransaction transaction = null;
			try
			{
				transaction = session.BeginTransaction();
				return session.Get<T>(id);
			}
			catch (Exception ex)
			{
				if (transaction != null)
					transaction.Rollback();

				Setup.CreateEventLogEntry(ex.Message, EventLogEntryType.Error);
				throw ex;
			}
			finally
			{
				session.Close();
			}
		}

        /// <summary>
        /// Unlike Get&lt;T&gt;, this commits and flags a found entity as existing. The as cast
        /// gives null when the loaded object is not an EntityBase.
        /// </summary>
        public static EntityBase Get(Type type, object id)
        {
            ISession session = Setup.SessionFactory.OpenSession();
            ITransaction transaction = null;
            try
            {
                transaction = session.BeginTransaction();
                EntityBase _entity = session.Get(type, id) as EntityBase;
                transaction.Commit();

                if (_entity != null)
                {
                    _entity.DisplayingExistingRecord = true;
                }

                return _entity;
            }
            catch (Exception ex)
            {
                if (transaction != null)
                    transaction.Rollback();

                Setup.CreateEventLogEntry(ex.Message, EventLogEntryType.Error);
                throw ex;
            }
            finally
            {
                session.Close();
            }
        }

		/// <summary>
		/// Generic Nhibernate list retrieval of Type provided
		/// 
		/// Retrieves list of entities of the type provided.
		/// Only works with Entities wirh mappings defined
		/// </summary>
		public static IList<T> GetList<T>(Type t)
		{
			ISession session = Setup.SessionFactory.OpenSession();
			ITransaction transaction = null;
			try
			{
				transaction = session.BeginTransaction();
				var list = (List<T>)session.CreateCriteria(t).List<T>();

				transaction.Commit();

				SetDisplayExisting(list);

				return list;
			}
			catch (Exception ex)
			{
				if (transaction != null) 
                    transaction.Rollback();

				Setup.CreateEventLogEntry(ex.Message, EventLogEntryType.Error);
				throw ex;
			}
			finally
			{
				session.Close();
			}
		}

		/// <summary>
		/// Queries typeof(T). BeginTransaction sits outside the inner try, so if it fails, nothing
		/// is rolled back or logged and only the session is closed.
		/// </summary>
		public static IList<T> GetList<T>()
		{
			ISession session = Setup.SessionFactory.OpenSession();
            try
            {
                ITransaction transaction = session.BeginTransaction();
                try
                {
                    var list = (List<T>)session.CreateCriteria(typeof(T)).List<T>();

                    transaction.Commit();

                    SetDisplayExisting(list);

                    return list;
                }
                catch (Exception ex)
                {
                    if (transaction != null)
                        transaction.Rollback();

                    Setup.CreateEventLogEntry(ex.Message, EventLogEntryType.Error);
                    throw ex;
                }
            }
            finally
            {
                session.Close();
            }
		}

		/// <summary>
		/// This does not return IList as we cannot determine the Entity Type
		/// 
		/// thus we return List of the T type. Specified.
		/// </summary>
		/// <param name="query">HQL Query</param>
		public static IList<T> GetByQuery<T>(string query)
		{
			ISession session = Setup.SessionFactory.OpenSession();
			ITransaction transaction = null;
			try
			{
				transaction = session.BeginTransaction();
				List<T> list = null;

				IQuery sessionQuery = session.CreateQuery(query);
				list = sessionQuery.List().Cast<T>().ToList();

				SetDisplayExisting(list);

				return list;
			}
			catch (Exception ex)
			{
				if (transaction != null)
					transaction.Rollback();

				Setup.CreateEventLogEntry(ex.Message, EventLogEntryType.Error);
				throw ex;
			}
			finally
			{
				session.Close();
			}
		}

        /// <summary>
        /// Loads the whole result and returns its first item, or default(T) when the result is
        /// empty. Items are not flagged as existing.
        /// </summary>
        public static T GetFirstByQuery<T>(string query)
        {
            ISession session = Setup.SessionFactory.OpenSession();
            ITransaction transaction = null;
            try
            {
                transaction = session.BeginTransaction();
                IList<T> list = null;

                IQuery sessionQuery = session.CreateQuery(query);
                list = sessionQuery.List().Cast<T>().ToList();

                if (list == null || list.Count == 0) return default(T);

                return list.First();
            }
            catch (Exception ex)
            {
                if (transaction != null)
                    transaction.Rollback();

                Setup.CreateEventLogEntry(ex.Message, EventLogEntryType.Error);
                throw ex;
            }
            finally
            {
                session.Close();
            }
        }

		/// <summary>
		/// Items that are not an EntityBase, such as scalar rows, are skipped. Going through object
		/// lets the is test work for any T.
		/// </summary>
		private static void SetDisplayExisting<T>(IList<T> list)
		{
			object _t;
			foreach (T item in list)
			{
				_t = item;
				if (_t is EntityBase)
				{
					((EntityBase)_t).DisplayingExistingRecord = true;
				}
			}
		}

        /// <summary>
        /// Runs native SQL rather than HQL through ExecuteUpdate and commits. The query text is
        /// sent exactly as given.
        /// </summary>
        public static void ExecuteSQLQuery(string query)
        {
            ISession session = Setup.SessionFactory.OpenSession();
            ITransaction transaction = null;
            try
            {
                transaction = session.BeginTransaction();
                ISQLQuery sessionQuery = session.CreateSQLQuery(query);
                sessionQuery.ExecuteUpdate(); 
                transaction.Commit();
            }
            catch (Exception ex)
            {
                if (transaction != null)
                    transaction.Rollback();

                Setup.CreateEventLogEntry(ex.Message, EventLogEntryType.Error);
                throw ex;
            }
            finally
            {
                session.Close();
            }
        }

        /// <summary>
        /// Returns the raw rows of a native SQL query. When several columns are selected, each row
        /// is an object[].
        /// </summary>
        public static IList ReturnSQLResults(string query)
        {
            ISession session = Setup.SessionFactory.OpenSession();
            ITransaction transaction = null;
            try
            {
                transaction = session.BeginTransaction();
                ISQLQuery sessionQuery = session.CreateSQLQuery(query);
                var list = sessionQuery.List();
                transaction.Commit();

                return list;
            }
            catch (Exception ex)
            {
                if (transaction != null)
                    transaction.Rollback();

                Setup.CreateEventLogEntry(ex.Message, EventLogEntryType.Error);
                throw ex;
            }
            finally
            {
                session.Close();
            }
        }

		/// <summary>
		/// Core required checks that must pass before saving.
		/// 
		/// Returns a bool so the user can return immediately and don't
		/// have to create missing variables.
		/// </summary>
		/// <returns>
		/// bool will return true when all required conditions are met for update/insert
		/// </returns>
		public virtual bool Required()
		{

			//Run required checks
			if (!CheckRequired()) { return false; }

			return true;
		}

		/// <summary>
		/// Returns an empty string.
		/// </summary>
		/// <returns></returns>
		public virtual string Serialise()
		{
			try
			{
				return "";
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}
	}
}
