/*
 * Holds the connection settings for one device: protocol, IP address and subnet mask, the serial
 * port names for Y3 and Y4, the Y4 baud rate, and the channels used for configuration and for
 * process data. It also owns the two port objects built from these settings. Settings come from
 * user settings, from an XML .r4p file or from the device itself. While IsInitializing is true,
 * setters only store values and patch existing port objects. Outside that mode, channel and
 * baud-rate setters push the change to the device through the configuration port and raise
 * ConfigurationChanged. Port objects are rebuilt by ConfigurationPortBase.Create(this) and
 * ProcessDataPortBase.Create(this), which receive this object after the new channel is already
 * stored. Device operations first call OpenConfigurationPort, and consecutive device commands are
 * spaced by TRANSMISSION_DELAY sleeps.
 */
namespace BriviNex.Config
{
  using System;
  using System.Diagnostics;
  using System.Globalization;
  using System.Net.NetworkInformation;
  using System.IO;
  using System.Net;
  using System.Reflection;
  using System.Threading;
  using System.Xml;

  using BriviNex.Ports;
  using BriviNex.Ports.Ethernet;
  using BriviNex.Ports.Serial;
  using BriviNex.Protocols;
  using BriviNex.Properties;

  using ROD4 = BriviNex.Protocols.ROD4;
  using ROD4plus = BriviNex.Protocols.ROD4plus;

  /// <summary>
  /// Most device methods dereference ConfigurationPort without a null check, so a
  /// ConfigurationChannel must have been assigned, building that port, before they run. The three
  /// load methods set isInitializing to true and reset it to false in a finally block, so a thrown
  /// exception still leaves the object out of initialization mode.
  /// </summary>
  public class Configuration
  {
    #region XML Elements and attributes
    /// <summary>
    /// Load looks these names up and Save writes them, so a file written by Save is found again by
    /// Load.
    /// </summary>
    private const string ROOT_ELEMENT = "BriviNex";
    private const string VERSION_ATTRIBUTE = "Version";
    private const string PROTOCOL_ELEMENT = "Protocol";
    #endregion XML Elements and attributes

    /// <summary>
    /// Milliseconds passed to Thread.Sleep before or after individual device commands throughout
    /// this class.
    /// </summary>
    private const int TRANSMISSION_DELAY = 50;

    /// <summary>
    /// ResetLocally looks for this file name in the directory of the executing assembly's first
    /// module.
    /// </summary>
    private const string DEFAULT_CONFIG_FILE_NAME = "default.r4p";

    #region Variables
    /// <summary>
    /// Written as the Version attribute by Save and replaced by Load from the file's root element.
    /// </summary>
    private Version mVersion = new Version("1.1");

    /// <summary>
    /// Set by Load once the XML has been parsed and by Save(string); the parameterless Save writes
    /// to whatever path this holds.
    /// </summary>
    private string mFilename = String.Empty;

    /// <summary>
    /// Starts as a ROD4 binary protocol until user settings, a file or the device supply another
    /// one.
    /// </summary>
    private ProtocolBase mProtocol = new ROD4.ROD4BinaryProtocol();

    private IPAddress mSubnetMask = IPAddress.Parse("255.255.255.0");

    /// <summary>
    /// Exposed as a string by RODplusIPAddress; SetIPConfiguration and the setters replace it with
    /// IPAddress.Parse results.
    /// </summary>
    private IPAddress mIPAddress = IPAddress.Parse("192.168.0.3");

    /// <summary>
    /// The configuration channel defaults to Y3 and the process-data channel to Y4; the first
    /// assignment through a setter may build the matching port object.
    /// </summary>
    private YChannel configurationChannel = YChannel.Y3;

    private YChannel processDataChannel = YChannel.Y4;

    /// <summary>
    /// OpenConfigurationPort compares this with DefaultInstance and queries the device version
    /// while they are still equal.
    /// </summary>
    private Rod4plusCapabilities rod4plusCapabilities = Rod4plusCapabilities.DefaultInstance;

    /// <summary>
    /// An empty MAC address also makes OpenConfigurationPort query the device; it is filled from
    /// the device's answer.
    /// </summary>
    private string mMacAddress = String.Empty;
    #endregion Variables

    #region Delegates
    /// <summary>
    /// The flag is true when the configuration channel failed and false for the process-data
    /// channel. OpenConfigurationPort always passes true, and the two process-data open methods
    /// pass false.
    /// </summary>
    public delegate void ChannelOpenFailedEventHandler(bool isConfigurationChannel);

    /// <summary>
    /// Old and new values are boxed and their types depend on the property; for IpAddress and
    /// SubnetMask the old value is an IPAddress and the new value a string.
    /// </summary>
    public delegate void ConfigurationChangedEventHandler(ConfigurationProperty property, object oldPropertyValue, object newPropertyValue);

    /// <summary>
    /// A handler opens the Y2 channel instead of the port's own Open. Returning false makes both
    /// open methods give up without raising ChannelOpenFailed. This class passes false for both
    /// arguments.
    /// </summary>
    public delegate bool ConnectingEventHandler(bool addressChange, bool initialDelay);
    #endregion Delegates

    // <summary>
    // Event to be raised when attempting to open a communication channel.
    // </summary>
    public event ConnectingEventHandler Connecting;

    // <summary>
    // Event to be raised when the configuration changes.
    // </summary>
    public event ConfigurationChangedEventHandler ConfigurationChanged;

    // <summary>
    // Event to be raised when attempting to open a communication channel has failed.
    // </summary>
    public event ChannelOpenFailedEventHandler ChannelOpenFailed;

    // <summary>
    // Event to be raised when commands have been sent to the communication port used for device configuration.
    // </summary>
    public event PortBase.DataTransmittedEventHandler DataTransmitted;

    /// <summary>
    /// Identifies the changed setting in ConfigurationChanged so a single handler can tell the
    /// cases apart.
    /// </summary>
    public enum ConfigurationProperty : int
    {
      None,
      ConfigurationPort,
      ConfigurationChannel,
      Y3PortName,
      Y4PortName,
      Y4Baudrate,
      ProcessDataPort,
      ProcessDataChannel,
      Protocol,
      SubnetMask,
      IpAddress,
      DeviceCapabilities,
      CoordinateType
    };
    
    /// <summary>
    /// Handlers run synchronously on the caller's thread. Some setters call this before their field
    /// changes and others after, so a handler cannot rely on the property already holding the new
    /// value.
    /// </summary>
    private void FireConfigurationChangedEvent(ConfigurationProperty property, 
                                               object oldPropertyValue, 
                                               object newPropertyValue)
    {
      if(ConfigurationChanged != null)
      {
        ConfigurationChanged(property, oldPropertyValue, newPropertyValue);
      }
    }

    /// <summary>
    /// Subscribed to the DataTransmitted event of whichever configuration and process-data port
    /// objects are current, and forwards it to this object's own subscribers.
    /// </summary>
    private void FireDataTransmittedEvent()
    {
      if(DataTransmitted != null)
      {
        DataTransmitted();
      }
    }

    private void FireChannelOpenFailedEvent(bool isConfigurationChannel)
    {
      if(ChannelOpenFailed != null)
      {
        ChannelOpenFailed(isConfigurationChannel);
      }
    }

    // <summary>
    // The Rod4plusCapabilities of the Rod4plus device connected. Fires a ConfigurationChangedEvent if the device
    // version changes.
    // /// </summary>
    // /// <remarks>
    // The value of DeviceCapabilities must not be null.
    // </remarks>
    public Rod4plusCapabilities DeviceCapabilities
    {
      get
      {
        return rod4plusCapabilities;
      }
      private set
      {
        // The old instance is kept so the version comparison and the event can report it.
        Rod4plusCapabilities oldRod4plusCapabilities = rod4plusCapabilities;

        rod4plusCapabilities = value;

        // Replacing the instance with one of the same DeviceVersion swaps the object silently,
        // without an event.
        if(rod4plusCapabilities.DeviceVersion != oldRod4plusCapabilities.DeviceVersion)
        {
          FireConfigurationChangedEvent(ConfigurationProperty.DeviceCapabilities, oldRod4plusCapabilities, value);
        }
      }
    }

