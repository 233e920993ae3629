/*
 * Lets the user choose which Y channel carries parameterization and which carries process data,
 * and keeps the port controls in step with one shared Configuration. Initialize binds that
 * configuration, seeds the channel selector and the Ethernet control, then subscribes to
 * ConfigurationChanged. Changes flow both ways: user edits in the selector or the serial controls
 * are checked and written into the configuration, while channel changes made elsewhere re-seed the
 * selector. Both paths end in UpdateChannelConfigurationControls, which enables only the controls
 * of channels in use and hands the matching ports to the serial controls.
 */
using System;
using System.Windows.Forms;
using BriviNex.Ports;
using BriviNex.Ports.Ethernet;
using BriviNex.Ports.Serial;
using DevExpress.XtraEditors;

namespace BriviNex.Config
{
    /// <summary>
    /// Control to configure the ROD+ communication and adapt all related controls.
    /// </summary>
    public partial class FormCommunication : XtraForm
    {
        /// <summary>
        /// Null until Initialize runs; every handler below dereferences it, so an event raised
        /// before Initialize ends in a NullReferenceException.
        /// </summary>
        private Configuration configuration;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormCommunication"/> class.
        /// </summary>
        public FormCommunication()
        {
            // Must come first: the subscriptions below use controls that InitializeComponent
            // creates. The Y4 baudrate handler is wired inside InitializeComponent instead.
            InitializeComponent();

            // channel configuration controls
            this.channelUsage.ParameterizationChannelChanged +=
                new ChannelUsage.ChannelUsageChangedEventHandler(channelUsage_ParameterizationChannelChanged);
            this.channelUsage.ProcessDataChannelChanged +=
                new ChannelUsage.ChannelUsageChangedEventHandler(channelUsage_ProcessDataChannelChanged);

            // Both PC-side name handlers write to the configuration and return true only when the
            // stored name actually differed.
            this.serialControlPCY4.SerialPortNameChanged +=
                new SerialControlPC.SerialPortNameChangedEventHandler(
                    this.serialControlPCY4_SerialPortNameChanged);
            this.serialControlPCY3.SerialPortNameChanged +=
                new SerialControlPC.SerialPortNameChangedEventHandler(
                    this.serialControlPCY3_SerialPortNameChanged);
        }

        /// <summary>
        /// Initializes this port manager control and all child controls with the specified configuration.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <exception cref="ArgumentNullException"><paramref name="configuration"/> is a null reference.</exception>
        public void Initialize(Configuration configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }

            // Detaching from the previous configuration keeps the old object from driving this
            // form. Re-initializing with the same object removes the handler before it is added
            // again below, so it is never subscribed twice.
            if (this.configuration != null)
            {
                this.configuration.ConfigurationChanged -=
                    new Configuration.ConfigurationChangedEventHandler(configuration_ConfigurationChanged);
            }

            this.configuration = configuration;

            // ConfigurationChannel fills the selector's parameterization slot.
            this.channelUsage.Initialize(
                configuration.ConfigurationChannel,
                configuration.ProcessDataChannel);

            // The Ethernet control is initialized once here; UpdateChannelConfigurationControls
            // only enables or disables it.
            this.ethernetControlY2.Initialize(configuration);

            // channel configuration controls
            this.UpdateChannelConfigurationControls();
            // Subscribed only after the controls reflect the new configuration.
            configuration.ConfigurationChanged +=
                new Configuration.ConfigurationChangedEventHandler(configuration_ConfigurationChanged);
            this.Update();
        }

        /// <summary>
        /// Only the two channel properties are handled; any other property is ignored. The changed
        /// channel comes from newValue, which must be a YChannel for the cast, and the other
        /// channel is read back from the configuration.
        /// </summary>
        private void configuration_ConfigurationChanged(Configuration.ConfigurationProperty property, object oldValue, object newValue)
        {
            if (property == Configuration.ConfigurationProperty.ConfigurationChannel)
            {
                this.channelUsage.Initialize((YChannel)newValue, configuration.ProcessDataChannel);
                this.UpdateChannelConfigurationControls();
            }
            else if (property == Configuration.ConfigurationProperty.ProcessDataChannel)
            {
                this.channelUsage.Initialize(configuration.ConfigurationChannel, (YChannel)newValue);
                this.UpdateChannelConfigurationControls();
            }
        }

        #region GUI interaction / event handling

