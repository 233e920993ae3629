/*
 * Drives the program's WinForms and DevExpress controls as a user would and checks what reaches
 * the protocol objects, the Configuration and the device. Each control sits in a form that is
 * shown before it is used. Tests that talk to a device create a StandIn, each on its own address,
 * and get their Configuration from it. MessageBoxes records the captions of the message boxes
 * shown, which the tests compare with the expected ones. MessageBoxes.Pump is called while a test
 * waits for the forms to react.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;

using BriviNex.Config;
using BriviNex.Ports;
using BriviNex.Ports.Ethernet;
using BriviNex.Protocols;
using BriviNex.Protocols.ROD4;
using BriviNex.Protocols.ROD4plus;
using DevExpress.XtraEditors;
using Xunit;

namespace BriviNex.Tests
{
    /// <summary>
    /// The forms and controls that hold rules, shown as the program shows them.
    /// </summary>
    public class ControlTests
    {
        /// <summary>
        /// Searches all descendants; Single throws unless exactly one control has this name, so a
        /// renamed or duplicated control fails the test here.
        /// </summary>
        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// The control fills a shown form, as the program shows it; the caller disposes or closes
        /// the form.
        /// </summary>
        static Form Host(Control control)
        {
            Form form = new Form();
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            return form;
        }

        [Fact]
        public void SegmentTableRoundTripsTheSegmentsAndRefusesMinimaAboveMaxima()
        {
            ROD4plusAsciiProtocol protocol = new ROD4plusAsciiProtocol();
            protocol.CoordinateType = CoordinateType.Cartesian;
            Segment segment = protocol.SegmentList[2];
            segment.Active = true;
            segment.Start = 20;
            segment.Stop = 300;
            segment.Gap = 2;
            segment.ScanGap = 1;
            segment.ExtremeValuesActive = true;
            segment.MinY = 100;
            segment.MaxRadius = (ushort)5000;
            ControlSegments control = new ControlSegments();
            using (Form form = Host(control))
            using (MessageBoxes messageBoxes = new MessageBoxes())
            {
                // The table is filled for firmware 01.03.05 and read back into the segment list of
                // a new protocol; every segment's ToString text must then match the source.
                control.UpdateSegmentTable(protocol.SegmentList, new Rod4plusCapabilities("01.03.05"), CoordinateType.Cartesian);
                SegmentList copy = new ROD4plusAsciiProtocol().SegmentList;

                control.UpdateSegmentList(copy);

                Assert.Equal(protocol.SegmentList.Select(s => s.ToString()), copy.Select(s => s.ToString()));
                Assert.True(control.ValidateSegmentsInput());

                // MaxY 50 is below MinY 100, so validation must fail and exactly one box, with the
                // erroneous-segments caption, must be shown.
                segment.MaxY = 50;
                control.UpdateSegmentTable(protocol.SegmentList, new Rod4plusCapabilities("01.03.05"), CoordinateType.Cartesian);
                Assert.False(control.ValidateSegmentsInput());
                Assert.Equal(new[] { UIMessages.MsgErroneousSegmentsCaption }, messageBoxes.Captions);
            }
        }

        [Fact]
        public void ChangedBinaryRangeIsSentToTheDevice()
        {
            using (StandIn device = new StandIn("127.0.0.21"))
            {
                ROD4BinaryProtocol protocol = new ROD4BinaryProtocol();
                Configuration configuration = device.Configuration(protocol);
                ROD4BinaryControl control = new ROD4BinaryControl();
                using (Form form = Host(control))
                {
                    control.Initialize(configuration);
                    SpinEdit stop = Find<SpinEdit>(control, "spinEditStop");

                    // DoValidate commits the typed value as leaving the editor would.
                    stop.Value = 300;
                    Assert.True(stop.DoValidate());

                    Assert.Equal(300, protocol.Stop);
                    int start, stopRay, resolution;
                    // The values are read back from the device over the configuration port, so the
                    // check shows that the new stop ray was sent, not only stored in the protocol.
                    configuration.ConfigurationPort.GetBinaryOutputParameters(out start, out stopRay, out resolution);
                    Assert.Equal(new[] { 0, 300, 1 }, new[] { start, stopRay, resolution });
                }
            }
        }

        [Fact]
        public void PortChoiceRefusedByTheConfigurationIsNotTaken()
        {
            using (StandIn device = new StandIn("127.0.0.22", serialLines: true))
            using (MessageBoxes messageBoxes = new MessageBoxes())
            {
                Configuration configuration = device.Configuration(new ROD4BinaryProtocol());
                FormCommunication form = new FormCommunication();
                form.Initialize(configuration);
                form.Show();
                // The Y3 port list is the only ComboBoxEdit in the first child of
                // serialControlPCY3.
                ComboBoxEdit y3Ports = Find<Control>(form, "serialControlPCY3").Controls[0].Controls.OfType<ComboBoxEdit>().Single();

                // Choosing the Y4 line for Y3 is refused: the Configuration keeps device.Y3 and
                // the list shows it again; after Pump(300) exactly one box, captioned MsgInfo, has
                // been shown.
                y3Ports.SelectedItem = device.Y4;

                Assert.Equal(device.Y3, configuration.Y3PortName);
                Assert.Equal(device.Y3, y3Ports.SelectedItem);
                MessageBoxes.Pump(300);
                Assert.Equal(new[] { UIMessages.MsgInfo }, messageBoxes.Captions);
                form.Close();
            }
        }

        [Fact]
        public void ChosenProcessDataChannelIsSetOnTheDeviceAndItsPortBuilt()
        {
            using (StandIn device = new StandIn("127.0.0.25", serialLines: true))
            {
                Configuration configuration = device.Configuration(new ROD4BinaryProtocol());
                FormCommunication form = new FormCommunication();
                form.Initialize(configuration);
                form.Show();
                // Among the radio groups of channelUsage, the process data choice is the only one
                // with two controls.
                RadioGroup processData = Find<ChannelUsage>(form, "channelUsage").Controls.OfType<GroupControl>()
                    .Select(group => group.Controls.OfType<RadioGroup>().Single()).Single(group => group.Controls.Count == 2);

                // Choosing Ethernet must set the channel to Y2, build an EthernetProcessDataPort
                // and, as the device reports over the configuration port, switch the device itself
                // to Y2.
                processData.Controls.OfType<RadioButton>().Single(button => button.Text == UIMessages.LabelEthernet).PerformClick();

                Assert.Equal(YChannel.Y2, configuration.ProcessDataChannel);
                Assert.IsType<EthernetProcessDataPort>(configuration.ProcessDataPort);
                Assert.Equal(YChannel.Y2, configuration.ConfigurationPort.GetChannel());

                // Where nothing answers, the channel and the choice shown stay as they were.
                Configuration unreachable = new Configuration();
                unreachable.IsInitializing = true;
                unreachable.RODplusIPAddress = "127.0.0.26";
                unreachable.Y4PortName = device.Y4;
                unreachable.Y4Baudrate = 115200;
                unreachable.ConfigurationChannel = YChannel.Y2;
                unreachable.ProcessDataChannel = YChannel.Y4;
                unreachable.IsInitializing = false;
                form.Initialize(unreachable);
                processData.Controls.OfType<RadioButton>().Single(button => button.Text == UIMessages.LabelEthernet).PerformClick();
                Assert.Equal(YChannel.Y4, unreachable.ProcessDataChannel);
                // EditValue holds the YChannel itself, so the radio group must show Y4 again after
                // the refused click.
                Assert.Equal(YChannel.Y4, processData.EditValue);
                form.Close();
            }
        }

        [Fact]
        public void ValidSegmentTableEditsReachTheProtocolAndInvalidOnesDoNot()
        {
            ROD4plusAsciiProtocol protocol = new ROD4plusAsciiProtocol();
            protocol.CoordinateType = CoordinateType.Cartesian;
            Configuration configuration = new Configuration();
            configuration.IsInitializing = true;
            configuration.Protocol = protocol;
            configuration.ConfigurationChannel = YChannel.Y2;
            configuration.ProcessDataChannel = YChannel.Y2;
            using (MessageBoxes messageBoxes = new MessageBoxes())
            using (FormProtocol form = new FormProtocol())
            {
                form.Initialize(configuration);
                form.Show();
                // The segment grid is bound through a BindingSource to a table; row 1 is the
                // second segment, and columns are named as the table names them, such as Aktiv.
                BindingSource rows = (BindingSource)Find<ControlSegments>(form, "ControlSegments").Controls.OfType<DataGridView>().Single().DataSource;
                DataRowView row = (DataRowView)rows[1];

                row["Aktiv"] = true;
                row["Stop"] = 200;
                // EndEdit commits the row, and a valid row then reaches protocol.SegmentList[1].
                row.EndEdit();
                Assert.True(protocol.SegmentList[1].Active);
                Assert.Equal(200, protocol.SegmentList[1].Stop);

                row["MaxX"] = 100;
                row.EndEdit();
                // MinX 500 above MaxX 100 is refused: MinX stays null, and Distinct allows the
                // erroneous-segments box to have been shown more than once.
                row["MinX"] = 500;
                row.EndEdit();
                Assert.Equal(100, protocol.SegmentList[1].MaxX);
                Assert.Null(protocol.SegmentList[1].MinX);
                Assert.Equal(new[] { UIMessages.MsgErroneousSegmentsCaption }, messageBoxes.Captions.Distinct());
            }
        }

        [Theory]
        [InlineData("127.0.0.23", false)]
        [InlineData("10.200.0.2", true)]
        public void TcpCheckShowsEachStepAndRefusesLoopback(string address, bool passed)
        {
            using (StandIn device = new StandIn(address))
            using (TCPTestForm form = new TCPTestForm())
            {
                form.Initialize(IPAddress.Parse(address));
                form.Show();
                // Labels alternate between step name and result, so every second label, counted
                // from index 1, holds a result.
                Label[] results = form.Controls.OfType<Label>().Where((label, index) => index % 2 == 1).ToArray();

                // Waits up to 30000 for the form's only button to read Close, which ends the wait
                // once all steps have run.
                MessageBoxes.Pump(30000, () => form.Controls.OfType<SimpleButton>().Single().Text == UIMessages.LabelClose);

                Assert.Equal(passed, form.Result);
                Assert.Equal(passed ? UIMessages.LabelOk : UIMessages.LabelNotOk + ": " + UIMessages.MsgInvalidIPAddress, results[0].Text);
                Assert.All(results.Skip(1), label => Assert.Equal(UIMessages.LabelOk, label.Text));
            }
        }
    }
}