    public string MACAddress 
    {
      get
      {
        return mMacAddress;
      }

      set
      {
        mMacAddress = value;
      }
    }

    /// <summary>
    /// The getter is the string form of the capabilities' DeviceVersion. The setter builds new
    /// capabilities only when the string differs, so assigning the current text changes nothing and
    /// raises no event.
    /// </summary>
    public string DeviceVersion
    {
      get
      {
        return DeviceCapabilities.DeviceVersion.ToString();
      }

      set
      {
        if(!DeviceVersion.Equals(value))
        {
          DeviceCapabilities = new Rod4plusCapabilities(value);
        }
      }
    }

    /// <summary>
    /// Load, LoadFromUserSettings and LoadFromRod4plus switch this on around their work. While it
    /// is on, SetIPConfiguration and SetProtocol return true without contacting the device.
    /// SetAsciiCoordinateType and SetBinaryOutputParameters return false, and SetSegments returns
    /// null.
    /// </summary>
    public bool IsInitializing
    {
      get
      {
        return isInitializing;
      }

      set
      {
        isInitializing = value;
      }
    }
    
    private bool isInitializing = false;

    // <summary>
    // The name of port with the hardware id Y3. Fires a ConfigurationChangedEvent if the port's name has changed
    // while NOT in initialization mode (see IsInitializing).
    // /// </summary>
    public string Y3PortName
    {
      get
      {
        return y3PortName;
      }

      set
      {
        // In initialization mode the live serial port is renamed only if the configuration channel
        // is Y3 and the port really is a SerialConfigurationPort. No event is raised.
        if(isInitializing)
        {
          y3PortName = value;

          if(ConfigurationChannel == YChannel.Y3 && ConfigurationPort is SerialConfigurationPort)
          {
            var serial = ConfigurationPort as SerialConfigurationPort;
            serial.PortName = value;
          }
        }
        else
        {
          // Outside initialization the event is raised on every assignment, even when the name is
          // unchanged. The live port is cast without a type check, so it must be a
          // SerialConfigurationPort whenever the channel is Y3.
          object oldPropertyValue = y3PortName;
          y3PortName = value;

          if(ConfigurationChannel == YChannel.Y3)
          {
            var serial = ConfigurationPort as SerialConfigurationPort;
            serial.PortName = value;
          }

          FireConfigurationChangedEvent(ConfigurationProperty.Y3PortName, oldPropertyValue, value);
        }
      }
    }
    
    private string y3PortName;

    // <summary>
    // The name of port with the hardware id Y4. Fires a ConfigurationChangedEvent if the port's name has changed
    // while NOT in initialization mode (see IsInitializing).
    // /// </summary>
    public string Y4PortName
    {
      get
      {
        return y4PortName;
      }

      set
      {
        // Y4 can serve both channels, so in initialization mode each port on Y4 that is serial
        // gets the new name.
        if(isInitializing)
        {
          y4PortName = value;

          if(ProcessDataChannel == YChannel.Y4 && ProcessDataPort is SerialProcessDataPort)
          {
            var serialProcessDataPort = ProcessDataPort as SerialProcessDataPort;
            serialProcessDataPort.PortName = value;
          }

          if(ConfigurationChannel == YChannel.Y4 && ConfigurationPort is SerialConfigurationPort)
          {
            var serial = ConfigurationPort as SerialConfigurationPort;
            serial.PortName = value;
          }
        }
        else
        {
          // Outside initialization both ports on Y4 are renamed through unchecked casts, and then
          // the event is raised even when the name is unchanged.
          object oldPropertyValue = y4PortName;
          y4PortName = value;

          if(ConfigurationChannel == YChannel.Y4)
          {
            var serial = ConfigurationPort as SerialConfigurationPort;
            serial.PortName = value;
          }
          if(ProcessDataChannel == YChannel.Y4)
          {
            (ProcessDataPort as SerialProcessDataPort).PortName = value;          
          }

          FireConfigurationChangedEvent(ConfigurationProperty.Y4PortName, oldPropertyValue, value);
        }
      }
    }
    
    private string y4PortName;

    // <summary>
    // The baudrate to use on channel Y4. Fires a ConfigurationChangedEvent if the baudrate has changed
    // while NOT in initialization mode (see IsInitializing).
    // /// </summary>
    public int Y4Baudrate
    {
      get
      {
        return y4Baudrate;
      }

      set
      {
        // In initialization mode only the local process-data port on Y4 receives the rate. The
        // device is not told.
        if(isInitializing)
        {
          y4Baudrate = value;

          if(ProcessDataChannel == YChannel.Y4 && ProcessDataPort != null)
          {
            var serialProcessDataPort = ProcessDataPort as SerialProcessDataPort;
            serialProcessDataPort.Baudrate = value;
          }
        }
        else
        {
          // Outside initialization a process-data port on Y4 is closed first and is not reopened
          // by this setter.
          if(ProcessDataChannel == YChannel.Y4)
          {
            ProcessDataPort.Close();
          }

          // When the device cannot be reached, listeners get the unchanged rate as both old and
          // new value and the field keeps it. For example, trying 115200 while the field holds
          // 38400 yields an event carrying 38400 twice.
          if(!OpenConfigurationPort())
          {
            FireConfigurationChangedEvent(ConfigurationProperty.Y4Baudrate, y4Baudrate, y4Baudrate);
            return;
          }

          // The field and the event change before the device command is sent, and the local serial
          // ports are updated last. This matters if SetBaudrate throws, because the new value is
          // already stored and announced.
          object oldPropertyValue = y4Baudrate;
          y4Baudrate = value;

          FireConfigurationChangedEvent(ConfigurationProperty.Y4Baudrate, oldPropertyValue, value);

          ConfigurationPort.SetBaudrate(value);
          
          if(ConfigurationChannel == YChannel.Y4)
          {
            var serial = ConfigurationPort as SerialConfigurationPort;
            serial.PortBaudrate = value;
          }
          if(ProcessDataChannel == YChannel.Y4)
          {
            var serial = ProcessDataPort as SerialProcessDataPort;
            serial.Baudrate = value;
          }
        }
      }
    }

    private int y4Baudrate;

    // <summary>
    // The communication channel type used for device configuration. Fires a ConfigurationChangedEvent if the 
    // channel's type has changed while NOT in initialization mode (see IsInitializing).
    // /// </summary>
    public YChannel ConfigurationChannel
    {
      get
      {
        return configurationChannel;
      }

      // The field is stored first because ConfigurationPortBase.Create receives this object and
      // runs after the assignment.
      set
      {
        object oldPropertyValue = configurationChannel;

        configurationChannel = value;

        // In initialization mode with a port already present, only the field changes and the old
        // port object stays. This is why Load sets mConfigurationPort to null before assigning a
        // channel.
        if(isInitializing && ConfigurationPort != null)
        {
          return;
        }
        if(isInitializing && ConfigurationPort == null)
        {
          // The handler is removed from the old port before it is replaced, so a discarded port
          // does not keep forwarding DataTransmitted. Removal with a new delegate works because
          // delegates with the same target and method compare equal.
          if(mConfigurationPort != null)
          {
            mConfigurationPort.DataTransmitted -= new PortBase.DataTransmittedEventHandler(FireDataTransmittedEvent);                 
          }

          mConfigurationPort = ConfigurationPortBase.Create(this);

          mConfigurationPort.DataTransmitted += new PortBase.DataTransmittedEventHandler(FireDataTransmittedEvent);                   
          
          return;
        }

        // Outside initialization the port is closed and rebuilt and the event is raised even when
        // the channel is unchanged. No command about this channel goes to the device.
        if(ConfigurationPort != null)
        {
          ConfigurationPort.Close();          
        }

        if(mConfigurationPort != null)
        {
          mConfigurationPort.DataTransmitted -= new PortBase.DataTransmittedEventHandler(FireDataTransmittedEvent);          
        }
        
        mConfigurationPort = ConfigurationPortBase.Create(this);

        mConfigurationPort.DataTransmitted += new PortBase.DataTransmittedEventHandler(FireDataTransmittedEvent);   

        FireConfigurationChangedEvent(ConfigurationProperty.ConfigurationChannel, 
                                      oldPropertyValue, 
                                      value);
      }
    }
    
