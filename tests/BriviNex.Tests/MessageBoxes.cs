/*
 * A Windows Forms timer, whose ticks run only while messages are pumped, closes open forms whose
 * type name contains MessageBox and keeps their captions; Pump pumps messages while a test waits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BriviNex.Tests
{
    /// <summary>
    /// Closes the message boxes that the code under test shows, keeping their captions.
    /// </summary>
    sealed class MessageBoxes : IDisposable
    {
        readonly Timer timer = new Timer();

        public readonly List<string> Captions = new List<string>();

        public MessageBoxes()
        {
            timer.Interval = 100;
            timer.Tick += (sender, e) =>
            {
                // Copied to a list because closing a form changes Application.OpenForms while it
                // is being enumerated.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form.GetType().Name.Contains("MessageBox"))
                    {
                        Captions.Add(form.Text);
                        form.Close();
                    }
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Lets the form's events run for the given time.
        /// </summary>
        public static void Pump(int milliseconds, Func<bool> until = null)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            // Ends at the deadline or once until returns true; without until it always waits the
            // full time.
            while (DateTime.Now < end && (until == null || !until()))
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            // Stops the ticks, so boxes shown afterwards stay open.
            timer.Dispose();
        }
    }
}
