/*
 * Shows and edits the protocol part of a Configuration on one form. The constructor builds the
 * protocol radio group and hooks the segment grid's BindingSource. Initialize must be called
 * before the handlers do anything, since they do nothing while configuration is null. ShowProtocol
 * rebuilds the lower part from configuration.Protocol: the binary control alone, or the ASCII
 * control above the segment table. It runs after Initialize, after each radio choice and after
 * changes to the protocol, coordinate type or device capabilities, with showing set so that the
 * events raised by its own updates are ignored.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using BriviNex.Config;
using BriviNex.Protocols.ROD4;
using BriviNex.Protocols.ROD4plus;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;

namespace BriviNex.Protocols
{
    /// <summary>
    /// The Protocol tab: the choice between the ROD4 binary and the ROD4plus ASCII protocol, and
    /// below it the settings of the configuration's protocol: the binary range, or the coordinate
    /// type and the segment table. Valid edits of the table go straight into the protocol's
    /// segment list, so that saving to the device sends them.
    /// </summary>
    public class FormProtocol : XtraForm
    {
        private readonly GroupControl groupProtocol = new GroupControl();
        private readonly RadioGroup radioGroupProtocol = new RadioGroup();
        private readonly ROD4BinaryControl binaryControl = new ROD4BinaryControl();
        private readonly ROD4plusAsciiControl asciiControl = new ROD4plusAsciiControl();
        private readonly ControlSegments segmentsControl = new ControlSegments();
        private Configuration configuration;
        /// <summary>
        /// True only while ShowProtocol runs. Setting the radio's EditValue and filling the segment
        /// table raise EditValueChanged and ListChanged, and without this flag those handlers would
        /// call SetProtocol or write the table back into the list.
        /// </summary>
        private bool showing;

        public FormProtocol()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormProtocol));
            Name = "FormProtocol";
            Text = resources.GetString("$this.Text");

            groupProtocol.Text = resources.GetString("groupProtocol.Text");
            groupProtocol.Dock = DockStyle.Top;
            groupProtocol.Height = 80;
            radioGroupProtocol.Dock = DockStyle.Fill;
            // The item values are ProtocolId values, so radioGroupProtocol_EditValueChanged can
            // cast EditValue straight back to ProtocolId.
            radioGroupProtocol.Properties.Items.Add(new RadioGroupItem(ProtocolId.ROD4Binary, UIMessages.LabelROD4Compatible));
            radioGroupProtocol.Properties.Items.Add(new RadioGroupItem(ProtocolId.ROD4plusAscii, UIMessages.LabelROD4plusAscii));
            radioGroupProtocol.EditValueChanged += new EventHandler(radioGroupProtocol_EditValueChanged);
            groupProtocol.Controls.Add(radioGroupProtocol);

            binaryControl.Dock = DockStyle.Top;
            asciiControl.Dock = DockStyle.Top;
            segmentsControl.Dock = DockStyle.Fill;
            // Only the group is added here; ShowProtocol adds the protocol's own controls.
            Controls.Add(groupProtocol);

            // Requires that ControlSegments holds a GridControl as a direct child whose DataSource
            // is a BindingSource; otherwise First or the cast throws here.
            GridControl grid = segmentsControl.Controls.OfType<GridControl>().First();
            ((BindingSource)grid.DataSource).ListChanged += new ListChangedEventHandler(segments_ListChanged);
        }

        public void Initialize(Configuration configuration)
        {
            // Subscribes only when a different configuration is passed, so calling Initialize
            // again with the same object does not add a second handler.
            if (this.configuration != configuration)
            {
                configuration.ConfigurationChanged += new Configuration.ConfigurationChangedEventHandler(configuration_ConfigurationChanged);
            }
            this.configuration = configuration;
            ShowProtocol();
        }

        /// <summary>
        /// Copies the segment table into the list.
        /// </summary>
        public void UpdateSegmentList(SegmentList segmentList)
        {
            segmentsControl.UpdateSegmentList(segmentList);
        }

        private void ShowProtocol()
        {
            showing = true;
            // Raises EditValueChanged, which returns at once because showing is true.
            radioGroupProtocol.EditValue = configuration.Protocol.ProtocolId;
            ROD4plusAsciiProtocol ascii = configuration.Protocol as ROD4plusAsciiProtocol;
            // Only the controls of the protocol in use are on the form, so only they validate.
            Controls.Remove(binaryControl);
            Controls.Remove(asciiControl);
            Controls.Remove(segmentsControl);
            if (ascii == null)
            {
                binaryControl.Initialize(configuration);
                Controls.Add(binaryControl);
            }
            else
            {
                Controls.Add(asciiControl);
                Controls.Add(segmentsControl);
                // WinForms docks controls from the back of the z-order, so the Fill control is
                // brought to the front to be docked last and take only the space left below the
                // ASCII control.
                segmentsControl.BringToFront();
                asciiControl.Initialize(configuration);
                segmentsControl.UpdateSegmentTable(ascii.SegmentList, configuration.DeviceCapabilities, ascii.CoordinateType);
            }
            // Sent to the back so that it is docked first and stays at the very top, above
            // whichever protocol control was just added.
            groupProtocol.SendToBack();
            showing = false;
        }

        private void radioGroupProtocol_EditValueChanged(object sender, EventArgs e)
        {
            if (showing || configuration == null)
            {
                return;
            }
            // A refused change (the device is not reachable) shows the protocol in use again.
            configuration.SetProtocol((ProtocolId)radioGroupProtocol.EditValue);
            // ShowProtocol reads configuration.Protocol back, so the radio and controls always
            // show the protocol the configuration holds after the call.
            ShowProtocol();
        }

        private void configuration_ConfigurationChanged(Configuration.ConfigurationProperty property, object oldValue, object newValue)
        {
            // Changes to other properties leave the shown controls as they are.
            if (!showing && (property == Configuration.ConfigurationProperty.Protocol ||
                             property == Configuration.ConfigurationProperty.CoordinateType ||
                             property == Configuration.ConfigurationProperty.DeviceCapabilities))
            {
                ShowProtocol();
            }
        }

        private void segments_ListChanged(object sender, ListChangedEventArgs e)
        {
            ROD4plusAsciiProtocol ascii = configuration == null ? null : configuration.Protocol as ROD4plusAsciiProtocol;
            // Only edits of an existing row are written back; added, deleted or reset rows are
            // not. If validation fails, the protocol's segment list keeps its previous contents.
            if (!showing && ascii != null && e.ListChangedType == ListChangedType.ItemChanged &&
                segmentsControl.ValidateSegmentsInput())
            {
                segmentsControl.UpdateSegmentList(ascii.SegmentList);
            }
        }
    }
}