    // <summary>
    // The communication channel type used for process data transmission. Fires a ConfigurationChangedEvent if the 
    // channel's type has changed while NOT in initialization mode (see IsInitializing).
    // /// </summary>
    public YChannel ProcessDataChannel
    {
      get
      {        
        return processDataChannel;
      }

      set
      {
        YChannel oldValue = processDataChannel;

        // In initialization mode the field changes without device traffic. A port is built only
        // when none exists, which LoadFromRod4plus and Load arrange by setting mProcessDataPort to
        // null first.
        if(isInitializing && ProcessDataPort != null)
        {
          processDataChannel = value;
          return;
        }
        if(isInitializing && ProcessDataPort == null)
        { 
          processDataChannel = value;

          mProcessDataPort = ProcessDataPortBase.Create(this);
          
          mProcessDataPort.DataTransmitted += new PortBase.DataTransmittedEventHandler(FireDataTransmittedEvent);
          
          return;
        }

        // Outside initialization nothing happens for an unchanged value. Without a configuration
        // port the field and the port object also stay as they are and no event is raised.
        if(oldValue != value)
        {
          if(ProcessDataPort != null)
          {
            ProcessDataPort.Close();
          }

          if(ConfigurationPort != null)
          {
            // The device is told to switch its output channel before the local port is rebuilt for
            // that channel. This keeps both sides on the same channel.
            // A device that cannot be reached keeps the old channel; listeners are shown it again.
            if(!ConfigurationPort.IsOpen && !OpenConfigurationPort())
            {
              FireConfigurationChangedEvent(ConfigurationProperty.ProcessDataChannel, oldValue, oldValue);
              return;
            }
            // At this point OpenConfigurationPort has worked with the old channel values, because
            // the field is updated only after the device has accepted the switch.
            ConfigurationPort.SetProcessDataChannel(value);
            processDataChannel = value;

            if(mProcessDataPort != null)
            {
              mProcessDataPort.DataTransmitted -= new PortBase.DataTransmittedEventHandler(FireDataTransmittedEvent);            
            }
            
            mProcessDataPort = ProcessDataPortBase.Create(this);

            mProcessDataPort.DataTransmitted += new PortBase.DataTransmittedEventHandler(FireDataTransmittedEvent);
            
            FireConfigurationChangedEvent(ConfigurationProperty.ProcessDataChannel, 
                                          oldValue, 
                                          value);
          }
        }
      }
    }

    // <summary>
    // Provides access to the TCP Connector.
    // /// </summary>
    public TCPConnector TcpConnector
    {
      // A fresh GetInstance(this) call is made on every access; SetIPConfiguration uses it to
      // close the TCP connection after new addresses were sent.
      get
      {
        return TCPConnector.GetInstance(this);
      }
    }
    
    // <summary>
    // The current protocol used. Fires a ConfigurationChangedEvent if the protocol has changed
    // while NOT in initialization mode (see IsInitializing).
    // /// </summary>
    // /// <remarks>
    // The value to be assigned must not be null.
    // </remarks>
    public ProtocolBase Protocol
    {
      get
      {
        return mProtocol;
      }
      // The reference is replaced before the event, and the event is raised on every assignment
      // outside initialization, even with the same instance.
      set
      {
        object oldPropertyValue = mProtocol;

        mProtocol = value;

        if(!isInitializing)
        {
          FireConfigurationChangedEvent(ConfigurationProperty.Protocol, 
                                        oldPropertyValue, 
                                        value);          
        }
      }
    }

    // <summary>
    // The subnet mask for the use of the Ethernet interface.
    // /// </summary>
    public string SubnetMask
    {
      get
      {
        return mSubnetMask.ToString();
      }
      // Unlike most setters, this one raises its event before parsing and also during
      // initialization. IPAddress.Parse throws FormatException for text that is not an address. In
      // that case listeners have already been told and the field keeps its old value.
      set
      {
        FireConfigurationChangedEvent(ConfigurationProperty.SubnetMask, mSubnetMask, value);
        mSubnetMask = IPAddress.Parse(value);
      }
    }

    // <summary>
    // The IP address for the use of the Ethernet interface.
    // /// </summary>
    public string RODplusIPAddress
    {
      get
      {
        return mIPAddress.ToString();
      }
      // Same order as SubnetMask: the event goes out with the old IPAddress and the new string
      // before IPAddress.Parse can throw, including during initialization.
      set
      {
        FireConfigurationChangedEvent(ConfigurationProperty.IpAddress, mIPAddress, value);
        mIPAddress = IPAddress.Parse(value);
      }
    }

    // <summary>
    // The communication channel used for process data transmission. If that channel has not been set so far,
    // the value is null.
    // /// </summary>
    public ProcessDataPortBase ProcessDataPort
    {
      // OpenProcessDataPort, SaveProcessDataPort and the Y4 setters dereference this, so a
      // process-data channel must have been assigned first.
      get
      {
        return mProcessDataPort;
      }
    }
    
    ProcessDataPortBase mProcessDataPort;

    // <summary>
    // Gets the configuration channel currently used by this Configuration object. If the channel has not
    // been set yet, the value is null.
    // /// </summary>
    public ConfigurationPortBase ConfigurationPort
    {
      get
      {
        return mConfigurationPort;
      }
    }
    
    ConfigurationPortBase mConfigurationPort;

    /// <summary>
    /// Holds the path of the last Load or Save(string), or an empty string after ResetLocally.
    /// </summary>
    public string FileName
    {
      get
      {
        return mFilename;
      }
    }

    public void ResetLocally()
    {
      // The default file is expected next to the first module of the executing assembly, not in
      // the working directory.
      string assemblyDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
      var defaultConfigFile = Path.Combine(assemblyDirectory, DEFAULT_CONFIG_FILE_NAME);
      // XmlDocument.Load throws if the default file is missing or malformed, and mFilename is then
      // not cleared.
      Load(defaultConfigFile);
      // default.r4p is no file of the user's: the next Save asks for a name.
      mFilename = String.Empty;
    }

