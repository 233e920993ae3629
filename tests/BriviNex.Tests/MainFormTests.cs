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
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        static void Click(FormMain form, string item)
        {
            string caption = ((BarItem)Field(form, item)).Caption;
            ToolStripItem stripItem = Descendants(form).OfType<ToolStrip>()
                .SelectMany(strip => Items(strip.Items)).First(i => i.Text == caption);
            stripItem.PerformClick();
        }

        static System.Collections.Generic.IEnumerable<ToolStripItem> Items(ToolStripItemCollection items)
        {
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
            Label link = Descendants(form).OfType<Label>().First(label => label.Text == caption && label.Parent is NavBarControl);
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { EventArgs.Empty });
        }

        static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent)
        {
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

        static FormMain Start()
        {
            Properties.Settings.Default.IPAddress = Address;
            // The context Application.Run gives the program, to which the form posts decoded scans.
            System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            FormMain form = new FormMain();
            form.Show();
            MessageBoxes.Pump(300);
            return form;
        }

        [Fact]
        public void StartShowsTheTabsAndRestoresTheSettings()
        {
            using (StandIn device = new StandIn(Address))
            using (FormMain form = Start())
            {
                Configuration configuration = (Configuration)Field(form, "mConfiguration");

                Assert.Equal(new[] { "FormCommunication", "FormProtocol", "FormDataGraph" }, form.MdiChildren.Select(child => child.Name));
                Assert.Equal(Properties.Settings.Default.IPAddress, configuration.RODplusIPAddress);
                Assert.Equal(Properties.Settings.Default.Protocol, configuration.Protocol.ProtocolId.ToString());
                form.Close();
            }
        }

        [Fact]
        public void NewLoadsTheDefaultFileAndSaveWritesTheSegmentTable()
        {
            string fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".r4p");
            using (StandIn device = new StandIn(Address))
            using (FormMain form = Start())
            {
                Configuration configuration = (Configuration)Field(form, "mConfiguration");
                Click(form, "barButtonNew");
                Assert.IsType<ROD4plusAsciiProtocol>(configuration.Protocol);
                ControlSegments table = Descendants((Form)Field(form, "formProtocol")).OfType<ControlSegments>().Single();
                DataRowView row = (DataRowView)((BindingSource)table.Controls.OfType<DataGridView>().Single().DataSource)[4];
                foreach (string column in new[] { "Stop", "Start", "Aktiv" })
                {
                    row[column] = column == "Aktiv" ? (object)true : column == "Start" ? 50 : 60;
                    row.EndEdit();
                }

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
                tabs.SelectedIndex = tabs.TabPages.Cast<TabPage>().ToList().FindIndex(tab => tab.Text == graph.Text);
                MessageBoxes.Pump(5000, () => { long number; return long.TryParse(scanNumber.Caption, out number); });

                long first = long.Parse(scanNumber.Caption);
                MessageBoxes.Pump(3000, () => long.Parse(scanNumber.Caption) > first);
                Assert.True(long.Parse(scanNumber.Caption) > first);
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

                TextBoxBase replies = terminal.Controls.OfType<TextBoxBase>().First(box => box.Multiline);
                MessageBoxes.Pump(5000, () => replies.Text.Contains("01.02.07"));
                Assert.Contains("01.02.07", replies.Text);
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
                Properties.Settings.Default.Protocol = ProtocolId.ROD4Binary.ToString();

                Click(form, "barButtonExit");
                MessageBoxes.Pump(500);

                Assert.False(form.Visible);
                Assert.False(configuration.ProcessDataPort.IsOpen);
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
                MessageBoxes.Pump(5000, () => scans.Items.Count > 1);
                ClickToolbox(form, "navBarItemMminus");
                MessageBoxes.Pump(500);

                Assert.True(scans.Items.Count > 1);
                Assert.Matches("^[0-9]+#1;", (string)scans.Items[0]);
                int count = scans.Items.Count;
                MessageBoxes.Pump(500);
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
                Assert.Equal("de-DE", Properties.Settings.Default.Culture);

                Click(form, "barButtonItemEnglishLang");
                Assert.Equal("en-GB", Properties.Settings.Default.Culture);
                Assert.Equal(2, messageBoxes.Captions.Count);
                form.Close();
            }
        }
    }
}
