using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Elleza.IXRORIO.Core
{
    /// <summary>
    /// File and entry-assembly helpers of the services.
    /// </summary>
    public static class FileUtil
    {
        private static Assembly EntryAssembly { get { return Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly(); } }

        /// <summary>Folder of the running program (the service exe), where its files lie.</summary>
        public static string EntryAssemblyDirectory { get { return Path.GetDirectoryName(EntryAssembly.Location); } }

        public static string AssemblyProduct
        {
            get
            {
                var oAttribute = EntryAssembly.GetCustomAttribute<AssemblyProductAttribute>();
                return oAttribute != null ? oAttribute.Product : EntryAssembly.GetName().Name;
            }
        }

        public static string GetEntryAssemblyFileVersion()
        {
            return FileVersionInfo.GetVersionInfo(EntryAssembly.Location).FileVersion ?? EntryAssembly.GetName().Version.ToString();
        }

        public static void CreateIfMissing(string p_sDirectory)
        {
            if (!Directory.Exists(p_sDirectory))
                Directory.CreateDirectory(p_sDirectory);
        }

        public static void DeleteIfExists(string p_sDirectory, bool p_bRecursive)
        {
            if (Directory.Exists(p_sDirectory))
                Directory.Delete(p_sDirectory, p_bRecursive);
        }

        public static bool IsGUID(string p_sValue)
        {
            Guid oGuid;
            return Guid.TryParse(p_sValue, out oGuid);
        }

        /// <summary>
        /// Writes the public properties of each item as one comma-separated line, after a header
        /// line of the property names. Values holding a comma, quote or line break are quoted.
        /// </summary>
        public static void WriteCSV<T>(IEnumerable<T> p_items, string p_sPath)
        {
            var arrProperties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(x => x.GetIndexParameters().Length == 0).ToArray();
            Func<object, string> fnField = o =>
            {
                string s = o == null ? string.Empty : o.ToString();
                return s.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + s.Replace("\"", "\"\"") + "\"" : s;
            };
            using (var oWriter = new StreamWriter(p_sPath))
            {
                oWriter.WriteLine(string.Join(",", arrProperties.Select(x => fnField(x.Name))));
                foreach (T oItem in p_items ?? Enumerable.Empty<T>())
                    oWriter.WriteLine(string.Join(",", arrProperties.Select(x => fnField(x.GetValue(oItem)))));
            }
        }
    }
}
