using System;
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
        /// Where the settings point the main window, and its stand-in listens.
        /// </summary>
        const string Address = "127.0.0.30";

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
                ROD4plusAsciiProtocol protocol = Assert.IsType<ROD4plusAsciiProtocol>(configuration.Protocol);
                SegmentList edited = new ROD4plusAsciiProtocol().SegmentList;
                edited[4].Active = true;
                edited[4].Start = 50;
                edited[4].Stop = 60;
                ControlSegments table = Descendants((Form)Field(form, "formProtocol")).OfType<ControlSegments>().Single();
                table.UpdateSegmentTable(edited, configuration.DeviceCapabilities, protocol.CoordinateType);

                typeof(FormMain).GetMethod("SaveFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { fileName });

                Configuration opened = new Configuration();
                opened.Load(fileName);
                Assert.Equal(edited[4].ToString(), ((ROD4plusAsciiProtocol)opened.Protocol).SegmentList[4].ToString());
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
