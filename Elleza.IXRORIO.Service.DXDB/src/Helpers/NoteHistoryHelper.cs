/*
 * Narrows a list of note history entries by the active user, part number and work order, then by a
 * time window measured back from a supplied current time. Each filter is optional and applies only
 * when its flag is set, and each enabled filter narrows what the previous one left. When an active
 * value is null, that filter keeps only entries whose matching field is empty.
 */
using Elleza.IXRORIO.Service.DXDB.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elleza.IXRORIO.Service.DXDB.Helpers
{
    public class NoteHistoryHelper
    {
        /// <summary>
        /// Default time frame in hours, kept as a string because it replaces the string parameter
        /// and is parsed the same way.
        /// </summary>
        public const string ODI_NOTE_HISTORY_TIME_FRAME_DEFAULT = "8";

        /// <summary>
        /// A null input yields a new empty list, and an empty input is returned as the same
        /// instance. Once any filter runs, the result is a new list.
        /// </summary>
        public static List<NoteHistory> FilterNoteHistoryData(List<NoteHistory> p_lstReturn
                                                            , Boolean p_currentUser, User p_activeUser
                                                            , Boolean p_currentPartNumber, CurrentEquipmentPart p_activePartNumber
                                                            , Boolean p_currentWorkOrder, WorkOrder p_activeWorkOrder
                                                            , DateTime p_dtNow, String p_odiNoteHistoryTimeFrame)
        {
            if (p_lstReturn == null)
            {
                return new List<NoteHistory>();
            }
            if (p_lstReturn.Count == 0)
            {
                return p_lstReturn;
            }

            if (String.IsNullOrEmpty(p_odiNoteHistoryTimeFrame))
            {
                p_odiNoteHistoryTimeFrame = ODI_NOTE_HISTORY_TIME_FRAME_DEFAULT;   //setting the default (Fallback)
            }

            //filtering if neccessary:
            if (p_currentUser || p_currentPartNumber || p_currentWorkOrder)
            {
                if (p_currentUser)      //filter according to user
                {
                    if (p_activeUser != null)
                    {
                        p_lstReturn = p_lstReturn.Where(x => x.userId == p_activeUser.userId).ToList<NoteHistory>();
                    }
                    else
                    {
                        // With no active user, only notes whose userFirstName is empty are kept,
                        // so this case matches on the name field rather than userId.
                        p_lstReturn = p_lstReturn.Where(x => String.IsNullOrEmpty(x.userFirstName)).ToList<NoteHistory>();
                    }
                }

                if (p_currentPartNumber) //filter according to part number
                {
                    if (p_activePartNumber != null)
                    {
                        p_lstReturn = p_lstReturn.Where(x => x.partNumber == p_activePartNumber.partNumber).ToList<NoteHistory>();
                    }
                    else
                    {
                        p_lstReturn = p_lstReturn.Where(x => String.IsNullOrEmpty(x.partNumber)).ToList<NoteHistory>();
                    }
                }

                if (p_currentWorkOrder) //filter according to work order
                {
                    if (p_activeWorkOrder != null)
                    {
                        p_lstReturn = p_lstReturn.Where(x => x.workOrderNumber == p_activeWorkOrder.workOrderNumber).ToList<NoteHistory>();
                    }
                    else
                    {
                        p_lstReturn = p_lstReturn.Where(x => String.IsNullOrEmpty(x.workOrderNumber)).ToList<NoteHistory>();
                    }
                }
            }   //finished with user, part number and work order filtering
            if (p_lstReturn.Count > 0) //filter for time frame
            {
                int iOdiNoteHistoryTimeFrame = 0;
                // A time frame that is not an integer skips time filtering entirely, so every note
                // left by the earlier filters is returned.
                if (int.TryParse(p_odiNoteHistoryTimeFrame, out iOdiNoteHistoryTimeFrame))
                {
                    // The window reaches back the given number of hours: with p_dtNow at 12:00 and
                    // "8", the minimum is 04:00, and a note stamped exactly 04:00 is kept because
                    // the comparison is inclusive.
                    DateTime dtMinDateTime = p_dtNow.AddHours(-1 * iOdiNoteHistoryTimeFrame);
                    p_lstReturn = p_lstReturn.Where(x => x.timeStamp >= dtMinDateTime).ToList<NoteHistory>();
                }
            }   //finished with time frame filtering

            return p_lstReturn;
        }

    }
}
