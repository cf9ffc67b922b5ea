/*
 * Handles TMAC upload files kept in a "TMAC Files" folder beside the entry assembly. A successful
 * upload deletes the file; a failed one moves it into a BadFiles subfolder and then trims that
 * folder. Failures in moving or trimming are logged and never thrown to the caller.
 */
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Service.DXDB.Entities;
using System;
using System.Linq;
using System.IO;
using Elleza.DX.Common.Logging;

namespace Elleza.IXRORIO.Service.DXDB.Helpers
{
    public class TMACFileUploadHelper : AFileUploadHelper
    {
        /// <summary>
        /// Static event shared by all instances; it is raised with a null sender, and nothing
        /// happens when there are no subscribers.
        /// </summary>
        public static event EventHandler<EventArgs> TriggerWinServiceEvent;

        public static void TriggerWinServiceProcess()
        {
            TriggerWinServiceEvent?.Invoke(null, new EventArgs());
        }

        public override string FolderName => "TMAC Files";
        public override short MaxAttempts => 10;
        public override FileUploadType FileUploadType => FileUploadType.TMAC;

        public override void UploadSuccess(string p_sFileName)
        {
            DeleteUploadFile(p_sFileName, FolderName);
        }

        public override void UploadFailure(string p_sFileName)
        {
            moveUploadFile(p_sFileName);
            // Runs after the move so the file just moved is counted in the trim.
            purgeBadFiles();
        }
        private void moveUploadFile(string p_sFileName)
        {
            try
            {
                var dir = Path.Combine(FileUtil.EntryAssemblyDirectory, FolderName);

                var badFileDir = Path.Combine(dir, "BadFiles");
                FileUtil.CreateIfMissing(badFileDir);

                var oldFullPathWithName = Path.Combine(dir, p_sFileName);
                var fullPathWithName = Path.Combine(badFileDir, p_sFileName);

                // If BadFiles already holds a file with this name, File.Move throws; the catch
                // only logs it and the file stays in the upload folder.
                File.Move(oldFullPathWithName, fullPathWithName);
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex, "");
            }
        }

        private void purgeBadFiles()
        {
            try
            {
                var badFileDir = Path.Combine(FileUtil.EntryAssemblyDirectory, FolderName, "BadFiles");

                // Sorts newest first by creation time and deletes everything past the first 20;
                // for example, 23 files leave the 20 newest and remove the 3 oldest.
                new DirectoryInfo(badFileDir).EnumerateFiles()
                    .OrderByDescending(f => f.CreationTime)
                    .Skip(20)
                    .ToList().ForEach(f =>
                {
                    f.Delete();
                });
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex, "");
            }
        }
    }
}
