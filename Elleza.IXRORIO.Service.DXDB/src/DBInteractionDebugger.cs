/*
 * Keeps a process-wide tally of create, read, update and delete calls for each database section
 * and writes those tallies to the debug log. Callers report each operation through IncrementCRUD,
 * which selects the static SectionInfo for the section and passes it to increment, which bumps one
 * of its four counters atomically. Dump walks the counters in a fixed order and logs one
 * tab-separated line per section through writeDebug and DXLogger.Debug. The counters are static
 * fields created once when the type initialises. They start at zero and nothing shown resets them,
 * so every dump reports totals since the process started.
 */
using Elleza.DX.Common.Logging;

namespace Elleza.IXRORIO.Service.DXDB
{
    /// <summary>
    /// All state is held in the private static SectionInfo fields at the end of the class, so every
    /// caller in the process shares the same counts and no instance is ever created.
    /// </summary>
    public static class DBInteractionDebugger
    {
        /// <summary>
        /// Members number upward from UploadQueue = 0, so TMAC is 1 and PartCount is 5. These
        /// numbers are never used as indexes: the counter for a section is chosen by name in the
        /// IncrementCRUD switch. Adding a member has no effect until a matching field, a switch
        /// case and, if it should be logged, a Dump line are added.
        /// </summary>
        public enum DBSection
        {
            UploadQueue = 0,
            TMAC, 
            TMACCurrentStatus,
            AppSetting,
            Setting,
            PartCount,
            PartCountGroup_PartCount,
            PartCountGroupAssignment,
            PartCountType,
            PartNumber,
            Parts,
            CurrentEquipmentPart,
            CurrentEquipmentPartCountEvent,
            Equipment,
            EquipmentGroup,
            Equipment_ShiftGroup,
            EquipmentStatus,
            EquipmentStatusGroup, 
            EquipmentStatusGroup_EquipmentStatus,
            EquipmentStatusGroupAssignment,
            EquipmentStatusIdentifier,
            EquipmentStatusType,
            CurrentEquipmentStatus,
            CustomCommand,
            CustomCommandAssignment,
            CustomVariable,
            CustomVariableCurrent,
            Plant,
            MessagingTemplate,
            User,
            Shift,
            ShiftBreak,
            ShiftBreak_ShiftHour,
            ShiftGroup,
            ShiftHour,
            FileUpload, 
            IdealTime,
            Communication, 
            EquipmentCommunication, 
            EquipmentCommunicationSetting,
            ItemIdentifier,
            UserEquipment,
            WorkOrder,
            WorkOrderOperation
        }

        /// <summary>
        /// Read is counted alongside the three write kinds. A value cast from outside the four
        /// members matches no case in increment and changes nothing.
        /// </summary>
        public enum DBWriteType
        { 
           Create = 0, 
           Read,
           Update,
           Delete
        }
        
