using System;
using System.Threading;
using System.Windows.Forms;
using lanleRa.SmartPost2016;
using lanleRa.SmartPost2016.GpAddIn;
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
