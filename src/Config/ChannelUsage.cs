/*
 * Builds two radio groups side by side: one lists Y2, Y3 and Y4 for the configuration, and one
 * lists Y2 and Y4 for the process data. Each user choice is forwarded to the matching event as a
 * YChannel. Both groups share the showing flag. Show raises it around a programmatic change, so
 * Report, reached through EditValueChanged, stays silent. Reading either property before a value
 * is shown fails, because an empty EditValue cannot be cast to YChannel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using BriviNex.Ports;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace BriviNex.Config
{
    /// <summary>
    /// Choice of the channels: the configuration on Y2, Y3 or Y4, the process data on Y2 or Y4.
    /// A choice made by the user is reported by the matching event; Initialize and the
    /// properties set the shown choice without raising them.
    /// </summary>
    public class ChannelUsage : XtraUserControl
    {
        /// <summary>
        /// Receives the channel now chosen in the group that changed.
        /// </summary>
        public delegate void ChannelUsageChangedEventHandler(YChannel channel);

        public event ChannelUsageChangedEventHandler ParameterizationChannelChanged;
        public event ChannelUsageChangedEventHandler ProcessDataChannelChanged;

        private readonly RadioGroup parameterization;
        private readonly RadioGroup processData;
        /// <summary>
        /// True only while Show sets a value, so that change is not reported as the user's.
        /// </summary>
        private bool showing;

        public ChannelUsage()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChannelUsage));
            // The filling group is added first, so that it takes the room the left one leaves.
            processData = AddGroup(resources.GetString("processData.Text"), DockStyle.Fill, YChannel.Y2, YChannel.Y4);
            parameterization = AddGroup(resources.GetString("parameterization.Text"), DockStyle.Left, YChannel.Y2, YChannel.Y3, YChannel.Y4);
            // Each handler reads its own group, so a change in one group never raises the other
            // group's event.
            parameterization.EditValueChanged += (sender, e) => Report(ParameterizationChannelChanged, parameterization);
            processData.EditValueChanged += (sender, e) => Report(ProcessDataChannelChanged, processData);
        }

        private RadioGroup AddGroup(string caption, DockStyle dock, params YChannel[] channels)
        {
            GroupControl group = new GroupControl();
            group.Text = caption;
            group.Dock = dock;
            // The width counts only for the left-docked group; the filling one takes whatever room
            // is left.
            group.Width = 240;
            RadioGroup radioGroup = new RadioGroup();
            radioGroup.Dock = DockStyle.Fill;
            foreach (YChannel channel in channels)
            {
                // Y2 is labelled as Ethernet, Y3 as serial Y3, and every other channel as serial
                // Y4.
                string label = channel == YChannel.Y2 ? UIMessages.LabelEthernet :
                               channel == YChannel.Y3 ? UIMessages.LabelSerialY3 : UIMessages.LabelSerialY4;
                radioGroup.Properties.Items.Add(new RadioGroupItem(channel, label));
            }
            group.Controls.Add(radioGroup);
            Controls.Add(group);
            return radioGroup;
        }

        private void Report(ChannelUsageChangedEventHandler handler, RadioGroup radioGroup)
        {
            // A group with no selected item reports nothing.
            if (!showing && handler != null && radioGroup.EditValue != null)
            {
                handler((YChannel)radioGroup.EditValue);
            }
        }

        public YChannel ParameterizationChannel
        {
            get { return (YChannel)parameterization.EditValue; }
            set { Show(parameterization, value); }
        }

        public YChannel ProcessDataChannel
        {
            get { return (YChannel)processData.EditValue; }
            set { Show(processData, value); }
        }

        public void Initialize(YChannel parameterizationChannel, YChannel processDataChannel)
        {
            ParameterizationChannel = parameterizationChannel;
            ProcessDataChannel = processDataChannel;
        }

        /// <summary>
        /// Setting EditValue raises EditValueChanged before showing is cleared again, so Report
        /// sees the flag and passes the change over.
        /// </summary>
        private void Show(RadioGroup radioGroup, YChannel channel)
        {
            showing = true;
            radioGroup.EditValue = channel;
            showing = false;
        }
    }
}