    internal void LoadFromUserSettings(BriviNex.Properties.Settings userSettings)
    {
      // Initialization mode keeps the channel and baud-rate setters from talking to the device
      // while the stored values are applied.
      isInitializing = true;

      try
      {
        // Ports are closed but kept; in initialization mode the channel setters replace only ports
        // that are null.
        ClosePorts();

        // Enum.Parse throws ArgumentException for a name that is not a ProtocolId. The finally
        // block still clears initialization mode.
        ProtocolId protocolId = (ProtocolId) Enum.Parse(typeof(ProtocolId),
                                                        userSettings.Protocol);
        switch (protocolId)
        {
          case ProtocolId.ROD4Binary:
          
            Protocol = new ROD4.ROD4BinaryProtocol();
            break;

          case ProtocolId.ROD4plusAscii:

            Protocol = new ROD4plus.ROD4plusAsciiProtocol();          
            break;

          case ProtocolId.ROD4plusBinary:

            // ROD4plusBinary is refused with NotImplementedException before any other setting is
            // applied.
            throw new NotImplementedException("Unknown protocol: " + userSettings.Protocol);

          // Any other id keeps the current protocol, whose user settings are then loaded.
          default:
            break;
        }

        // Called on whichever protocol object is current after the switch, so the protocol
        // restores its own part of the settings.
        Protocol.LoadUserSettings();

        RODplusIPAddress = userSettings.IPAddress;

        SubnetMask       = userSettings.SubnetMask;

        // In initialization mode this pushes the rate only to a process-data port on Y4.
        Y4Baudrate       = userSettings.Y4Baudrate;

        // A missing saved port is replaced by the first one present. For example, saved COM5 on a
        // machine with COM1 and COM3 becomes COM1. Only with no serial ports at all does the
        // result become null.
        string checkResult = CheckPortName(userSettings.Y3Port);

        if(checkResult != null)
        {
          Y3PortName = checkResult;
        }
        else
        {
          if((YChannel) Enum.Parse(typeof(YChannel), userSettings.ConfigurationChannel) == YChannel.Y3)
          {
            // userSettings itself is edited so the channel parse below picks Y2; the settings
            // object is not saved here.
            userSettings.ConfigurationChannel = YChannel.Y2.ToString();
          }
        }

        checkResult = CheckPortName(userSettings.Y4Port);
        if(checkResult != null)
        {
          Y4PortName = checkResult;
        }
        else
        {
          if((YChannel) Enum.Parse(typeof(YChannel), userSettings.ConfigurationChannel) == YChannel.Y4)
          {
            userSettings.ConfigurationChannel = YChannel.Y2.ToString();
          }
          if((YChannel) Enum.Parse(typeof(YChannel), userSettings.ProcessDataChannel) == YChannel.Y4)
          {
            userSettings.ProcessDataChannel = YChannel.Y2.ToString();
          }
        }

        // Port names are assigned before channels, so a port object the channel setter creates
        // when none exists is created after the names are stored.
        ConfigurationChannel = (YChannel) Enum.Parse(typeof(YChannel), 
                                                     userSettings.ConfigurationChannel);

        ProcessDataChannel   = (YChannel) Enum.Parse(typeof(YChannel), 
                                                     userSettings.ProcessDataChannel);
      }
      finally
      {
        isInitializing = false;
      }
    }

    /// <summary>
    /// Saves the channels the user chose, not the interfaces of the live ports: the device's
    /// reply to a channel query overwrites the configuration port's interface.
    /// </summary>
    internal void SaveToUserSettings(BriviNex.Properties.Settings settings)
    {
      // The enum names written here are the names the Enum.Parse calls in LoadFromUserSettings
      // read back.
      settings.ConfigurationChannel = ConfigurationChannel.ToString();
      settings.ProcessDataChannel   = ProcessDataChannel.ToString();
      settings.Protocol             = Protocol.ProtocolId.ToString();
      settings.IPAddress            = RODplusIPAddress;
      settings.SubnetMask           = SubnetMask;
      settings.Y3Port               = Y3PortName;
      settings.Y4Port               = Y4PortName;
      settings.Y4Baudrate           = Y4Baudrate;

      // The protocol writes its own part of the user settings, mirroring LoadUserSettings.
      Protocol.SaveUserSettings();
    }

    /// <summary>
    /// Loads a .r4p XML configuration file in initialization mode. A root element other than
    /// BriviNex leaves everything except the closed ports unchanged. Port elements missing from
    /// the file leave their current settings in place.
    /// </summary>
    public void Load(String filename)
    {
      isInitializing = true;

      try
      {
        // Ports are closed before the file is read; a parse failure leaves them closed.
        ClosePorts();

        XmlDocument xmlDocument = new XmlDocument();

        xmlDocument.Load(filename);
        // The path is recorded as soon as the XML parses, even when the root element is not
        // BriviNex.
        mFilename = filename;

        if(xmlDocument.DocumentElement.Name == ROOT_ELEMENT)
        {
          XmlNode rodplusNode = xmlDocument.GetElementsByTagName(ROOT_ELEMENT)[0];

          // The Version attribute is required: without it Attributes returns null and this line
          // throws, and the Version constructor throws on malformed text.
          mVersion = new Version(rodplusNode.Attributes[VERSION_ATTRIBUTE].Value);

          #region Load protocol node.
          XmlNodeList nodeList = xmlDocument.GetElementsByTagName(PROTOCOL_ELEMENT);

          if(nodeList.Count > 0)
          {
            XmlNode protocolNode = nodeList.Item(0);

            // The field is assigned directly, bypassing the Protocol setter and its event. The
            // Type attribute is required here.
            mProtocol = ProtocolBase.Create(protocolNode.Attributes["Type"].Value);

            mProtocol.Load(protocolNode);
          }
          #endregion Load protocol node.

          nodeList = xmlDocument.GetElementsByTagName("ProcessDataPort");

          if(nodeList.Count > 0)
          {
            XmlNode processDataPortNode = nodeList.Item(0);

            // A ProcessDataPort element without a Type attribute is treated as Ethernet.
            string processDataPortType = "Ethernet";
            if(processDataPortNode.Attributes["Type"] != null)
            {
              processDataPortType = processDataPortNode.Attributes["Type"].Value;
            }
          
            if (mProcessDataPort != null)
            {
              mProcessDataPort.DataTransmitted -= new PortBase.DataTransmittedEventHandler(FireDataTransmittedEvent);
            }

            // The old port is dropped after unsubscribing, so the ProcessDataChannel setter below
            // creates a new one in initialization mode.
            mProcessDataPort = null;

            if (processDataPortType.Equals("Ethernet"))
            {
              if(processDataPortNode.Attributes["IPAddress"] != null)
              {
                RODplusIPAddress = processDataPortNode.Attributes["IPAddress"].Value;
              }
              if(processDataPortNode.Attributes["SubnetMask"] != null)
              {
                SubnetMask = processDataPortNode.Attributes["SubnetMask"].Value;                  
              }
              // For Ethernet the channel is forced to Y2 even if no address attributes were
              // present; the current addresses are then kept.
              ProcessDataChannel = YChannel.Y2;
            }
            else
            {
              // Any Type other than Ethernet is handled as serial. Without a ComPort attribute the
              // port stays null and the channel field is not changed.
              if (processDataPortNode.Attributes["Baudrate"] != null)
              {
                Y4Baudrate = Int32.Parse(processDataPortNode.Attributes["Baudrate"].Value);
                  
              }
              if (processDataPortNode.Attributes["ComPort"] != null)
              {
                // A stored port that is missing is replaced by the first one present. With no
                // serial ports the entry falls back to Ethernet on Y2, using any address
                // attributes the same element carries.
                string newPortName = CheckPortName(processDataPortNode.Attributes["ComPort"].Value);

                if(newPortName != null)
                {
                  Y4PortName = newPortName;
                  ProcessDataChannel = YChannel.Y4;
                }
                else
                {
                  if(processDataPortNode.Attributes["IPAddress"] != null)
                  {
                    RODplusIPAddress = processDataPortNode.Attributes["IPAddress"].Value;
                  }
                  if(processDataPortNode.Attributes["SubnetMask"] != null)
                  {
                    SubnetMask = processDataPortNode.Attributes["SubnetMask"].Value;                  
                  }
                  ProcessDataChannel = YChannel.Y2;
                }
              }
            }
          }

          nodeList = xmlDocument.GetElementsByTagName("ConfigurationPort");  
            
          if(nodeList.Count > 0)
          {
            if(mConfigurationPort != null)
            {
              mConfigurationPort.DataTransmitted -= new PortBase.DataTransmittedEventHandler(FireDataTransmittedEvent);
            }
            // The old configuration port is dropped so that assigning ConfigurationChannel below
            // builds a new one, even for an unchanged channel.
            mConfigurationPort = null;

            XmlNode configurationPortNode = nodeList[0];

            // The Channel attribute is required and must parse as a YChannel name. A Y3 or Y4
            // entry without a ComPort attribute leaves the configuration port null.
            string channelName = configurationPortNode.Attributes["Channel"].Value;

            YChannel channel = (YChannel) Enum.Parse(typeof(YChannel), channelName);

            if(channel == YChannel.Y2)
            {
              if (configurationPortNode.Attributes["IPAddress"] != null)
              {
                RODplusIPAddress = configurationPortNode.Attributes["IPAddress"].Value;
              }
              if (configurationPortNode.Attributes["SubnetMask"] != null)
              {
                SubnetMask = configurationPortNode.Attributes["SubnetMask"].Value;
              }
              ConfigurationChannel = YChannel.Y2;
            }
            else if(channel == YChannel.Y3)
            {
              if (configurationPortNode.Attributes["ComPort"] != null)
              {
                string newPortName = CheckPortName(configurationPortNode.Attributes["ComPort"].Value);

                if(newPortName != null)
                {
                  Y3PortName = newPortName;
                  ConfigurationChannel = YChannel.Y3;
                }
                else
                {
                  if(configurationPortNode.Attributes["IPAddress"] != null)
                  {
                    RODplusIPAddress = configurationPortNode.Attributes["IPAddress"].Value;
                  }
                  if(configurationPortNode.Attributes["SubnetMask"] != null)
                  {
                    SubnetMask = configurationPortNode.Attributes["SubnetMask"].Value;
                  }
                  ConfigurationChannel = YChannel.Y2;
                }
              }
            }
            else if(channel == YChannel.Y4)
            {
              // The Y4 baud rate is applied before the port name; in initialization mode it
              // reaches only a process-data port on Y4.
              if (configurationPortNode.Attributes["Baudrate"] != null)
              {
                Y4Baudrate = Int32.Parse(configurationPortNode.Attributes["Baudrate"].Value);                  
              }
              if (configurationPortNode.Attributes["ComPort"] != null)
              {
                string newPortName = CheckPortName(configurationPortNode.Attributes["ComPort"].Value);

                if(newPortName != null)
                {
                  Y4PortName = newPortName;
                  ConfigurationChannel = YChannel.Y4;
                }
                else
                {
                  if(configurationPortNode.Attributes["IPAddress"] != null)
                  {
                    RODplusIPAddress = configurationPortNode.Attributes["IPAddress"].Value;
                  }
                  if(configurationPortNode.Attributes["SubnetMask"] != null)
                  {
                    SubnetMask = configurationPortNode.Attributes["SubnetMask"].Value;
                  }
                  ConfigurationChannel = YChannel.Y2;
                }
              }
            }
          }
        }
      }
      finally
      {
        isInitializing = false;
      }
    }