        /// <summary>
        /// Each call adds exactly one to one counter. Sections with no case here, such as
        /// IdealTime, UserEquipment, WorkOrder and WorkOrderOperation, fall out of the switch
        /// silently and are not counted.
        /// </summary>
        public static void IncrementCRUD(DBSection p_enumSection, DBWriteType p_enumDBWriteType)
        {
            switch (p_enumSection)
            {
                // Case order does not matter here, since each case compares against a distinct
                // enum value. ItemIdentifier sitting between PartNumber and Parts changes nothing.
                case DBSection.UploadQueue: increment(g_UploadQueue, p_enumDBWriteType); break;
                case DBSection.TMAC: increment(g_TMAC, p_enumDBWriteType); break;
                case DBSection.TMACCurrentStatus: increment(g_TMACCurrentStatus, p_enumDBWriteType); break;
                case DBSection.AppSetting: increment(g_AppSetting, p_enumDBWriteType); break;
                case DBSection.Setting: increment(g_Setting, p_enumDBWriteType); break;
                case DBSection.PartCount: increment(g_PartCount, p_enumDBWriteType); break;
                case DBSection.PartCountGroup_PartCount: increment(g_PartCountGroup_PartCount, p_enumDBWriteType); break;
                case DBSection.PartCountGroupAssignment: increment(g_PartCountGroupAssignment, p_enumDBWriteType); break;
                case DBSection.PartCountType: increment(g_PartCountType, p_enumDBWriteType); break;
                case DBSection.PartNumber: increment(g_PartNumber, p_enumDBWriteType); break;
                case DBSection.ItemIdentifier: increment(g_ItemIdentifier, p_enumDBWriteType); break;
                case DBSection.Parts: increment(g_Parts, p_enumDBWriteType); break;
                case DBSection.CurrentEquipmentPart: increment(g_CurrentEquipmentPart, p_enumDBWriteType); break;
                case DBSection.CurrentEquipmentPartCountEvent: increment(g_CurrentEquipmentPartCountEvent, p_enumDBWriteType); break;
                case DBSection.Equipment: increment(g_Equipment, p_enumDBWriteType); break;
                case DBSection.Equipment_ShiftGroup: increment(g_Equipment_ShiftGroup, p_enumDBWriteType); break;
                case DBSection.EquipmentGroup: increment(g_EquipmentGroup, p_enumDBWriteType); break;
                case DBSection.EquipmentStatus: increment(g_EquipmentStatus, p_enumDBWriteType); break;
                case DBSection.EquipmentStatusGroup: increment(g_EquipmentStatusGroup, p_enumDBWriteType); break;
                case DBSection.EquipmentStatusGroup_EquipmentStatus: increment(g_EquipmentStatusGroup_EquipmentStatus, p_enumDBWriteType); break;
                case DBSection.EquipmentStatusGroupAssignment: increment(g_EquipmentStatusGroupAssignment, p_enumDBWriteType); break;
                case DBSection.EquipmentStatusIdentifier: increment(g_EquipmentStatusIdentifier, p_enumDBWriteType); break;
                case DBSection.EquipmentStatusType: increment(g_EquipmentStatusType, p_enumDBWriteType); break;
                case DBSection.CurrentEquipmentStatus: increment(g_CurrentEquipmentStatus, p_enumDBWriteType); break;
                case DBSection.CustomCommand: increment(g_CustomCommand, p_enumDBWriteType); break;
                case DBSection.CustomCommandAssignment: increment(g_CustomCommandAssignment, p_enumDBWriteType); break;
                case DBSection.CustomVariable: increment(g_CustomVariable, p_enumDBWriteType); break;
                case DBSection.CustomVariableCurrent: increment(g_CustomVariableCurrent, p_enumDBWriteType); break;
                case DBSection.Plant: increment(g_Plant, p_enumDBWriteType); break;
                case DBSection.MessagingTemplate: increment(g_MessagingTemplate, p_enumDBWriteType); break;
                case DBSection.User: increment(g_User, p_enumDBWriteType); break;
                case DBSection.Shift: increment(g_Shift, p_enumDBWriteType); break;
                case DBSection.ShiftBreak: increment(g_ShiftBreak, p_enumDBWriteType); break;
                case DBSection.ShiftBreak_ShiftHour: increment(g_ShiftBreak_ShiftHour, p_enumDBWriteType); break;
                case DBSection.ShiftGroup: increment(g_ShiftGroup, p_enumDBWriteType); break;
                case DBSection.ShiftHour: increment(g_ShiftHour, p_enumDBWriteType); break;
                case DBSection.FileUpload: increment(g_FileUpload, p_enumDBWriteType); break;
                case DBSection.Communication: increment(g_Communication, p_enumDBWriteType); break;
                case DBSection.EquipmentCommunication: increment(g_EquipmentCommunication, p_enumDBWriteType); break;
                case DBSection.EquipmentCommunicationSetting: increment(g_EquipmentCommunicationSetting, p_enumDBWriteType); break;
            }
        }
        /// <summary>
        /// SectionInfo is a class, so the parameter refers to the same shared static instance. The
        /// ref on its field therefore updates the real counter, not a copy.
        /// </summary>
        private static void increment(SectionInfo p_SectionInfo, DBWriteType p_enumDBWriteType)
        {
            switch (p_enumDBWriteType)
            {
                // Interlocked.Increment keeps concurrent callers from losing counts, as a plain ++
                // could. It wraps from int.MaxValue to int.MinValue instead of throwing, so a very
                // busy section can show a negative count.
                case DBWriteType.Create: System.Threading.Interlocked.Increment(ref p_SectionInfo.Creates); break;
                case DBWriteType.Read: System.Threading.Interlocked.Increment(ref p_SectionInfo.Reads); break;
                case DBWriteType.Update: System.Threading.Interlocked.Increment(ref p_SectionInfo.Updates); break;
                case DBWriteType.Delete: System.Threading.Interlocked.Increment(ref p_SectionInfo.Deletes); break;
            }
        }

