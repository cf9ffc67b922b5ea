/*
 * Print and export options with defaults set at construction.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts
{
    public class ChartPrintSettings
    {
        /// <summary>
        /// Defaults are minimum margins, portrait orientation and the current user's desktop folder
        /// as the export path; ExportFileName stays null until set.
        /// </summary>
        public ChartPrintSettings()
        {
            UseMinMargins = true;
            Landscape = false;
            ExportToPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        }
        public bool UseMinMargins { get; set; }
        public bool Landscape { get; set; }
        public string ExportFileName { get; set; }
        public string ExportToPath { get; set; }
    }
}