        /// <summary>
        /// Updates the channel configuration controls.
        /// </summary>
        private void UpdateChannelConfigurationControls()
        {
            // Enablement is derived from the selector, which every caller has just seeded or the
            // user has just changed, not from the configuration.
            YChannel parameterization = this.channelUsage.ParameterizationChannel;
            YChannel processData = this.channelUsage.ProcessDataChannel;
            // Ethernet is needed when either role uses Y2. Example: parameterization Y3 and
            // process data Y2 enable Ethernet and Y3 but disable Y4.
            if ((parameterization != YChannel.Y2) && (processData != YChannel.Y2))
            {
                this.ethernetControlY2.Enabled = false;
                this.networkInterfacesControl.Enabled = false;
            }
            else
            {
                this.ethernetControlY2.Enabled = true;
                this.networkInterfacesControl.Enabled = true;
            }

            // Y3 is enabled only as the parameterization channel; with process data on Y3 its
            // controls stay disabled, yet the switch below still initializes them.
            if (parameterization != YChannel.Y3)
            {
                this.serialControlY3.Enabled = false;
                this.serialControlPCY3.Enabled = false;
            }
            else
            {
                this.serialControlY3.Enabled = true;
                this.serialControlPCY3.Enabled = true;
            }

            // Y4 is enabled when either role uses it, as with Y2.
            if ((parameterization != YChannel.Y4) && (processData != YChannel.Y4))
            {
                this.serialControlY4.Enabled = false;
                this.serialControlPCY4.Enabled = false;
            }
            else
            {
                this.serialControlY4.Enabled = true;
                this.serialControlPCY4.Enabled = true;
            }

            // Port assignment follows the configuration rather than the selector. Y2 has no case,
            // so only serial channels hand ports to their controls. If both roles use the same
            // serial channel, the second switch initializes its controls again with
            // ProcessDataPort, which wins.
            switch (this.configuration.ConfigurationChannel)
            {
                case YChannel.Y3:
                    // The cast throws InvalidCastException at runtime if the port does not implement
                    // ISerialPort.
                    serialControlPCY3.Initialize(((ISerialPort)this.configuration.ConfigurationPort).SerialPort, this.configuration.ConfigurationChannel, this.configuration);
                    // The boolean marks the ROD-side control as Y3 (true) or Y4 (false), matching
                    // IsY3 set in the designer.
                    serialControlY3.Initialize((ISerialPort)this.configuration.ConfigurationPort, true);
                    break;
                case YChannel.Y4:
                    serialControlPCY4.Initialize(((ISerialPort)this.configuration.ConfigurationPort).SerialPort, this.configuration.ConfigurationChannel, this.configuration);
                    serialControlY4.Initialize((ISerialPort)this.configuration.ConfigurationPort, false);
                    break;
            }

            switch (this.configuration.ProcessDataChannel)
            {
                case YChannel.Y3:
                    serialControlPCY3.Initialize(((ISerialPort)this.configuration.ProcessDataPort).SerialPort, this.configuration.ProcessDataChannel, this.configuration);
                    serialControlY3.Initialize((ISerialPort)this.configuration.ProcessDataPort, true);
                    break;
                case YChannel.Y4:
                    serialControlPCY4.Initialize(((ISerialPort)this.configuration.ProcessDataPort).SerialPort, this.configuration.ProcessDataChannel, this.configuration);
                    serialControlY4.Initialize((ISerialPort)this.configuration.ProcessDataPort, false);
                    break;
            }
            // Y3 keeps its fixed rate: the control stays marked as Y3 after the Initialize calls.
            serialControlY3.IsY3 = true;
        }

        // ConfigurationChannel changed
        private void channelUsage_ParameterizationChannelChanged(YChannel channel)
        {
            // On an invalid channel the message reports missing COM ports, the configuration stays
            // untouched, and the selector is reset to the stored channels, undoing the user's
            // pick.
            if (this.configuration.IsValidSetting(Configuration.ConfigurationProperty.ConfigurationChannel, channel))
            {
                this.configuration.ConfigurationChannel = channel;
                this.UpdateChannelConfigurationControls();
            }
            else
            {
                MessageBox.Show(this, UIMessages.MsgErrorNoCOMPorts, UIMessages.MsgInfo);
                this.channelUsage.Initialize(this.configuration.ConfigurationChannel, this.configuration.ProcessDataChannel);
            }
        }

        // ProcessDataChannel changed
        private void channelUsage_ProcessDataChannelChanged(YChannel channel)
        {
            // Same check and rollback as for the parameterization channel.
            if (this.configuration.IsValidSetting(Configuration.ConfigurationProperty.ProcessDataChannel, channel))
            {
                this.configuration.ProcessDataChannel = channel;
                this.UpdateChannelConfigurationControls();
            }
            else
            {
                MessageBox.Show(this, UIMessages.MsgErrorNoCOMPorts, UIMessages.MsgInfo);
                this.channelUsage.Initialize(this.configuration.ConfigurationChannel, this.configuration.ProcessDataChannel);
            }
        }


        // Y4 XOM&LKM PC port
        private bool serialControlPCY4_SerialPortNameChanged(string newPortName)
        {
            // Returns false when the name is unchanged, and nothing is written.
            if (this.configuration.Y4PortName != newPortName)
            {
                this.configuration.Y4PortName = newPortName;
                return true;
            }
            return false;
        }

        // Y3 XOM&LKM PC port
        private bool serialControlPCY3_SerialPortNameChanged(string newPortName)
        {
            if (this.configuration.Y3PortName != newPortName)
            {
                this.configuration.Y3PortName = newPortName;
                return true;
            }
            return false;
        }

        // Y4 baudrate
        private bool serialControlY4_BaudrateChanged(int baudrate)
        {
            // A TimeoutException from the setter is swallowed and reported as false, the same
            // result as an unchanged rate.
            try
            {
                if (this.configuration.Y4Baudrate != baudrate)
                {
                    this.configuration.Y4Baudrate = baudrate;
                    return true;
                }
            }
            catch (TimeoutException)
            {
                // Saving the config to the rod took too long, so the message could not be send.
                // Simply ignore the exception.
            }
            return false;
        }

        #endregion
    }
}