        /// <summary>
        /// Writes one debug line per listed section, in the order of these calls rather than enum
        /// order. Only the sections listed below are logged. The fields are read while other
        /// threads may still be incrementing them, so lines from one dump need not reflect the same
        /// instant. Calling Dump does not clear any counter.
        /// </summary>
        public static void Dump()
        {
            // For example, a section with three creates and no other calls logs "UploadQueue:"
            // followed by tab-separated Creates 3, Reads 0, Updates 0 and Deletes 0.
            writeDebug(g_UploadQueue.ToString());
            writeDebug(g_TMAC.ToString());
            writeDebug(g_TMACCurrentStatus.ToString());
            writeDebug(g_AppSetting.ToString());
            writeDebug(g_Setting.ToString());
            writeDebug(g_PartCount.ToString());
            writeDebug(g_PartCountGroup_PartCount.ToString());
            writeDebug(g_PartCountGroupAssignment.ToString());
            writeDebug(g_PartCountType.ToString());
            writeDebug(g_PartNumber.ToString());
            writeDebug(g_ItemIdentifier.ToString());
            writeDebug(g_Parts.ToString());
            writeDebug(g_CurrentEquipmentPart.ToString());
            writeDebug(g_CurrentEquipmentPartCountEvent.ToString());
            writeDebug(g_Equipment.ToString());
            writeDebug(g_Equipment_ShiftGroup.ToString());
            writeDebug(g_EquipmentGroup.ToString());
            writeDebug(g_EquipmentStatus.ToString());
            writeDebug(g_EquipmentStatusGroup.ToString());
            writeDebug(g_EquipmentStatusGroup_EquipmentStatus.ToString());
            writeDebug(g_EquipmentStatusGroupAssignment.ToString());
            writeDebug(g_EquipmentStatusIdentifier.ToString());
            writeDebug(g_EquipmentStatusType.ToString());
            writeDebug(g_CurrentEquipmentStatus.ToString());
            writeDebug(g_CustomCommand.ToString());
            writeDebug(g_CustomCommandAssignment.ToString());
            writeDebug(g_CustomVariable.ToString());
            writeDebug(g_CustomVariableCurrent.ToString());
            writeDebug(g_Plant.ToString());
            writeDebug(g_MessagingTemplate.ToString());
            writeDebug(g_User.ToString());
            writeDebug(g_Shift.ToString());
            writeDebug(g_ShiftBreak.ToString());
            writeDebug(g_ShiftBreak_ShiftHour.ToString());
            writeDebug(g_ShiftGroup.ToString());
            writeDebug(g_ShiftHour.ToString());
            writeDebug(g_FileUpload.ToString());
        }
        /// <summary>
        /// Every section line goes through this single method, so changing the log level or
        /// destination here affects the whole dump.
        /// </summary>
        private static void writeDebug(string p_sString)
        {
            // The second argument is passed as an empty string. The message text is the only
            // content that varies between calls.
            DXLogger.Debug(p_sString, ""); 
        }

        /// <summary>
        /// Holds the four running counts for one section. It must remain a reference type: if it
        /// were a struct, increment would receive a copy and every count would be lost.
        /// </summary>
        private class SectionInfo
        {
            /// <summary>
            /// Used only to label the line produced by ToString. The field that holds the instance
            /// is what decides which calls it counts.
            /// </summary>
            public DBSection Section;
            /// <summary>
            /// The counters are public int fields rather than properties, because
            /// Interlocked.Increment needs them passed by ref. They are meant to be changed only
            /// through increment.
            /// </summary>
            public int Creates;
            public int Reads;
            public int Updates;
            public int Deletes;
            /// <summary>
            /// Each section gets its own instance, created once in the static field initialisers
            /// below. All four counts start at zero.
            /// </summary>
            public SectionInfo(DBSection p_enumSection)
            {
                Section = p_enumSection;
                Creates = 0;
                Reads = 0;
                Updates = 0;
                Deletes = 0;
            }
            /// <summary>
            /// Produces the section name, a colon, then the four counts separated by tabs. With
            /// Section = Plant and Reads = 12, for example, the line reads "Plant:" followed by
            /// tab-separated Creates 0, Reads 12, Updates 0 and Deletes 0. The counts are read one
            /// after another, not as a single atomic snapshot.
            /// </summary>
            public override string ToString()
            { return string.Format("{0}:\tCreates {1}\tReads {2}\tUpdates {3}\tDeletes {4}", Section.ToString(), Creates, Reads, Updates, Deletes); }
        }