    public void Save(String fileName)
    {
      mFilename = fileName;
            
      Save();
    }

    public void Save()
    {
      XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
      xmlWriterSettings.Indent            = true;
      // Indenting uses four spaces per level; Load finds elements by tag name anywhere in the
      // document, so the element order written below does not matter when reading.
      xmlWriterSettings.IndentChars       = "    ";

      using (XmlWriter xmlWriter = XmlWriter.Create(mFilename, xmlWriterSettings))
      {
        xmlWriter.WriteStartElement(ROOT_ELEMENT);
        xmlWriter.WriteAttributeString(VERSION_ATTRIBUTE, mVersion.ToString());

        SaveProcessDataPort(xmlWriter);
        SaveConfigurationPort(xmlWriter);

        mProtocol.Save(xmlWriter);

        xmlWriter.WriteEndElement();
        xmlWriter.Flush();
        xmlWriter.Close();
      } 
    }
        
    void SaveProcessDataPort(XmlWriter xmlWriter)
    {      
      xmlWriter.WriteStartElement("ProcessDataPort");
      // The Type attribute is the port object's Name, so a process-data port must exist before
      // saving. Load treats the value Ethernet as Y2 and anything else as serial.
      xmlWriter.WriteAttributeString("Type", ProcessDataPort.Name);
      if (ProcessDataChannel == YChannel.Y2)
      {
        xmlWriter.WriteAttributeString("IPAddress", RODplusIPAddress);
        xmlWriter.WriteAttributeString("SubnetMask", SubnetMask);
      }
      else
      {
        // Invariant culture keeps the number free of culture-specific formatting so that
        // Int32.Parse in Load reads it back.
        xmlWriter.WriteAttributeString("Baudrate", 
                                       Y4Baudrate.ToString(CultureInfo.InvariantCulture));
        xmlWriter.WriteAttributeString("ComPort", Y4PortName);
      }
      xmlWriter.WriteEndElement();
    }

    void SaveConfigurationPort(XmlWriter xmlWriter)
    {
      xmlWriter.WriteStartElement("ConfigurationPort");
      // The enum name written here is parsed back by Enum.Parse in Load.
      xmlWriter.WriteAttributeString("Channel", 
                                     ConfigurationChannel.ToString());
      if (ConfigurationChannel == YChannel.Y2)
      {
        xmlWriter.WriteAttributeString("IPAddress", RODplusIPAddress);
        xmlWriter.WriteAttributeString("SubnetMask", SubnetMask);
      }
      else if(ConfigurationChannel == YChannel.Y3)
      {
        xmlWriter.WriteAttributeString("ComPort", Y3PortName);
      }
      else
      {
        xmlWriter.WriteAttributeString("Baudrate", 
                                       Y4Baudrate.ToString(CultureInfo.InvariantCulture));
        xmlWriter.WriteAttributeString("ComPort", Y4PortName);                                       
      }
      xmlWriter.WriteEndElement();
    }
    
    /// This function returns the provided port name, if the provided port name is found to be valid, 
    /// otherwise null.
    private static string CheckPortName(string portName)
    {
      // Array.IndexOf matches exact names, so "com1" does not match "COM1". For example, "COM7"
      // with COM1 and COM3 present returns "COM1", while an empty machine returns null.
      string[] availablePortNames = System.IO.Ports.SerialPort.GetPortNames();

      if(Array.IndexOf(availablePortNames, portName) != -1)
      {
        return portName;
      }
      
      if(availablePortNames.Length > 0)
      {
        return availablePortNames[0];
      }

      return null;
    }
    
    // <summary>
    // Provides a means to change the IP configuration of the Rod4plus device.
    // /// </summary>
    // /// <param name="newIpAddress">The new IP address for the device.</param>
    // /// <param name="newSubnetMask">The new subnet mask for the device.</param>
    // /// <returns>
    // true if the new IP configuration has been transferred to the device, false otherwise.
    // </returns>
    // /// <remarks>
    // After transferring the new configuration to the Rod4plus device, a reset of
    // the device is performed. This causes all communication channels to be closed and to be 
    // reopened with new IP configuration parameters.
    // </remarks>
    public bool SetIPConfiguration(string newIpAddress, string newSubnetMask)
    {
      // In initialization mode the request reports success without touching the device or the
      // local addresses.
      if(isInitializing)
      {
        return true;
      }

      if(!OpenConfigurationPort())
      {
        return false;
      }
      
      // The device's current values decide what is sent. When both match the request, only the
      // local copies are updated and no command goes out.
      string oldIpAddress   = ConfigurationPort.GetIPAddress();
      string oldSubnetMask  = ConfigurationPort.GetSubnetMask();

      if(oldIpAddress == newIpAddress && oldSubnetMask == newSubnetMask)
      {   // IP configuration unchanged
        RODplusIPAddress = newIpAddress;
        SubnetMask = newSubnetMask;
        return true;
      }

      if(rod4plusCapabilities.RequiresCompleteIPSettingChangeMessage)
      {
        string message = String.Empty;

        // A single Write carries the subnet command, the IP command and H, each pair separated by
        // PortBase.ETX followed by STX. No separate reset command follows on this path.
        message += "SP SNM " + newSubnetMask + PortBase.ETX + PortBase.STX;       
        message += "SP IP "  + newIpAddress  + PortBase.ETX + PortBase.STX; 
        message += "H";

        ConfigurationPort.Write(message);
      }
      else
      {
        // Only changed values are sent, each after a 50 ms pause, followed by a reset command.
        if(oldSubnetMask != newSubnetMask)
        {
          Thread.Sleep(TRANSMISSION_DELAY);
          ConfigurationPort.SetSubnetMask(newSubnetMask);
        }

        if(oldIpAddress != newIpAddress)
        {
          Thread.Sleep(TRANSMISSION_DELAY);
          ConfigurationPort.SetIpAddress(newIpAddress);
        }

        Thread.Sleep(TRANSMISSION_DELAY);
        ConfigurationPort.ResetRod4plus();
      }

      bool isIPConfigurationTransferSuccessful = true;

      // The TCP connection is closed once the commands have been written.
      TcpConnector.Close();

      mIPAddress   = IPAddress.Parse(newIpAddress);
      mSubnetMask  = IPAddress.Parse(newSubnetMask);

      if(isIPConfigurationTransferSuccessful)
      {
        RODplusIPAddress = newIpAddress;
        SubnetMask       = newSubnetMask;                
      }
      else
      {
        RODplusIPAddress = oldIpAddress;
        SubnetMask       = oldSubnetMask;
      }

      return isIPConfigurationTransferSuccessful;
    }

