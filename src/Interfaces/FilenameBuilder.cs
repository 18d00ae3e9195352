/*
 * Builds tile file names from grid indices through a composite format pattern, and splits such
 * names back into name, plugin info and extension. The pattern comes from the TileFilenamePattern
 * app setting when that is non-empty, otherwise from the default, and both are read once in the
 * static constructor.
 */
using System;
using System.Configuration;
using System.Linq;

namespace Rendario.Applications.Perseus.Base.Interfaces
{
	public static class FilenameBuilder
	{
		/// <summary>
		/// Takes, in order, row, column, plane, channel and time frame, zero-padded to the shown
		/// widths.
		/// </summary>
		static string DefaultFilenamePattern = "Tile_{0:D3}-{1:D3}-{2:D6}_{3:D1}-{4:D3}";
		static string filenamePattern = DefaultFilenamePattern;

		static FilenameBuilder()
		{
			if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["TileFilenamePattern"]))
			{
				filenamePattern = ConfigurationManager.AppSettings["TileFilenamePattern"];
			}
		}

		/// <summary>
		/// Row 0, column 4, plane 12, channel 1, time frame 7 and extension "tif" give
		/// "Tile_001-005-000012_1-007.tif"; plugin info "p" makes it
		/// "Tile_001-005-000012_1-007.p.tif".
		/// </summary>
		public static string GetTileFilename(int row, int column, int plane, int channel, int timeFrame, string pluginInfo, string extension)
		{
			if (extension.Length > 0)
			{
				// A dot is added only when missing, so "tif" and ".tif" give the same name.
				if (extension[0] != '.') extension = string.Concat(".", extension);
			}
			if (string.IsNullOrEmpty(pluginInfo))
				return string.Format(filenamePattern, (row + 1), (column + 1), plane, channel, timeFrame) + extension;
			else
				return string.Format(filenamePattern, (row + 1), (column + 1), plane, channel, timeFrame) + "." + pluginInfo + extension;
		}

        public static void SplitTileFilename(string filename, out string rawFilename, out string pluginInfo, out string extension)
        {
            string[] filenameElements = filename.Split('.');
            switch (filenameElements.Length)
            {
                case 0:
                    rawFilename = string.Empty;
                    pluginInfo = string.Empty;
                    extension = string.Empty;
                    break;
                case 1:
                    rawFilename = filenameElements[0];
                    pluginInfo = string.Empty;
                    extension = string.Empty;
                    break;
                case 2:
                    rawFilename = filenameElements[0];
                    pluginInfo = string.Empty;
                    extension = "." + filenameElements[1];
                    break;
                case 3:
                    rawFilename = filenameElements[0];
                    pluginInfo = filenameElements[1];
                    extension = "." + filenameElements[2];
                    break;
                default:
                    // With four or more parts the leading ones are rejoined, so "a.b.p.tif" gives
                    // "a.b", "p" and ".tif".
                    rawFilename = string.Join(".", filenameElements.Take(filenameElements.Length - 2).ToArray());
                    pluginInfo = filenameElements[filenameElements.Length - 2];
                    extension = "." + filenameElements[filenameElements.Length - 1];
                    break;


            }
        }
	}
}
