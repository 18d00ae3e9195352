/*
 * Pins the tile file name layout that FilenameBuilder builds and the reverse split of a name into
 * raw part, plugin info and extension. Also checks that the TileFilenamePattern app setting
 * replaces the name pattern. The expected names show that the first two indices appear one higher
 * than passed, and that an extension is accepted with or without its leading dot.
 */
using System;
using System.IO;
using Rendario.Applications.Perseus.Base.Interfaces;
using Xunit;

namespace Rendario.Applications.Perseus.Base.Tests
{
    public class FilenameBuilderTests
    {
        [Fact]
        public void BuildsTileFilenames()
        {
            // Indices 0 and 4 print as 001 and 005, while 2, 3 and 4 keep their values, padded to
            // six, one and three digits.
            Assert.Equal("Tile_001-005-000002_3-004.tif", FilenameBuilder.GetTileFilename(0, 4, 2, 3, 4, null, "tif"));
            Assert.Equal("Tile_001-005-000002_3-004.stitch.tif", FilenameBuilder.GetTileFilename(0, 4, 2, 3, 4, "stitch", ".tif"));
            // An empty plugin info and an empty extension add no dots at all.
            Assert.Equal("Tile_002-001-000000_0-000", FilenameBuilder.GetTileFilename(1, 0, 0, 0, 0, "", ""));
        }

        /// <summary>
        /// A name with a single dot yields empty plugin info, and only the last two dots are split
        /// off, so "a.b" stays whole as the raw part.
        /// </summary>
        [Theory]
        [InlineData("Tile", "Tile", "", "")]
        [InlineData("Tile.tif", "Tile", "", ".tif")]
        [InlineData("Tile.stitch.tif", "Tile", "stitch", ".tif")]
        [InlineData("a.b.stitch.tif", "a.b", "stitch", ".tif")]
        public void SplitsTileFilenames(string filename, string raw, string pluginInfo, string extension)
        {
            string actualRaw, actualPluginInfo, actualExtension;
            FilenameBuilder.SplitTileFilename(filename, out actualRaw, out actualPluginInfo, out actualExtension);
            Assert.Equal(new[] { raw, pluginInfo, extension }, new[] { actualRaw, actualPluginInfo, actualExtension });
        }

        [Fact]
        public void AppSettingReplacesDefaultPattern()
        {
            // The pattern is read once per application domain, so the setting is given to a new one.
            var config = Path.GetTempFileName();
            File.WriteAllText(config, "<configuration><appSettings><add key=\"TileFilenamePattern\" value=\"R{0}C{1}P{2}\" /></appSettings></configuration>");
            // The new domain loads the same test binaries but reads its configuration from the
            // temporary file.
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config };
            var domain = AppDomain.CreateDomain("TileFilenamePattern", null, setup);
            try
            {
                // The callback runs inside the other domain, so its result comes back through
                // SetData and GetData.
                domain.DoCallBack(BuildInDomain);
                // With pattern R{0}C{1}P{2}, the arguments 0, 1 and 3 become R1C2P3, so the first
                // two are placed one higher here as well.
                Assert.Equal("R1C2P3.tif", domain.GetData("name"));
            }
            finally
            {
                // The domain is unloaded and the temporary file deleted even when the callback or
                // the assertion fails.
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }

        static void BuildInDomain()
        {
            AppDomain.CurrentDomain.SetData("name", FilenameBuilder.GetTileFilename(0, 1, 3, 0, 0, null, ".tif"));
        }
    }
}
