/*
 * Specializes the file-upload helper for log files by supplying their folder name, attempt limit
 * and upload type, and by deleting the local file once an upload ends, whether it succeeded or
 * failed. A static event lets other code ask for a Windows-service run; raising it with no
 * subscriber only logs an error.
 */
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core;
using System;
using System.Linq;
using System.Runtime.Serialization.Json;

namespace Elleza.IXRORIO.Service.DXDB.Helpers
{
    public class RequestLogsHelper : AFileUploadHelper
    {
        /// <summary>
        /// Static, so a single handler list is shared by every caller and instance.
        /// </summary>
        public static event EventHandler<EventArgs> TriggerWinServiceEvent;
        public static void TriggerWinServiceProcess()
        {
            if(TriggerWinServiceEvent != null)
            {
                // Raised from a static method, so the sender is always null.
                TriggerWinServiceEvent(null, new EventArgs());
            }
            else
            {
                DXLogger.Error(string.Format(@"RequestLogsHelper.TriggerWinServiceProcess TriggerWinServiceEvent is null."), "");
            }
            
        }

        /// <summary>
        /// Upload folder name
        /// </summary>
        public override string FolderName
        {
            get { return "UploadedLogs"; }
        }

        /// <summary>
        /// Maximum of 30 upload attempts
        /// </summary>
        public override short MaxAttempts
        {
            get { return 30; }
        }

        /// <summary>
        /// Type of file upload
        /// </summary>
        public override FileUploadType FileUploadType
        {
            get { return FileUploadType.Logs; }
        }

        /// <summary>
        /// Deletes fileupload from filesystem
        /// </summary>
        public override void UploadSuccess(string p_sFileName)
        {
            DeleteUploadFile(p_sFileName, FolderName);
        }
        /// <summary>
        /// deletes fileupload from filesystem
        /// </summary>
        public override void UploadFailure(string p_sFileName)
        {
            // A failure is treated like a success: the file is removed from the same folder.
            DeleteUploadFile(p_sFileName, FolderName);
        }

        
    }
}