    public bool SetProtocol(ProtocolId protocolId)
    {
      if(isInitializing)
      {
        return true;
      }

      if(!OpenConfigurationPort())
      {
        return false;
      }

      // The local protocol is rebuilt from the device's current output parameters before the
      // device is switched. For an unsupported id the method throws NotImplementedException before
      // SetProtocol is sent.
      CreateProtocolInstanceWithRod4plusSettings(protocolId);
      ConfigurationPort.SetProtocol(protocolId);

      Thread.Sleep(TRANSMISSION_DELAY);
      // After switching to ROD4 binary, SB+ is written following a 50 ms pause.
      if(Protocol.ProtocolId == ProtocolId.ROD4Binary)
      {
        ConfigurationPort.Write("SB+");
      }
      
      return true;
    }

    public bool SetAsciiCoordinateType(CoordinateType coordinateType)
    {
      if(isInitializing)
      {
        return false;
      }

      // The && short-circuit means the port is opened only when the current protocol is ASCII;
      // with any other protocol nothing is sent and false is returned.
      if(Protocol is ROD4plus.ROD4plusAsciiProtocol && OpenConfigurationPort())
      {
        ROD4plus.ROD4plusAsciiProtocol p = Protocol as ROD4plus.ROD4plusAsciiProtocol;  
        
        Thread.Sleep(TRANSMISSION_DELAY);
        // Data output is stopped before the coordinate type is changed, and the local value and
        // event follow only after the device command.
        ConfigurationPort.StopProcessingDataOutput();

        Thread.Sleep(TRANSMISSION_DELAY);
        ConfigurationPort.SetCoordinateType(coordinateType);

        object oldCoordinateType = p.CoordinateType;
        p.CoordinateType = coordinateType;

        FireConfigurationChangedEvent(ConfigurationProperty.CoordinateType, 
                                      oldCoordinateType, 
                                      coordinateType);

        return true;
      }

      return false;
    }

    public bool OpenConfigurationPort()
    {
      return OpenConfigurationPort(false);
    }

    public bool OpenConfigurationPort(bool forceGetVersion)
    {
      // When both roles share one channel, the process-data port is closed first. An exception
      // there is reported as a configuration-channel failure.
      if(ConfigurationChannel == ProcessDataChannel)
      { 
        try
        {
          ProcessDataPort.Close();
        }
        catch(Exception ex)
        {
          Trace.WriteLine(this + "OpenConfigurationPort(): " + ex.Message);
          FireChannelOpenFailedEvent(true);
          return false;
        }
      }

      if(!ConfigurationPort.IsOpen)
      {
        // For Y2 with a Connecting handler, the handler's result replaces the port's own Open.
        // After a true result the code goes on without checking IsOpen itself.
        if(ConfigurationChannel == YChannel.Y2 && Connecting != null)
        {
          if(!Connecting(false, false))
          {
            return false;
          }
        }
        else if(!ConfigurationPort.IsOpen)
        {        
          try
          {
            // A false return and an exception from Open are both reported through
            // ChannelOpenFailed(true).
            if(!ConfigurationPort.Open())
            {
              FireChannelOpenFailedEvent(true);
              return false;
            }
          }
          catch(Exception ex)
          {
            Trace.WriteLine(this + "OpenConfigurationPort(): " + ex.Message);
            FireChannelOpenFailedEvent(true);
            return false;
          }
        }
      }

      if(ConfigurationChannel == ProcessDataChannel)
      {
        // On a shared channel the version query is skipped unless forced, if no process-data port
        // exists or it is decoding.
        if((ProcessDataPort == null || ProcessDataPort.DoDecode) && !forceGetVersion)
        {
          return ConfigurationPort.IsOpen;

        }
      }      
      
      // The device is queried when no capabilities are known yet, when the MAC address is empty or
      // when the caller forces it. The version string decides the result but is not stored here.
      if(DeviceCapabilities == Rod4plusCapabilities.DefaultInstance || 
         MACAddress == String.Empty || forceGetVersion)
      {
        try
        {
          string deviceVersion = ConfigurationPort.GetVersion();
          if(deviceVersion == null)
          {
            FireChannelOpenFailedEvent(true);
          }
          // The MAC address is read even when the version query returned null.
          MACAddress = ConfigurationPort.GetMACAddress();
          return deviceVersion != null;
        }
        catch(Exception)
        {
          FireChannelOpenFailedEvent(true);
          return false;
        }
      }
      else
      {
        return ConfigurationPort.IsOpen;
      }
    }

    /// <summary>
    /// Same as the parameterless overload, but also raises ChannelOpenFailed(false) when the
    /// Connecting handler leaves the port closed; the direct open has raised it already. The flag
    /// is not used.
    /// </summary>
    public bool OpenProcessDataPort(bool forceConnectionCheck)
    {
      OpenProcessDataPort();

      if(!ProcessDataPort.IsOpen && ProcessDataChannel == YChannel.Y2 && Connecting != null)
      {
        FireChannelOpenFailedEvent(false);
      }

      return ProcessDataPort.IsOpen;
    }

    public bool OpenProcessDataPort()
    {
      // Unlike the configuration path, exceptions from Open are not caught here, and the
      // process-data port must not be null.
      if(!ProcessDataPort.IsOpen)
      {
        if(ProcessDataChannel == YChannel.Y2 && Connecting != null)
        {
          if(!Connecting(false, false))
          {
            return false;
          }
        }
        else if(!ProcessDataPort.IsOpen)
        {
          // The return value of Open is ignored; IsOpen afterwards decides whether
          // ChannelOpenFailed(false) is raised.
          ProcessDataPort.Open();

          if(!ProcessDataPort.IsOpen)
          {
            FireChannelOpenFailedEvent(false);
          }
        }
      }

      return ProcessDataPort.IsOpen;
    }

    public void ClosePorts()
    {
      // Close errors are swallowed so callers such as Load can continue; the port objects stay in
      // place.
      if(ProcessDataPort != null)
      {
        try
        {
          ProcessDataPort.Close();
        }
        catch(Exception)
        {
        }
      }

      if(ConfigurationPort != null)
      {
        try
        {       
          ConfigurationPort.Close();
        }
        catch(Exception)
        {
        }
      }
    }

