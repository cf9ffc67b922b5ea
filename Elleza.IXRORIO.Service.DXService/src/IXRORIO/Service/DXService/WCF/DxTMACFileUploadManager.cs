/*
 * Takes an uploaded file, checks the process named in its file name, and stores and processes the
 * file once. PreProcess parses the machine name from the file name and looks it up in the
 * equipment database; with no match it returns 4. A file name already in the upload database is
 * logged and skipped; otherwise WriteToDisk saves the stream in a "TMAC Files" folder beside the
 * entry assembly before the upload database processes it with the helper. Any exception returns 2,
 * other paths 3.
 */
using System;
using System.IO;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXDB.Helpers;

namespace Elleza.IXRORIO.Service.DXService.WCF {
    public class DxTMACFileUploadManager {
        private readonly EquipmentDB m_oEquipmentDB;
        private readonly IFileUploadDB m_oFileUploadDB;
        private readonly IFileUploadHelper m_oTMACFileUploadHelper;

        /// <summary>
        /// Builds its own database and helper instances; the other constructor lets callers supply
        /// them.
        /// </summary>
        public DxTMACFileUploadManager() : this(new EquipmentDB(), new FileUploadDB(), new TMACFileUploadHelper()) { }

        public DxTMACFileUploadManager(EquipmentDB p_EquipmentDB, IFileUploadDB p_FileUploadDB, TMACFileUploadHelper p_TMACFileUploadHelper) {
            m_oEquipmentDB = p_EquipmentDB;
            m_oFileUploadDB = p_FileUploadDB;
            m_oTMACFileUploadHelper = p_TMACFileUploadHelper;
        }

        public int PreProcess(string p_sFileName, Stream p_FileStream) {
            try {
                var oFileNameInfo = new CaronFileNameParser(p_sFileName);
                if (m_oEquipmentDB.GetEquipmentProcessByProcessName(oFileNameInfo.MachineName) == null) {
                    DXLogger.Debug($"DxTMACFileUploadManager.PreProcess: Process [{oFileNameInfo.MachineName}] is not licensed");
                    return 4; //not licensed
                }

                if (m_oFileUploadDB.GetFileUploadByName(p_sFileName) == null) {
                    WriteToDisk(p_sFileName, p_FileStream);
						  m_oFileUploadDB.ProcessSingleFile(m_oTMACFileUploadHelper, p_sFileName);
                }
                else {
                    DXLogger.Debug($"DxTMACFileUploadManager.PreProcess: File [{p_sFileName}] has already been PreProcessed");
                }

                return 3;
            }
            catch (Exception ex) {
                DXLogger.Exception(ex);
                return 2; //error
            }
        }

        private string WriteToDisk(string p_sFileName, Stream p_FileStream) {
            var sStoreDir = Path.Combine(FileUtil.EntryAssemblyDirectory, "TMAC Files");

            FileUtil.CreateIfMissing(sStoreDir);

            // The trailing separator keeps the prefix check from accepting a sibling folder such
            // as "TMAC Files2".
            var sStoreRoot = Path.GetFullPath(sStoreDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath collapses ".." segments, so "..\x.txt" resolves outside the store root
            // and fails the check below; the throw reaches the catch in PreProcess, which returns
            // 2.
            var sStorePath = Path.GetFullPath(Path.Combine(sStoreRoot, p_sFileName));
            if (!sStorePath.StartsWith(sStoreRoot, StringComparison.OrdinalIgnoreCase)) {
                throw new ArgumentException($"File name [{p_sFileName}] does not resolve to a location inside [{sStoreRoot}]", nameof(p_sFileName));
            }

            StreamUtil.WriteStreamToFile(p_FileStream, sStorePath);

            return sStorePath;
        }
    }
}