        /// <summary>
        /// Static field initialisers run before any static method of the class executes. Every one
        /// of these objects therefore exists before the first IncrementCRUD or Dump call, however
        /// far down the file it is declared.
        /// </summary>
        private static SectionInfo g_UploadQueue = new SectionInfo(DBSection.UploadQueue);
        private static SectionInfo g_TMAC = new SectionInfo(DBSection.TMAC);
        private static SectionInfo g_TMACCurrentStatus = new SectionInfo(DBSection.TMACCurrentStatus);
        private static SectionInfo g_AppSetting = new SectionInfo(DBSection.AppSetting);
        private static SectionInfo g_Setting = new SectionInfo(DBSection.Setting);
        private static SectionInfo g_PartCount = new SectionInfo(DBSection.PartCount);
        private static SectionInfo g_PartCountGroup_PartCount = new SectionInfo(DBSection.PartCountGroup_PartCount);
        private static SectionInfo g_PartCountGroupAssignment = new SectionInfo(DBSection.PartCountGroupAssignment);
        private static SectionInfo g_PartCountType = new SectionInfo(DBSection.PartCountType);
        private static SectionInfo g_PartNumber = new SectionInfo(DBSection.PartNumber);
        private static SectionInfo g_Parts = new SectionInfo(DBSection.Parts);
        private static SectionInfo g_CurrentEquipmentPart = new SectionInfo(DBSection.CurrentEquipmentPart);
        private static SectionInfo g_CurrentEquipmentPartCountEvent = new SectionInfo(DBSection.CurrentEquipmentPartCountEvent);
        private static SectionInfo g_Equipment = new SectionInfo(DBSection.Equipment);
        private static SectionInfo g_Equipment_ShiftGroup = new SectionInfo(DBSection.Equipment_ShiftGroup);
        private static SectionInfo g_EquipmentGroup = new SectionInfo(DBSection.EquipmentGroup);
        private static SectionInfo g_EquipmentStatus = new SectionInfo(DBSection.EquipmentStatus);
        private static SectionInfo g_EquipmentStatusGroup = new SectionInfo(DBSection.EquipmentStatusGroup);
        private static SectionInfo g_EquipmentStatusGroup_EquipmentStatus = new SectionInfo(DBSection.EquipmentStatusGroup_EquipmentStatus);
        private static SectionInfo g_EquipmentStatusGroupAssignment = new SectionInfo(DBSection.EquipmentStatusGroupAssignment);
        private static SectionInfo g_EquipmentStatusIdentifier =  new SectionInfo(DBSection.EquipmentStatusIdentifier);
        private static SectionInfo g_EquipmentStatusType = new SectionInfo(DBSection.EquipmentStatusType);
        private static SectionInfo g_CurrentEquipmentStatus = new SectionInfo(DBSection.CurrentEquipmentStatus);
        private static SectionInfo g_CustomCommand = new SectionInfo(DBSection.CustomCommand);
        private static SectionInfo g_CustomCommandAssignment = new SectionInfo(DBSection.CustomCommandAssignment);
        private static SectionInfo g_CustomVariable = new SectionInfo(DBSection.CustomVariable);
        private static SectionInfo g_CustomVariableCurrent = new SectionInfo(DBSection.CustomVariableCurrent);
        private static SectionInfo g_Plant = new SectionInfo(DBSection.Plant);
        private static SectionInfo g_MessagingTemplate = new SectionInfo(DBSection.MessagingTemplate);
        private static SectionInfo g_User = new SectionInfo(DBSection.User);
        private static SectionInfo g_Shift = new SectionInfo(DBSection.Shift);
        private static SectionInfo g_ShiftBreak = new SectionInfo(DBSection.ShiftBreak);
        private static SectionInfo g_ShiftBreak_ShiftHour = new SectionInfo(DBSection.ShiftBreak_ShiftHour);
        private static SectionInfo g_ShiftGroup = new SectionInfo(DBSection.ShiftGroup);
        private static SectionInfo g_ShiftHour = new SectionInfo(DBSection.ShiftHour);
        private static SectionInfo g_FileUpload = new SectionInfo(DBSection.FileUpload);
        /// <summary>
        /// The three communication counters are updated by IncrementCRUD like the others, but are
        /// written only if Dump lists them.
        /// </summary>
        private static SectionInfo g_Communication = new SectionInfo(DBSection.Communication);
        private static SectionInfo g_EquipmentCommunication = new SectionInfo(DBSection.EquipmentCommunication);
        private static SectionInfo g_EquipmentCommunicationSetting = new SectionInfo(DBSection.EquipmentCommunicationSetting);
        /// <summary>
        /// Declared last but already referenced by IncrementCRUD and Dump. This works because
        /// static initialisation order only matters between the initialisers themselves, and none
        /// of them reads another field.
        /// </summary>
        private static SectionInfo g_ItemIdentifier = new SectionInfo(DBSection.ItemIdentifier);
      
    }
}
