/*
 * Declares the program's user-scoped settings as typed properties over the ApplicationSettingsBase
 * indexer, each keyed by its own name and given a default as text. A single synchronized instance
 * is reached through Default, and the Save override runs over all declared properties before
 * handing on to the base save.
 */
namespace BriviNex.Properties
{
    using System.Configuration;

    /// <summary>
    /// The user settings restored at start and saved on exit. Y3Port and Y4Port name the serial links
    /// the scanner stand-in makes; the IP address points at this machine.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that reads and writes from several threads are
        /// serialized.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Every caller gets this one instance, so a value set anywhere is seen everywhere and is
        /// stored by a single Save.
        /// </summary>
        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Mono writes a setting that still holds its default value as empty, so every value is
        /// assigned before saving.
        /// </summary>
        public override void Save()
        {
            foreach (SettingsProperty property in Properties)
            {
                // Reading a value yields its default when the setting was never stored, and
                // writing it back marks it as set, so it is written out with the rest.
                this[property.Name] = this[property.Name];
            }
            // The base save runs only after every value has been assigned.
            base.Save();
        }

        /// <summary>
        /// Stored as a culture name; the default is British English.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("en-GB")]
        public string Culture
        {
            // The indexer returns object, so each getter casts it to the declared type.
            get { return (string)this["Culture"]; }
            set { this["Culture"] = value; }
        }

        /// <summary>
        /// The defaults of this setting and the next two are their own names.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("DataSheet")]
        public string DataSheet
        {
            get { return (string)this["DataSheet"]; }
            set { this["DataSheet"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("SoftwareDescription")]
        public string SoftwareDescription
        {
            get { return (string)this["SoftwareDescription"]; }
            set { this["SoftwareDescription"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("TechnicalDescription")]
        public string TechnicalDescription
        {
            get { return (string)this["TechnicalDescription"]; }
            set { this["TechnicalDescription"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("ROD4Binary")]
        public string Protocol
        {
            get { return (string)this["Protocol"]; }
            set { this["Protocol"] = value; }
        }

        /// <summary>
        /// Both channels default to Y2, so at first the configuration and the process data use one
        /// channel.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Y2")]
        public string ConfigurationChannel
        {
            get { return (string)this["ConfigurationChannel"]; }
            set { this["ConfigurationChannel"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Y2")]
        public string ProcessDataChannel
        {
            get { return (string)this["ProcessDataChannel"]; }
            set { this["ProcessDataChannel"] = value; }
        }

        /// <summary>
        /// Kept as a string, so it must be parsed wherever an IPAddress is needed.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("127.0.0.1")]
        public string IPAddress
        {
            get { return (string)this["IPAddress"]; }
            set { this["IPAddress"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("255.255.255.0")]
        public string SubnetMask
        {
            get { return (string)this["SubnetMask"]; }
            set { this["SubnetMask"] = value; }
        }

        /// <summary>
        /// Both serial defaults are Unix device paths, not COM names.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("/dev/ttyS90")]
        public string Y3Port
        {
            get { return (string)this["Y3Port"]; }
            set { this["Y3Port"] = value; }
        }

        /// <summary>
        /// Only Y4 has a baud rate setting here; Y3 has none.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("/dev/ttyS91")]
        public string Y4Port
        {
            get { return (string)this["Y4Port"]; }
            set { this["Y4Port"] = value; }
        }

        /// <summary>
        /// Stored as int; the default text is converted to the property type when first read,
        /// giving 115200.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("115200")]
        public int Y4Baudrate
        {
            get { return (int)this["Y4Baudrate"]; }
            set { this["Y4Baudrate"] = value; }
        }

        /// <summary>
        /// These binary settings are plain ints with no range check here, so any int is kept as
        /// given.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int BinaryStart
        {
            get { return (int)this["BinaryStart"]; }
            set { this["BinaryStart"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("528")]
        public int BinaryStop
        {
            get { return (int)this["BinaryStop"]; }
            set { this["BinaryStop"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int BinaryGap
        {
            get { return (int)this["BinaryGap"]; }
            set { this["BinaryGap"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Polar")]
        public string AsciiCoordinateType
        {
            get { return (string)this["AsciiCoordinateType"]; }
            set { this["AsciiCoordinateType"] = value; }
        }

        /// <summary>
        /// Segment1 to Segment12 follow one pattern: one string each, starting empty.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Segment1
        {
            get { return (string)this["Segment1"]; }
            set { this["Segment1"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Segment2
        {
            get { return (string)this["Segment2"]; }
            set { this["Segment2"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Segment3
        {
            get { return (string)this["Segment3"]; }
            set { this["Segment3"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Segment4
        {
            get { return (string)this["Segment4"]; }
            set { this["Segment4"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Segment5
        {
            get { return (string)this["Segment5"]; }
            set { this["Segment5"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Segment6
        {
            get { return (string)this["Segment6"]; }
            set { this["Segment6"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Segment7
        {
            get { return (string)this["Segment7"]; }
            set { this["Segment7"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Segment8
        {
            get { return (string)this["Segment8"]; }
            set { this["Segment8"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Segment9
        {
            get { return (string)this["Segment9"]; }
            set { this["Segment9"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Segment10
        {
            get { return (string)this["Segment10"]; }
            set { this["Segment10"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Segment11
        {
            get { return (string)this["Segment11"]; }
            set { this["Segment11"] = value; }
        }

        /// <summary>
        /// A further segment would need its own property here, since the settings object knows only
        /// the settings declared as properties.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Segment12
        {
            get { return (string)this["Segment12"]; }
            set { this["Segment12"] = value; }
        }
    }
}
