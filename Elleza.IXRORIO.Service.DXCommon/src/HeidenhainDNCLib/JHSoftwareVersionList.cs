namespace HeidenhainDNCLib {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The class interface of the software list that IJHVersion.GetVersionNcSoftware returns.
    /// </summary>
    [ComImport()]
    [Guid("767579FC-1C6E-4FA8-B700-32BE11099021")]
    [TypeIdentifier()]
    public interface JHSoftwareVersionList : IJHSoftwareVersionList {
    }
}
