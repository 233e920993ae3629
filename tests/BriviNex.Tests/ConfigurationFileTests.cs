/*
 * Checks that a Configuration written with Save and read back with Load keeps its protocol, its
 * segments and the values taken from the user settings, and how Save, Load and ResetLocally treat
 * the file name. xUnit builds a new instance for each test and calls Dispose after it, so each
 * test gets its own temporary .r4p path, which is deleted at the end. Restored fills a
 * configuration from the default user settings, so each saved file also carries those values
 * besides the protocol under test.
 */
using System;
using System.IO;

using BriviNex.Config;
using BriviNex.Ports;
using BriviNex.Protocols;
using BriviNex.Protocols.ROD4;
using BriviNex.Protocols.ROD4plus;
using Xunit;

namespace BriviNex.Tests
{
    public class ConfigurationFileTests : IDisposable
    {
        /// <summary>
        /// A new Guid for each instance, so tests running side by side never write the same file.
        /// </summary>
        readonly string fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".r4p");

        public void Dispose()
        {
            // File.Delete does not throw for a missing file, so a test that fails before saving
            // still disposes without error.
            File.Delete(fileName);
        }

        static Configuration Restored()
        {
            Configuration configuration = new Configuration();
            configuration.LoadFromUserSettings(Properties.Settings.Default);
            return configuration;
        }

        [Fact]
        public void AsciiSegmentsWithLimitsSurviveSaveAndOpen()
        {
            Configuration configuration = Restored();
            ROD4plusAsciiProtocol protocol = new ROD4plusAsciiProtocol();
            protocol.CoordinateType = CoordinateType.Cartesian;
            // Index 1 is changed and index 0 is left as built, so the asserts below cover both an
            // edited and an untouched segment.
            Segment segment = protocol.SegmentList[1];
            segment.Active = true;
            segment.Start = 10;
            segment.Stop = 100;
            segment.Gap = 1;
            segment.ScanGap = 2;
            segment.ExtremeValuesActive = true;
            segment.MinX = -50;
            segment.MaxRadius = (ushort)4000;
            configuration.Protocol = protocol;

            configuration.Save(fileName);
            Configuration opened = new Configuration();
            opened.Load(fileName);

            ROD4plusAsciiProtocol loaded = Assert.IsType<ROD4plusAsciiProtocol>(opened.Protocol);
            Assert.Equal(CoordinateType.Cartesian, loaded.CoordinateType);
            Assert.Equal(12, loaded.SegmentList.Count);
            // Segments are compared through their ToString text.
            Assert.Equal(segment.ToString(), loaded.SegmentList[1].ToString());
            Assert.Equal(protocol.SegmentList[0].ToString(), loaded.SegmentList[0].ToString());
            // The address and both channels come from the restored settings, not from the
            // protocol, so these check that the file also carries them.
            Assert.Equal(Properties.Settings.Default.IPAddress, opened.RODplusIPAddress);
            Assert.Equal(YChannel.Y2, opened.ConfigurationChannel);
            Assert.Equal(YChannel.Y2, opened.ProcessDataChannel);
        }

        [Fact]
        public void SaveAfterOpenWritesTheOpenedFileAndNewLeavesNoName()
        {
            // Dispose deletes only fileName, so this second file is removed by hand below.
            string other = fileName + ".other.r4p";
            Configuration configuration = Restored();
            configuration.Protocol = new ROD4BinaryProtocol();
            configuration.Save(fileName);
            configuration.Protocol = new ROD4plusAsciiProtocol();
            configuration.Save(other);

            configuration.Load(fileName);
            // Save without a name after Load(fileName) must write fileName, not other, which was
            // saved last; other must therefore still hold the ASCII protocol when opened.
            configuration.Save();
            Configuration opened = new Configuration();
            opened.Load(other);
            File.Delete(other);
            // After ResetLocally, FileName must be empty; with other already deleted, Load(other)
            // must throw.
            configuration.ResetLocally();

            Assert.IsType<ROD4plusAsciiProtocol>(opened.Protocol);
            Assert.Equal(string.Empty, configuration.FileName);
            Assert.ThrowsAny<Exception>(() => configuration.Load(other));
            Assert.False(configuration.IsInitializing);
        }

        [Fact]
        public void UserSettingsNotReadBeforeASaveKeepTheirValues()
        {
            string address = new Properties.Settings().IPAddress;
            Properties.Settings settings = new Properties.Settings();
            settings.Segment1 = string.Empty;

            // No IPAddress has been read from this settings object before Save; a fresh Settings
            // must still give the address read before.
            settings.Save();

            Assert.Equal(address, new Properties.Settings().IPAddress);
        }

        [Fact]
        public void BinaryRangeSurvivesSaveAndOpenClampedToTheRays()
        {
            Configuration configuration = Restored();
            ROD4BinaryProtocol protocol = new ROD4BinaryProtocol();
            protocol.Start = 10;
            // Stop 600 lies beyond the last ray, 528, and must load as 528; resolution 12 must
            // come back as 8.
            protocol.Stop = 600;
            protocol.Resolution = 12;
            configuration.Protocol = protocol;

            configuration.Save(fileName);
            Configuration opened = new Configuration();
            opened.Load(fileName);

            ROD4BinaryProtocol loaded = Assert.IsType<ROD4BinaryProtocol>(opened.Protocol);
            Assert.Equal(10, loaded.Start);
            Assert.Equal(528, loaded.Stop);
            Assert.Equal(8, loaded.Resolution);
        }
    }
}
