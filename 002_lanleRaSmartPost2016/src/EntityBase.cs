using System;
using NHibernate;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Collections;
using System.Linq;
using NHibernate.Criterion;

namespace lanleRa.SmartPost2016
{
    /// <summary>
    /// Base for stored records; IsReference keeps shared references intact when serialised.
    /// </summary>
    [DataContract(IsReference = true)]
    public abstract class EntityBase
    {
        private bool _displayExistingRecord;
        private Version _version;

        /// <summary>
        /// Called from the base constructor, so overrides run before the derived class's own
        /// constructor body and field initialisers.
        /// </summary>
        public abstract void HandleDerivedSetup();
        public abstract bool CheckRequired();

        public virtual bool DisplayingExistingRecord
        {
            get { return _displayExistingRecord; }
            set { _displayExistingRecord = value; }
        }

        /// <summary>
        /// Version
        /// If you need to cast this based, then you need to handle that in the override
        /// The value returned is taken from the assembly version of the entity type
        /// </summary>
        [DataMember]
        public virtual Version Version
        {
            // Always reports the assembly version of the concrete type; the setter stores a value
            // this getter never reads.
            get { return GetType().Assembly.GetName().Version; }
            set { _version = value; }
        }

        /// <summary>
        /// a constructor which calls a procedure in itself
        /// that handles setting defaults and the derived setup
        /// objects are fully setup on construction
        /// </summary>
        public EntityBase()
        {
            SetupDefaults();
        }

        /// <summary>
        /// Every new instance, including ones NHibernate creates while loading, starts marked as
        /// not existing.
        /// </summary>
        private void SetupDefaults()
        {
            _displayExistingRecord = false;
            HandleDerivedSetup();
        }

        /// <summary>
        /// Save
        /// generic save method for entitybase derived class
        /// </summary>
        /// <returns></returns>
        public virtual bool Save()
        {
            // Each call opens its own session and transaction, so the object is detached again
            // once the call returns.
            ISession session = Setup.SessionFactory.OpenSession();
            ITransaction transaction = null;
            try
            {
                transaction = session.BeginTransaction();
                session.SaveOrUpdate(this);
                transaction.Commit();
                return true;
            }
            catch (Exception ex)
            {
                // Rolls back before logging, so a failed save leaves nothing half written.
                if (transaction != null)
                    transaction.Rollback();
                Setup.CreateEventLogEntry(ex.Message, System.Diagnostics.EventLogEntryType.Error);
                // The caller sees only a generic message; the real cause goes to the event log.
                throw new Exception(@"Could not save record.");
            }
            finally
            {
                session.Close();
            }
        }

