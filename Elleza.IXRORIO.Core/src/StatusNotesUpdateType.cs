/*
 * Note update kinds numbered 0 to 8, with no member at 2.
 */
namespace Elleza.IXRORIO.Core
{
    public enum StatusNotesUpdateType
    {
        None = 0,
        StatusWithNotes = 1,
        OnlyNotes = 3,
        EndNotes = 4,
        Manual = 5,
        Clear = 6,
        AddNote = 7,
        CommentDuplicated = 8
    }
}
