using System;
using System.Data;
using System.Data.Odbc;
using System.Threading;
using System.Windows.Forms;
using lanleRa.SmartPost2016;
using lanleRa.SmartPost2016.GpAddIn;
using Microsoft.Dexterity.Applications.Dynamics;
using Microsoft.Dexterity.Bridge;
using Xunit;

namespace SmartPost.Tests
{
    /// <summary>
    /// Plays GP for the tests: logs the stand-in session in and starts the add-in through
    /// Initialize() on a UI thread of its own, as GP does, on the stand-ins that scripts/test.sh
    /// starts.
    /// </summary>
    public class GpFixture : IDisposable
    {
        private readonly Thread _uiThread;

        public GpAddIn AddIn { get; private set; }

        public GpFixture()
        {
            GpSession.Load();
            Exception error = null;
            var ready = new ManualResetEvent(false);
            _uiThread = new Thread(() =>
            {
                try
                {
                    AddIn = new GpAddIn();
                    ((IDexterityAddIn)AddIn).Initialize();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                ready.Set();
                if (error == null) Application.Run();
            }) { IsBackground = true, Name = "GP" };
            _uiThread.SetApartmentState(ApartmentState.STA);
            _uiThread.Start();
            ready.WaitOne();
            if (error != null) throw error;
            Setup.Instance.ServiceEmail = "smartpost@example.test";
            Setup.Instance.AdminEmail = "admin@example.test";
            Setup.Instance.ExchangeServer = "127.0.0.1";
            Setup.Instance.SmtpPort = int.Parse(GpSession.Settings["SmtpPort"]);
            Setup.Instance.Save();
        }

        /// <summary>
        /// Waits up to the given time for a condition that the background cycle brings about.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int seconds)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(250))
            {
                if (condition()) return true;
            }
            return condition();
        }

        /// <summary>
        /// Runs the tests' own SQL in a GP database over a connection of their own to the GP
        /// session's data source and login: while the posting cycle runs, only the add-in uses
        /// GPQueryHelper's connection.
        /// </summary>
        public static DataSet Sql(string sql, string database)
        {
            using (var connection = new OdbcConnection(string.Format("DSN={0};UID={1};PWD={2}",
                Globals.SqlDataSourceName.Value, Globals.UserId.Value, Globals.SqlPassword.Value)))
            {
                return new DataHelper(connection) { Execute = "USE " + database + Environment.NewLine + sql }.FillDataSet();
            }
        }

        public static int Count(string sql, string database)
        {
            return Convert.ToInt32(Sql(sql, database).Tables[0].Rows[0][0]);
        }

        public void Dispose()
        {
            AddIn.Close();
        }
    }

    [CollectionDefinition("GP")]
    public class GpCollection : ICollectionFixture<GpFixture>
    {
    }
}
