/*
 * Drives the main window through its menu items and toolbox links against a StandIn device.
 * Controls are found by reflection on private fields and by caption among the child controls.
 * Start writes the address, protocol and channels to the default settings before constructing
 * FormMain. It also installs a Windows Forms synchronization context, so work the form posts runs
 * whenever MessageBoxes.Pump turns the message loop. Modal dialogs are answered by OnDialog, whose
 * timer fires inside the dialog's own loop. Tests then check settings, the configuration, the
 * device log, written files and visible controls.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using BriviNex.Config;
using BriviNex.Ports;
using BriviNex.Protocols;
using BriviNex.Protocols.ROD4plus;
using DevExpress.XtraBars;
using DevExpress.XtraNavBar;
using Xunit;

namespace BriviNex.Tests
{
    /// <summary>
    /// The jobs of the main window, started from its menus and toolbox against the scanner
    /// stand-in at the address of the default settings.
    /// </summary>
    public class MainFormTests
    {
        static object Field(object owner, string name)
        {
            // GetField returns null for an unknown name, so a renamed field fails here with a
            // NullReferenceException.
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        static void Click(FormMain form, string item)
        {
            // The bar item's caption is looked up among the form's ToolStrip items, and the
            // matching strip item is clicked.
            ClickCaption(form, ((BarItem)Field(form, item)).Caption);
        }

        static void ClickCaption(FormMain form, string caption)
        {
            // Dropdown children are searched too. First throws when no item carries the caption.
            // With equal captions the earliest in traversal order wins.
            ToolStripItem stripItem = Descendants(form).OfType<ToolStrip>()
                .SelectMany(strip => Items(strip.Items)).First(i => i.Text == caption);
            stripItem.PerformClick();
        }

        static System.Collections.Generic.IEnumerable<ToolStripItem> Items(ToolStripItemCollection items)
        {
            // Depth first: each item comes before the items of its dropdown.
            foreach (ToolStripItem item in items)
            {
                yield return item;
                ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
                if (dropDown != null)
                {
                    foreach (ToolStripItem child in Items(dropDown.DropDownItems))
                    {
                        yield return child;
                    }
                }
            }
        }

        static void ClickToolbox(FormMain form, string item)
        {
            string caption = ((NavBarItem)Field(form, item)).Caption;
            // The toolbox link is the Label inside the NavBarControl that shows the item's
            // caption.
            Label link = Descendants(form).OfType<Label>().First(label => label.Text == caption && label.Parent is NavBarControl);
            // Control.OnClick is protected, so it is invoked by reflection to raise the label's
            // Click.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { EventArgs.Empty });
        }

        static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent)
        {
            // Depth first over all nested controls, each parent before its children.
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in Descendants(child))
                {
                    yield return grandChild;
                }
            }
        }

        /// <summary>
        /// Where the settings and default.r4p point the main window, and its stand-in listens.
        /// </summary>
        const string Address = "127.0.0.1";

        static FormMain Start(string address = Address, string configurationChannel = "Y2",
                              ProtocolId protocol = ProtocolId.ROD4Binary)
        {
            // Written before FormMain is constructed; the first test checks that the form takes
            // the address and protocol from here.
            Properties.Settings.Default.IPAddress = address;
            Properties.Settings.Default.Protocol = protocol.ToString();
            Properties.Settings.Default.ConfigurationChannel = configurationChannel;
            Properties.Settings.Default.ProcessDataChannel = "Y2";
            // The context Application.Run gives the program, to which the form posts decoded scans.
            System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            FormMain form = new FormMain();
            form.Show();
            // Gives the shown form 300 ms of message loop for its startup work.
            MessageBoxes.Pump(300);
            return form;
        }

        [Fact]
        public void StartShowsTheTabsAndRestoresTheSettings()
        {
            using (StandIn device = new StandIn("127.0.0.31"))
            using (FormMain form = Start(device.Address, protocol: ProtocolId.ROD4plusAscii))
            {
                // mConfiguration is the form's private configuration, read to see what the form
                // restored.
                Configuration configuration = (Configuration)Field(form, "mConfiguration");

                Assert.Equal(new[] { "FormCommunication", "FormProtocol", "FormDataGraph" }, form.MdiChildren.Select(child => child.Name));
                Assert.Equal("127.0.0.31", configuration.RODplusIPAddress);
                Assert.IsType<ROD4plusAsciiProtocol>(configuration.Protocol);
                form.Close();
            }
        }

        [Fact]
        public void NewLoadsTheDefaultFileAndSaveWritesTheSegmentTable()
        {
            // A fresh temp name per run, deleted once the form is disposed.
            string fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".r4p");
            using (StandIn device = new StandIn(Address))
            using (FormMain form = Start())
            {
                Configuration configuration = (Configuration)Field(form, "mConfiguration");
                Click(form, "barButtonNew");
                Assert.IsType<ROD4plusAsciiProtocol>(configuration.Protocol);
                // The segment grid lives in the protocol tab. Row 4 is read back later as
                // SegmentList[4].
                ControlSegments table = Descendants((Form)Field(form, "formProtocol")).OfType<ControlSegments>().Single();
                DataRowView row = (DataRowView)((BindingSource)table.Controls.OfType<DataGridView>().Single().DataSource)[4];
                foreach (string column in new[] { "Stop", "Start", "Aktiv" })
                {
                    // Each value is committed with EndEdit: Stop 60 first, then Start 50, then
                    // Aktiv true.
                    row[column] = column == "Aktiv" ? (object)true : column == "Start" ? 50 : 60;
                    row.EndEdit();
                }

                // The private SaveFile is invoked directly, bypassing any dialog. A separate
                // Configuration then loads the file to check segment 4.
                typeof(FormMain).GetMethod("SaveFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { fileName });

                Configuration opened = new Configuration();
                opened.Load(fileName);
                Segment saved = ((ROD4plusAsciiProtocol)opened.Protocol).SegmentList[4];
                Assert.Equal(new object[] { true, 50, 60 }, new object[] { saved.Active, saved.Start, saved.Stop });
                form.Close();
            }
            File.Delete(fileName);
        }

        [Fact]
        public void GraphTabShowsTheScansOfTheDevice()
        {
            using (StandIn device = new StandIn(Address))
            using (FormMain form = Start())
            {
                Form graph = (Form)Field(form, "formDataGraph");
                BarItem scanNumber = (BarItem)Field(graph, "barItemScanNumber");

                TabControl tabs = form.Controls.OfType<TabControl>().Single();
                // The graph tab is the page whose text equals the graph form's title.
                tabs.SelectedIndex = tabs.TabPages.Cast<TabPage>().ToList().FindIndex(tab => tab.Text == graph.Text);
                // Waits up to 5 s for the scan number caption to hold a number, then up to 3 s for
                // a larger one.
                MessageBoxes.Pump(5000, () => { long number; return long.TryParse(scanNumber.Caption, out number); });

                long first = long.Parse(scanNumber.Caption);
                MessageBoxes.Pump(3000, () => long.Parse(scanNumber.Caption) > first);
                Assert.True(long.Parse(scanNumber.Caption) > first);
                form.Close();
            }
        }

        /// <summary>
        /// Runs the action once on the first open form of the type, from the message loop of the
        /// modal dialog that the code under test shows.
        /// </summary>
        static void OnDialog<T>(Action<T> action) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread, so it keeps firing inside the modal
            // dialog's loop.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += (sender, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(form => form.Visible);
                // No visible form of T yet: poll again in 100 ms.
                if (dialog == null) return;
                // Stopped before the action runs, so an action that shows further dialogs cannot
                // be entered twice.
                timer.Stop();
                action(dialog);
            };
            timer.Start();
        }

        [Fact]
        public void RecordWritesTheScansIntoSplitFilesAndKeepsThemWhenTheDialogReturns()
        {
            // A folder of its own, so the split files can be counted and the folder removed.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string fileName = Path.Combine(folder, "run.csv");
            Directory.CreateDirectory(folder);
            using (StandIn device = new StandIn(Address))
            using (FormMain form = Start())
            {
                bool returned = false, failureTold = false;
                // The record dialog opens modally from the click near the end of the test, so all
                // work on it happens inside this callback.
                OnDialog<Recording.FormRecord>(record =>
                {
                    ((OpenFileDialog)Field(record, "openFileDialog")).FileName = fileName;
                    ((Control)Field(record, "labelFileName")).Tag = fileName;
                    ((Control)Field(record, "textEditOverallVolume")).Text = "100";
                    ((Control)Field(record, "textEditMaxFileSize")).Text = "20";
                    record.ValidateChildren();
                    // Armed before OK, since OK opens the progress form modally and does not
                    // return until that form closes.
                    OnDialog<Recording.RecordProgressBarForm>(progress =>
                    {
                        Button close = (Button)Field(progress, "buttonCancel");
                        // When recording ends, the cancel button reads as a close button; up to 20
                        // s are allowed.
                        MessageBoxes.Pump(20000, () => close.Text == UIMessages.LabelClose);
                        close.Focus();
                        close.PerformClick();
                    });
                    ((Button)Field(record, "okButton")).PerformClick();
                    // OK has returned, and the record dialog must still be visible for the next
                    // recording.
                    returned = record.Visible;

                    // A recording whose second file cannot be written tells so. The device knows no
                    // segments to report: the first recording left its ASCII protocol with none.
                    Segment segment = ((ROD4plusAsciiProtocol)((Configuration)Field(form, "mConfiguration")).Protocol).SegmentList[0];
                    segment.Active = true;
                    segment.Stop = 528;
                    string failing = Path.Combine(folder, "failing", "run.csv");
                    // A directory takes the name of the second file, run_001.csv, so that file
                    // cannot be created.
                    Directory.CreateDirectory(Recording.ScanDataWriter.GetMinorFileName(failing, 1));
                    ((OpenFileDialog)Field(record, "openFileDialog")).FileName = failing;
                    ((Control)Field(record, "labelFileName")).Tag = failing;
                    record.ValidateChildren();
                    OnDialog<Recording.RecordProgressBarForm>(progress =>
                    {
                        Button close = (Button)Field(progress, "buttonCancel");
                        Control text = (Control)Field(progress, "memoEdit");
                        // Waits until the progress text names the file that could not be written.
                        MessageBoxes.Pump(20000, () => text.Text.Contains("run_001.csv"));
                        failureTold = text.Text.Contains("run_001.csv");
                        close.Focus();
                        close.PerformClick();
                    });
                    ((Button)Field(record, "okButton")).PerformClick();
                    // Counts only if the dialog also stayed open after the failed recording.
                    failureTold &= record.Visible;
                    record.ValidateChildren();
                    ((Button)Field(record, "cancelButton")).PerformClick();
                });

                Click(form, "barItemRecord");

                Assert.True(returned);
                Assert.True(failureTold);
                // GetFiles lists files only, so the failing subfolder is not counted. By name, the
                // first file is minor file 0 of run.csv. More than two files, each at most 20 *
                // 1024 bytes, show the volume of 100 split at the size of 20 entered above.
                string[] files = Directory.GetFiles(folder).OrderBy(name => name).ToArray();
                Assert.True(files.Length > 2);
                Assert.Equal(Recording.ScanDataWriter.GetMinorFileName(fileName, 0), files[0]);
                Assert.All(files, file => Assert.InRange(new FileInfo(file).Length, 1, 20 * 1024));
                form.Close();
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void StartRodsoftHandsTheDeviceOverOnY3UntilTheProgramEnds()
        {
            using (StandIn device = new StandIn("127.0.0.32", serialLines: true))
            {
                Properties.Settings.Default.Y3Port = device.Y3;
                using (FormMain form = Start(device.Address, "Y3"))
                {
                    System.Diagnostics.Process rodsoft = (System.Diagnostics.Process)Field(form, "processRodSoft");

                    Click(form, "barItemStartRodSoft");

                    // The external process keeps running and the form is hidden while the device
                    // is in hand-over mode.
                    Assert.False(rodsoft.HasExited);
                    Assert.False(form.Visible);
                    Assert.Contains(device.Log, line => line.Contains("hand-over mode on"));
                    Assert.DoesNotContain(device.Log, line => line.Contains("hand-over mode off"));
                    rodsoft.Kill();
                    // Ending the process must bring the form back and turn hand-over off, within
                    // 10 s.
                    MessageBoxes.Pump(10000, () => form.Visible && device.Log.Any(line => line.Contains("hand-over mode off")));
                    Assert.True(form.Visible);
                    Assert.Contains(device.Log, line => line.Contains("hand-over mode off"));
                    form.Close();
                }
            }
        }

        [Fact]
        public void ResetRestartsTheDeviceAndBringsTheCommunicationTabForward()
        {
            using (StandIn device = new StandIn(Address))
            using (FormMain form = Start())
            {
                TabControl tabs = form.Controls.OfType<TabControl>().Single();
                // Index 2 is the graph tab, so the reset has a tab to move away from.
                tabs.SelectedIndex = 2;
                MessageBoxes.Pump(300);

                ClickToolbox(form, "navBarItemReset");
                MessageBoxes.Pump(2000, () => device.Log.Any(line => line.Contains("reset")));

                Assert.Contains(device.Log, line => line.Contains("reset"));
                Assert.Equal(0, tabs.SelectedIndex);
                Assert.True(form.MdiChildren[0].Visible);
                Assert.False(form.MdiChildren[2].Visible);
                form.Close();
            }
        }

        [Fact]
        public void DataSheetIsHandedToTheDocumentOpener()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string opened = Path.Combine(folder, "opened");
            Directory.CreateDirectory(folder);
            // A stub xdg-open, placed first on PATH, writes the path it is given to "opened"
            // instead of opening a viewer.
            File.WriteAllText(Path.Combine(folder, "xdg-open"), "#!/bin/sh\necho \"$1\" > " + opened + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(folder, "xdg-open")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
            // The en-GB culture makes the form pick DataSheetGB.pdf.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
            try
            {
                using (StandIn device = new StandIn(Address))
                using (FormMain form = Start())
                {
                    // A local of the designer code, not a field: found by its caption.
                    ClickCaption(form, new System.ComponentModel.ComponentResourceManager(typeof(FormMain)).GetString("barButtonDataSheet.Caption"));
                    MessageBoxes.Pump(5000, () => File.Exists(opened) && new FileInfo(opened).Length > 0);

                    Assert.Equal(Path.Combine(Application.StartupPath, "Help", "DataSheetGB.pdf"), File.ReadAllText(opened).Trim());
                    form.Close();
                }
            }
            finally
            {
                // PATH is restored even when an assertion fails.
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void CancellingTheConnectingDialogEndsInTheLoadErrorMessage()
        {
            using (MessageBoxes messageBoxes = new MessageBoxes())
            using (FormMain form = Start("127.0.0.29"))
            {
                OnDialog<Ports.Ethernet.EthernetConnectingForm>(connecting =>
                {
                    // Still visible after 1.5 s: connecting waits instead of failing at once.
                    MessageBoxes.Pump(1500);
                    Assert.True(connecting.Visible);
                    ((Button)connecting.CancelButton).PerformClick();
                });

                Click(form, "barButtonItemLoadFromRod4plus");
                MessageBoxes.Pump(500);

                // After the cancel, the error box is the only message box.
                Assert.Equal(new[] { UIMessages.MsgError }, messageBoxes.Captions);
                form.Close();
            }
        }

        [Fact]
        public void VersionReplyReachesTheTerminal()
        {
            using (StandIn device = new StandIn(Address, "01.02.07"))
            using (MessageBoxes messageBoxes = new MessageBoxes())
            using (FormMain form = Start())
            {
                Control terminal = (Control)Field(form, "controlTerminalToolbox");

                ClickToolbox(form, "navBarItemVersion");

                // The first multi-line text box of the terminal holds the device's replies.
                TextBoxBase replies = terminal.Controls.OfType<TextBoxBase>().First(box => box.Multiline);
                MessageBoxes.Pump(5000, () => replies.Text.Contains("01.02.07"));
                Assert.Contains("01.02.07", replies.Text);
                // The version query raised no message box.
                Assert.Empty(messageBoxes.Captions);
                form.Close();
            }
        }

        [Fact]
        public void ExitClosesTheWindowAndSavesTheSettings()
        {
            using (StandIn device = new StandIn(Address))
            using (FormMain form = Start())
            {
                Configuration configuration = (Configuration)Field(form, "mConfiguration");
                Click(form, "barButtonNew");
                // Changed after New, so the value stored on exit must come from the configuration
                // and not from this setting.
                Properties.Settings.Default.Protocol = ProtocolId.ROD4Binary.ToString();

                Click(form, "barButtonExit");
                MessageBoxes.Pump(500);

                Assert.False(form.Visible);
                Assert.False(configuration.ProcessDataPort.IsOpen);
                // A new Settings instance reads the stored values, not the in-memory default.
                Assert.Equal(ProtocolId.ROD4plusAscii.ToString(), new Properties.Settings().Protocol);
            }
        }

        [Fact]
        public void MeasuringListsTheAsciiScansInTheProcessDataPanel()
        {
            using (StandIn device = new StandIn(Address))
            using (FormMain form = Start())
            {
                Click(form, "barButtonNew");
                ListBox scans = ((Control)Field(form, "controlProcessData1")).Controls.OfType<ListBox>().Single();

                ClickToolbox(form, "navBarItemMplus");
                // The first link starts the listing; at least two entries are awaited before the
                // second link stops it.
                MessageBoxes.Pump(5000, () => scans.Items.Count > 1);
                ClickToolbox(form, "navBarItemMminus");
                MessageBoxes.Pump(500);

                Assert.True(scans.Items.Count > 1);
                // Each entry is the raw ASCII frame text, starting with the scan number and "#1;".
                Assert.Matches("^[0-9]+#1;", (string)scans.Items[0]);
                int count = scans.Items.Count;
                MessageBoxes.Pump(500);
                // The count holds over a further 500 ms, so listing has stopped.
                Assert.Equal(count, scans.Items.Count);
                form.Close();
            }
        }

        [Fact]
        public void ConfigurationIsSavedToAndLoadedFromTheDevice()
        {
            using (StandIn device = new StandIn(Address))
            using (FormMain form = Start())
            {
                Configuration configuration = (Configuration)Field(form, "mConfiguration");
                Click(form, "barButtonNew");
                ((ROD4plusAsciiProtocol)configuration.Protocol).CoordinateType = CoordinateType.Cartesian;

                // Cartesian is saved to the device and the protocol is replaced locally by a
                // binary one. Loading must then bring back the ASCII protocol with Cartesian
                // coordinates.
                Click(form, "barButtonItemSaveRod4");
                configuration.Protocol = new Protocols.ROD4.ROD4BinaryProtocol();
                Click(form, "barButtonItemLoadFromRod4plus");

                ROD4plusAsciiProtocol loaded = Assert.IsType<ROD4plusAsciiProtocol>(configuration.Protocol);
                Assert.Equal(CoordinateType.Cartesian, loaded.CoordinateType);
                form.Close();
            }
        }

        [Fact]
        public void LanguageChoiceIsStoredForTheNextStart()
        {
            using (StandIn device = new StandIn(Address))
            using (MessageBoxes messageBoxes = new MessageBoxes())
            using (FormMain form = Start())
            {
                Click(form, "barButtonItemGermanLang");
                // Each choice is stored in Culture at once. The two message boxes counted below
                // come from the two switches.
                Assert.Equal("de-DE", Properties.Settings.Default.Culture);

                Click(form, "barButtonItemEnglishLang");
                Assert.Equal("en-GB", Properties.Settings.Default.Culture);
                Assert.Equal(2, messageBoxes.Captions.Count);
                form.Close();
            }
        }
    }
}
