// RODsoft: a stand-in for the separate configuration program ROD_hmi.exe that the main program
// hands the scanner over to; not that program. Without arguments it shows a window that stays
// until the user closes it (the main program waits for this process to exit). With --register it
// writes the App Paths value "Path" (the folder of this exe), by which the main program finds it,
// and exits. Under Mono that value goes to Mono's own file-based registry.
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

namespace RODsoft
{
    static class Program
    {
        const string AppPathsKey =
            @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\ROD_hmi.exe";

        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length > 0 && args[0] == "--register")
            {
                string folder = Path.GetDirectoryName(Path.GetFullPath(Assembly.GetExecutingAssembly().Location));
                Registry.SetValue(AppPathsKey, "Path", folder);
                Console.WriteLine("Registered: " + folder);
                return 0;
            }

            Application.EnableVisualStyles();
            Form form = new Form();
            form.Text = "RODsoft";
            form.StartPosition = FormStartPosition.CenterScreen;
            form.ClientSize = new System.Drawing.Size(420, 120);
            Label label = new Label();
            label.Dock = DockStyle.Fill;
            label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            label.Text = "Stand-in for the RODsoft configuration program.\r\n"
                       + "Close this window to return to the main program.";
            form.Controls.Add(label);
            Application.Run(form);
            return 0;
        }
    }
}