    public bool SaveToRod4plus()
    {            
      // Forcing the version query confirms the device answers and refreshes the MAC address before
      // anything is written.
      if(!OpenConfigurationPort(true))
      {
        return false;
      }

      ConfigurationPort.StopProcessingDataOutput();

      // Decoding stops and a process-data port on a different channel is closed before the
      // settings are sent.
      if(ProcessDataPort != null)
      {
        ProcessDataPort.StopDecoding();

        if(ConfigurationChannel != ProcessDataChannel && ProcessDataPort.IsOpen)
        {
          ProcessDataPort.Close();
        }
      }

      // Protocols other than these two send no protocol settings.
      switch (Protocol.ProtocolId)
      {
        case ProtocolId.ROD4Binary:
          ConfigurationPort.SetProtocol(ProtocolId.ROD4Binary);
          Thread.Sleep(TRANSMISSION_DELAY);
          var rp = (ROD4.ROD4BinaryProtocol) Protocol;
          ConfigurationPort.SetBinaryOutputParameters(rp.Start, rp.Stop, rp.Resolution);
          Thread.Sleep(TRANSMISSION_DELAY);
          break;

        case ProtocolId.ROD4plusAscii:
          ROD4plus.ROD4plusAsciiProtocol ap = (ROD4plus.ROD4plusAsciiProtocol) Protocol;
          ConfigurationPort.SetProtocol(ap.ProtocolId);
          Thread.Sleep(TRANSMISSION_DELAY);
          ConfigurationPort.SetCoordinateType(ap.CoordinateType);
          Thread.Sleep(TRANSMISSION_DELAY);
          // SetSegments() opens the port again without forcing and sends segments only when a
          // process-data port exists.
          SetSegments();
          break;
      }
      
      // The device channel follows the kind of local process-data port; with no port the
      // null-conditional yields null and the default case sends nothing.
      switch (ProcessDataPort?.PortType)
      {
        case PortType.Ethernet:
          ConfigurationPort.SetProcessDataChannel(YChannel.Y2);

          string ipAddress  = ConfigurationPort.GetIPAddress();
          string subnetMask = ConfigurationPort.GetSubnetMask();
          
          // New addresses are sent only when they differ from what the device reports, using the
          // same combined message as SetIPConfiguration.
          if(RODplusIPAddress != ipAddress || SubnetMask != subnetMask)
          {
            string message = String.Empty;

            message += "SP SNM " + SubnetMask        + PortBase.ETX + PortBase.STX;       
            message += "SP IP "  + RODplusIPAddress  + PortBase.ETX + PortBase.STX; 
            message += "H";

            ConfigurationPort.Write(message);

            Thread.Sleep(TRANSMISSION_DELAY);
          }

          break;

        case PortType.Serial:
          ConfigurationPort.SetProcessDataChannel(YChannel.Y4);
          Thread.Sleep(TRANSMISSION_DELAY);
          // The rate sent is the one held by the serial process-data port, not the y4Baudrate
          // field.
          ConfigurationPort.SetBaudrate(((SerialProcessDataPort) ProcessDataPort).Baudrate);
          Thread.Sleep(TRANSMISSION_DELAY);
          break;

        default:
          break;
      }

      // Success means the device answered the version query; the individual commands are not
      // checked.
      return true;
    }

    public bool LoadFromRod4plus()
    {
      // Initialization mode lets the setters below store device values without sending them back
      // or raising channel events.
      isInitializing = true;

      try
      {
        if(ProcessDataPort != null)
        {
          ProcessDataPort.StopDecoding();

          if(ConfigurationChannel != ProcessDataChannel && ProcessDataPort.IsOpen)
          {
            ProcessDataPort.Close();
          }         
        }

        if(!OpenConfigurationPort())
          return false;

        ConfigurationPort.StopProcessingDataOutput();

        // The 200 ms pause comes after stopping data output and before the version query.
        Thread.Sleep(200);

        if(ConfigurationPort.GetVersion() == null)
          return false;

        MACAddress = ConfigurationPort.GetMACAddress();

        YChannel reportedChannel = ConfigurationPort.GetChannel();

        // A device reporting Y3 as its output channel is rejected with PortException; the finally
        // block still closes the configuration port.
        if(reportedChannel == YChannel.Y3)
        {
          throw new PortException(UIMessages.MsgReceivedInvalidConfiguration);
        }

        RODplusIPAddress = ConfigurationPort.GetIPAddress();

        if(rod4plusCapabilities.CommandSubnetMask)
        {
          SubnetMask = ConfigurationPort.GetSubnetMask();
        }
        else
        {
          SubnetMask = "255.255.255.0";
        }
        
        Y4Baudrate = ConfigurationPort.GetBaudrate();

        ProtocolId protocolId =  ConfigurationPort.GetProtocol();

        // Must run while the configuration port is open, because it queries output parameters,
        // coordinate type and possibly segments.
        CreateProtocolInstanceWithRod4plusSettings(protocolId);

        if(mProcessDataPort != null)
        {
            mProcessDataPort.DataTransmitted -= new PortBase.DataTransmittedEventHandler(FireDataTransmittedEvent);
        }
        // The port is dropped so that assigning the reported channel in initialization mode builds
        // a matching port.
        mProcessDataPort = null;

        ProcessDataChannel = reportedChannel;
      }
      catch
      {
        throw;
      }
      finally
      {
        isInitializing = false;
        ConfigurationPort.Close();
      }
      return true;
    }

    private void CreateProtocolInstanceWithRod4plusSettings(ProtocolId protocolId)
    {
      int start, stop, resolution;
      // Binary output parameters and coordinate type are read from the device whichever protocol
      // is chosen.
      ConfigurationPort.GetBinaryOutputParameters(out start, out stop, out resolution);

      CoordinateType coordinateType = ConfigurationPort.GetCoordinateType();

      switch(protocolId)
      {
        case ProtocolId.ROD4Binary:
          var rod4BinaryProtocol = new ROD4.ROD4BinaryProtocol();
          rod4BinaryProtocol.Start = start;
          rod4BinaryProtocol.Stop  = stop;
          rod4BinaryProtocol.Resolution = resolution;
          Protocol = rod4BinaryProtocol;
          break;        

        case ProtocolId.ROD4plusAscii:
          // An existing ASCII protocol is kept, with its local segment list, when the device
          // cannot report segments; only its coordinate type changes, and no Protocol event is
          // raised.
          if(Protocol is ROD4plus.ROD4plusAsciiProtocol && !DeviceCapabilities.CommandGetSegments)
          {
            var rodProtocol = Protocol as ROD4plus.ROD4plusAsciiProtocol;
            rodProtocol.CoordinateType = coordinateType;
          }
          else
          {
            ROD4plus.ROD4plusAsciiProtocol newProtocol = null;

            // Otherwise a new ASCII protocol is built, holding the device's segments when the
            // device can report them.
            if(DeviceCapabilities.CommandGetSegments)
            {
              SegmentList segments = ConfigurationPort.GetSegments();
              newProtocol          = new ROD4plus.ROD4plusAsciiProtocol(segments);
            }
            else
            {
              newProtocol = new ROD4plus.ROD4plusAsciiProtocol();
            }

            newProtocol.CoordinateType = coordinateType;

            Protocol = newProtocol;
          }
          break;

        default:
          // Every other id throws NotImplementedException after the device queries have already
          // been made.
          throw new NotImplementedException("The protocol is not implemented: " + protocolId);          
      }
    }

    public SegmentList SetSegments()
    {
      if(isInitializing)
        return null;

      if(!OpenConfigurationPort())
        return null; 

      // Segments are sent only with a process-data port present and the ASCII protocol; otherwise
      // null is returned after the port was opened.
      if(ProcessDataPort != null && Protocol.ProtocolId == ProtocolId.ROD4plusAscii)
      {
        ROD4plus.ROD4plusAsciiProtocol rodProtocol = Protocol as ROD4plus.ROD4plusAsciiProtocol;
      
        // Decoding is stopped before the segment commands and is not restarted by this method.
        ProcessDataPort.StopDecoding();  
        SetSegments(rodProtocol.SegmentList);
        
        // Extreme-value flags are sent before the value bounds, and only when the device supports
        // the bounds commands.
        if(DeviceCapabilities.CommandValueBounds)
        {
          SetSegmentExtremeValuesOutput(rodProtocol.SegmentList);
          SetSegmentsValueBounds(       rodProtocol.SegmentList);
        }
        
        rodProtocol.SaveUserSettings();

        return rodProtocol.SegmentList;
      }
      return null;  
    }

    private void SetSegments(SegmentList segmentList)
    {      
      string command;

      // Every segment, active or not, is first deleted with DS; only active segments are then
      // recreated with CS. For example, segment 1 active (Start 0, Stop 180, Gap 2, ScanGap 1) and
      // segment 2 inactive yield DS 1, DS 2, CS 1 0 180 2 1.
      foreach(Segment segment in segmentList)
      {
        command = String.Format(CultureInfo.InvariantCulture, "DS {0:d}", segment.Number);
        ConfigurationPort.Write(command);
        // Each command is followed by a 50 ms pause, so n segments with k active cost (n + k) × 50
        // ms; four segments with two active take 300 ms.
        Thread.Sleep(TRANSMISSION_DELAY);
      }
      
      foreach(Segment segment in segmentList)
      {
        if (segment.Active)
        {
          command = String.Format(CultureInfo.InvariantCulture,
                                  "CS {0:d} {1:d} {2:d} {3:d} {4:d}", 
                                  segment.Number,
                                  segment.Start,
                                  segment.Stop,
                                  segment.Gap,
                                  segment.ScanGap);
          ConfigurationPort.Write(command);
          Thread.Sleep(TRANSMISSION_DELAY);
        }
      }
    }

