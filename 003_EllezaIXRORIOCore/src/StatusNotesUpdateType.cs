namespace Elleza.IXRORIO.Core
{
    public enum StatusNotesUpdateType
    {
        None = 0,
        StatusWithNotes = 1,
        /// <summary>
        /// Value 2 is not used; casting 2 gives an unnamed value.
        /// </summary>
        OnlyNotes = 3
    }
}
