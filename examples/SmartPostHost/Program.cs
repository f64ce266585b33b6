// Plays GP's part for the add-in, no more: logs the GP session of the host stand-in in (from
// stubs/gp-session.config), creates the add-in and initialises it, then runs the SmartPost menu
// procedure that opens the window named on the command line, and the Windows Forms loop until that
// window closes.
//   SmartPostHost.exe PostingMaintenance | Preview
using System;
using System.Windows.Forms;
using Microsoft.Dexterity.Bridge;
using lanleRa.SmartPost2016.GpAddIn;
using SmartPostDictionary = Microsoft.Dexterity.Applications.SmartPost;

static class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        GpAddIn.DotNetForm window;
        if (args.Length != 1 || !Enum.TryParse(args[0], out window))
        {
            Console.Error.WriteLine("usage: SmartPostHost PostingMaintenance|Preview");
            return 2;
        }
        GpSession.Load();
        IDexterityAddIn addIn = new GpAddIn();
        addIn.Initialize();
        SmartPostDictionary.Forms.SpOpenDotNetForm.Procedures.OpenDotNetForm.Invoke((short)window);
        if (Application.OpenForms.Count == 0)
        {
            Console.Error.WriteLine("The add-in has no window " + window + ".");
            return 1;
        }
        Application.Run(new ApplicationContext(Application.OpenForms[0]));
        ((GpAddIn)addIn).Close();
        return 0;
    }
}