    private void SetSegmentsValueBounds(SegmentList segmentList)
    {
      string message;

      // Each active segment gets six commands, MIN and MAX for X, Y and R. A set bound is sent
      // with SET and its value, and an unset one is sent with CLR.
      foreach (Segment segment in segmentList)
      {
        if (segment.Active)
        {
          message = null;

          if (segment.MinX != null)
          {
            // For example, segment 3 with MinX 100 gives PS 3 SET MIN X 100, while MaxX unset
            // gives PS 3 CLR MAX X. Six commands mean 300 ms of pauses per active segment.
            message = String.Format(CultureInfo.InvariantCulture,
                                    "PS {0:d} SET {1} {2} {3:d}", 
                                    segment.Number, 
                                    "MIN", 
                                    "X", 
                                    segment.MinX);
          }
          else
          {
            message = String.Format(CultureInfo.InvariantCulture,
                                    "PS {0:d} CLR {1} {2}", 
                                    segment.Number, 
                                    "MIN", 
                                    "X");
          }
          ConfigurationPort.Write(message);
          Thread.Sleep(TRANSMISSION_DELAY);


          if (segment.MaxX != null)
          {
            message = String.Format(CultureInfo.InvariantCulture,
                                    "PS {0:d} SET {1} {2} {3:d}", 
                                    segment.Number, 
                                    "MAX", 
                                    "X", 
                                    segment.MaxX);
          }
          else
          {
            message = String.Format(CultureInfo.InvariantCulture,
                                    "PS {0:d} CLR {1} {2}", 
                                    segment.Number, 
                                    "MAX", 
                                    "X");
          }
          ConfigurationPort.Write(message);
          Thread.Sleep(TRANSMISSION_DELAY);


          if (segment.MinY != null)
          {
            message = String.Format(CultureInfo.InvariantCulture,
                                    "PS {0:d} SET {1} {2} {3:d}", 
                                    segment.Number, 
                                    "MIN", 
                                    "Y", 
                                    segment.MinY);
          }
          else
          {
            message = String.Format(CultureInfo.InvariantCulture,
                                    "PS {0:d} CLR {1} {2}", 
                                    segment.Number, 
                                    "MIN", 
                                    "Y");
          }
          ConfigurationPort.Write(message);
          Thread.Sleep(TRANSMISSION_DELAY);



          if (segment.MaxY != null)
          {
            message = String.Format(CultureInfo.InvariantCulture,
                                    "PS {0:d} SET {1} {2} {3:d}", 
                                    segment.Number, 
                                    "MAX", 
                                    "Y", 
                                    segment.MaxY);
          }
          else
          {
            message = String.Format(CultureInfo.InvariantCulture,
                                    "PS {0:d} CLR {1} {2}", 
                                    segment.Number, 
                                    "MAX", 
                                    "Y");
          }
          ConfigurationPort.Write(message);
          Thread.Sleep(TRANSMISSION_DELAY);



          if (segment.MinRadius != null)
          {
            message = String.Format(CultureInfo.InvariantCulture,
                                    "PS {0:d} SET {1} {2} {3:d}", 
                                    segment.Number, 
                                    "MIN", 
                                    "R", 
                                    segment.MinRadius);
          }
          else
          {
            message = String.Format(CultureInfo.InvariantCulture,
                                    "PS {0:d} CLR {1} {2}", 
                                    segment.Number, 
                                    "MIN", 
                                    "R");
          }
          ConfigurationPort.Write(message);
          Thread.Sleep(TRANSMISSION_DELAY);



          if (segment.MaxRadius != null)
          {
            message = String.Format(CultureInfo.InvariantCulture,
                                    "PS {0:d} SET {1} {2} {3:d}", 
                                    segment.Number, 
                                    "MAX", 
                                    "R", 
                                    segment.MaxRadius);
          }
          else
          {
            message = String.Format(CultureInfo.InvariantCulture,
                                    "PS {0:d} CLR {1} {2}", 
                                    segment.Number, 
                                    "MAX", 
                                    "R");
          }
          ConfigurationPort.Write(message);
          Thread.Sleep(TRANSMISSION_DELAY);
        }
      }
    }

    private void SetSegmentExtremeValuesOutput(SegmentList segmentList)
    {
      string message;
      string parameter;

      foreach(Segment segment in segmentList)
      {
        if (segment.Active)
        {
          message = null;
        
          // For example, segment 2 with extreme values on sends FS 2 SET EXT; with them off it
          // sends FS 2 CLR EXT. Inactive segments are skipped.
          parameter = segment.ExtremeValuesActive ? "SET" : "CLR";

          message = String.Format(CultureInfo.InvariantCulture,
                                  "FS {0:d} {1} EXT", 
                                  segment.Number, 
                                  parameter);
        
          ConfigurationPort.Write(message);
          Thread.Sleep(TRANSMISSION_DELAY);
        }
      }
    }

    public bool SetBinaryOutputParameters(int start, int stop, int resolution)
    {
      if(isInitializing)
      {
        return false;
      }

      if(!OpenConfigurationPort())
      {
        return false;
      }

      // Data output is stopped before the new parameters go to the device. The device is updated
      // even when the local protocol is not binary, and no event is raised.
      ConfigurationPort.StopProcessingDataOutput();
      ConfigurationPort.SetBinaryOutputParameters(start, stop, resolution);

      var binaryProtocol = Protocol as ROD4.ROD4BinaryProtocol;
      if(binaryProtocol != null)
      {
        binaryProtocol.Start = start;
        binaryProtocol.Stop  = stop;
        binaryProtocol.Resolution = resolution;
      }

      return true;
    }
    
    // <summary>
    // This method checks whether the set of ProcessDataChannel, Y4PortName and ConfigurationChannel is
    // valid or not. If the same serial port is to be used for configuration and data communication, the
    // port must be in a different configuration (baudrate, stop bit, ..). If this is not the case, the method
    // returns false.
    // /// </summary>
    // /// <remarks>
    // When ever the property Y4PortName is to be modified by means of the Properties page (Dialog), this
    // method needs to be checked first, whether the intended setting is a valid one or not.
    // </remarks>
    public bool IsValidSetting(Configuration.ConfigurationProperty property, object setting) 
    {
      if(setting == null)
      {
        return false;
      }

      string strSetting = setting as string;

      // A Y3 name is refused when Y4 is in use by either role and already carries that name. For
      // example, with Y4 on COM2, proposing COM2 for Y3 returns false.
      if(property == Configuration.ConfigurationProperty.Y3PortName)
      {
        if((ConfigurationChannel == YChannel.Y4 || ProcessDataChannel == YChannel.Y4) && 
           Y4PortName == strSetting)
        {
          return false;
        }
      }
      else if(property == Configuration.ConfigurationProperty.Y4PortName)
      {
        // A Y4 name is refused only when the configuration channel uses Y3 with that same name.
        if(ConfigurationChannel == YChannel.Y3 && 
           Y3PortName == strSetting)
        {
          return false;
        }
      }
      else if(property == Configuration.ConfigurationProperty.ProcessDataChannel || 
              property == Configuration.ConfigurationProperty.ConfigurationChannel)
      {
        // Any channel other than Y2 needs at least one serial port on the machine. Other
        // properties are always accepted.
        if((YChannel) setting != YChannel.Y2)                       // using serial interface
        {
          if(System.IO.Ports.SerialPort.GetPortNames().Length == 0) // no serial ports available
          {
            return false;
          }
        }
      }

      return true;
    }
  }
}