        /// <summary>
        /// Pass 1 to insert; any other value updates. A stateless session skips cascades to related
        /// records.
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
                return true;
            }
            catch (Exception ex)
            {
                if (transaction != null)
                    transaction.Rollback();
                Setup.CreateEventLogEntry(ex.Message, System.Diagnostics.EventLogEntryType.Error);
                throw new Exception(@"Could not save record.");
            }
            finally
            {
                session.Close();
            }
        }

        /// <summary>
        /// Delete
        /// generic delete method for entitybase derived class
        /// </summary>
        /// <returns></returns>
        public virtual bool Delete()
        {
            // Deletes in a fresh session; cascades set by the mapping conventions also remove
            // owned child records.
            ISession session = Setup.SessionFactory.OpenSession();
            ITransaction transaction = null;
            try
            {
                transaction = session.BeginTransaction();
                session.Delete(this);
                transaction.Commit();
                return true;
            }
            catch (Exception ex)
            {
                if (transaction != null)
                    transaction.Rollback();
                Setup.CreateEventLogEntry(ex.Message, System.Diagnostics.EventLogEntryType.Error);
                throw ex;
            }
            finally
            {
                session.Close();
            }
        }

        /// <summary>
        /// Get
        /// generic retrieval method for entitybase
        /// derivatives using class type and native type for primary key
        /// Returns null if entity not found
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static T Get<T>(object id)
        {
            // Returns null when no row has the key. The transaction is never committed and
            // DisplayingExistingRecord is left false.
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
                Setup.CreateEventLogEntry(ex.Message, System.Diagnostics.EventLogEntryType.Error);
                throw ex;
            }
            finally
            {
                session.Close();
            }
        }

        /// <summary>
        /// Get - No generic
        /// For when the UI cannot be compiled for the class type we need to return T
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static EntityBase Get(Type type, object id)
        {
            ISession session = Setup.SessionFactory.OpenSession();
            ITransaction transaction = null;
            try
            {
                transaction = session.BeginTransaction();
                // The as cast yields null both for a missing row and for a type that is not an
                // EntityBase.
                EntityBase eb = session.Get(type, id) as EntityBase;
                transaction.Commit();

                // Marks loaded records so screens can tell editing apart from creating a new one.
                if (eb != null)
                    eb.DisplayingExistingRecord = true;

                return eb;
            }
            catch (Exception ex)
            {
                if (transaction != null)
                    transaction.Rollback();
                Setup.CreateEventLogEntry(ex.Message, System.Diagnostics.EventLogEntryType.Error);
                throw ex;
            }
            finally
            {
                session.Close();
            }
        }

        /// <summary>
        /// GetList
        ///  overload 1
        /// retrieval method for entitybase derivatives returning a list of entities using class and
        /// using class type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <returns></returns>
        public static IList<T> GetList<T>(Type t)
        {
            ISession session = Setup.SessionFactory.OpenSession();
            ITransaction transaction = null;
            try
            {
                transaction = session.BeginTransaction();
                // The as cast yields null if NHibernate returns a list that is not a List<T>.
                List<T> results = session.CreateCriteria(t).List<T>() as List<T>;
                transaction.Commit();
                // Runs after the commit, so marking records cannot affect the transaction.
                SetDisplayExisting(results);
                return results;
            }
            catch (Exception ex)
            {
                if (transaction != null)
                    transaction.Rollback();
                Setup.CreateEventLogEntry(ex.Message, System.Diagnostics.EventLogEntryType.Error);
                throw ex;
            }
            finally
            {
                session.Close();
            }
        }

        /// <summary>
        /// overload 2
        /// retrieval method for entitybase derivatives returning a list of entities using class only
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static IList<T> GetList<T>()
        {
            // Session close sits in the outer finally so it runs even if BeginTransaction throws.
            ISession session = Setup.SessionFactory.OpenSession();
            try
            {
                ITransaction transaction = session.BeginTransaction();
                try
                {
                    List<T> results = session.CreateCriteria(typeof(T)).List<T>() as List<T>;
                    transaction.Commit();
                    SetDisplayExisting(results);
                    return results;
                }
                catch (Exception ex)
                {
                    if (transaction != null)
                        transaction.Rollback();
                    Setup.CreateEventLogEntry(ex.Message, System.Diagnostics.EventLogEntryType.Error);
                    throw ex;
                }
            }
            finally
            {
                session.Close();
            }
        }

        /// <summary>
        /// GetByQuery
        /// retrieval method for entitybase derivatives returning a list of entities
        /// based on a supplied HQL query string.
        /// Returned entities are cast as being the correct entity type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="query"></param>
        /// <returns></returns>
        public static IList<T> GetByQuery<T>(String query)
        {
            ISession session = Setup.SessionFactory.OpenSession();
            ITransaction transaction = null;
            try
            {
                transaction = session.BeginTransaction();
                // Cast throws if any row is not a T, for example when the query selects scalar
                // columns.
                List<T> entities = (from object myEntity in session.CreateQuery(query).List()
                                    select myEntity).Cast<T>().ToList();
                SetDisplayExisting(entities);
                return entities;
            }
            catch (Exception ex)
            {
                if (transaction != null)
                    transaction.Rollback();
                Setup.CreateEventLogEntry(ex.Message, System.Diagnostics.EventLogEntryType.Error);
                throw ex;
            }
            finally
            {
                session.Close();
            }
        }

        /// <summary>
        /// GetFirstByQuery
        /// Same as the GetByQuery except that the first entity of the List<> is returned.
        /// If the List<> is null or empty, then the default value is returned.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="query"></param>
        /// <returns></returns>
        public static T GetFirstByQuery<T>(String query)
        {
            ISession session = Setup.SessionFactory.OpenSession();
            ITransaction transaction = null;
            try
            {
                transaction = session.BeginTransaction();
                IList<T> entities = null;

                // Because ToList never returns null, only the empty check can ever apply.
                entities = (from object myEntity in session.CreateQuery(query).List()
                            select myEntity).Cast<T>().ToList();

                if (entities == null || entities.Count == 0)
                {
                    // With no match this returns null for reference types and zero or false for
                    // value types.
                    return default(T);
                }

                return entities.First();
            }
            catch (Exception ex)
            {
                if (transaction != null)
                    transaction.Rollback();
                Setup.CreateEventLogEntry(ex.Message, System.Diagnostics.EventLogEntryType.Error);
                throw ex;
            }
            finally
            {
                session.Close();
            }
        }

        /// <summary>
        /// Items that are not EntityBase, such as scalar rows, are left as they are.
        /// </summary>
        private static void SetDisplayExisting<T>(IList<T> list)
        {
            foreach (T item in list)
            {
                object obj = item;
                if (obj is EntityBase)
                    ((EntityBase)obj).DisplayingExistingRecord = true;
            }
        }

        /// <summary>
        /// Runs raw SQL exactly as given, with no parameters, and commits whatever rows it changes.
        /// </summary>
        public static void ExecuteSQLQuery(string query)
        {
            ISession session = Setup.SessionFactory.OpenSession();
            ITransaction transaction = null;
            try
            {
                transaction = session.BeginTransaction();
                // Native SQL bypasses the mapping conventions, so use the prefixed table names
                // directly.
                IQuery q = session.CreateSQLQuery(query);
                q.ExecuteUpdate();
                transaction.Commit();
            }
            catch (Exception ex)
            {
                if (transaction != null)
                    transaction.Rollback();
                Setup.CreateEventLogEntry(ex.Message, System.Diagnostics.EventLogEntryType.Error);
                throw ex;
            }
            finally
            {
                session.Close();
            }
        }

        /// <summary>
        /// Each element is an object array per row, or a single value when one column is selected.
        /// </summary>
        public static IList ReturnSQLResults(string query)
        {
            ISession session = Setup.SessionFactory.OpenSession();
            ITransaction transaction = null;
            try
            {
                transaction = session.BeginTransaction();
                IQuery q = session.CreateSQLQuery(query);
                IList lst = q.List();
                transaction.Commit();
                return lst;
            }
            catch (Exception ex)
            {
                if (transaction != null)
                    transaction.Rollback();
                Setup.CreateEventLogEntry(ex.Message, System.Diagnostics.EventLogEntryType.Error);
                throw ex;
            }
            finally
            {
                session.Close();
            }
        }

        #region Required Fields

        /// <summary>
        /// Required
        /// method that checks to confirm whether all required fields for this entity have 
        /// been populated and returns false in the event that they are not
        /// </summary>
        /// <returns></returns>
        public virtual bool Required()
        {
            // Delegates to the derived class; false means a required field is empty.
            if (!CheckRequired())
                return false;
            return true;
        }

        /// <summary>
        /// Serialise 
        /// returns an empty string
        /// </summary>
        /// <returns></returns>
        public virtual string Serialise()
        {
            try
            {
                // Always returns an empty string unless a derived class overrides it.
                return string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        #endregion
    }
}
