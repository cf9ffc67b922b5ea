/*
 * Declares COM interop interfaces, each bound by its Guid to an interface of an external
 * HEIDENHAIN DNC COM library, so the runtime forwards every property read and call to the COM
 * object through the given dispatch IDs. IJHVersion.GetVersionNcSoftware returns a software
 * version list. Both list interfaces expose Count and an enumerator, and IJHSoftwareVersion and
 * IJHProgramPosition describe single entries through getters. TypeIdentifier makes each interface
 * type-equivalent to any other declaration with the same Guid, so COM objects cast to these
 * declarations.
 */
namespace HeidenhainDNCLib {
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The Guid must equal the COM interface IID exactly; if it does not, a cast of the COM object
    /// to this interface fails with InvalidCastException.
    /// </summary>
    [ComImport()]
    [Guid("6216D57D-678F-49DF-AD29-C00CC0C6AF62")]
    [TypeIdentifier()]
    public interface IJHProgramPosition {
        
        [DispId(1)]
        string programName {
            // MarshalAs BStr converts the returned COM BSTR into a managed string, and
            // InternalCall with MethodCodeType.Runtime leaves the body to the runtime's COM call
            // stub.
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        
        [DispId(2)]
        int blockNumber {
            [DispId(2)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispId(3)]
        string blockContent {
            [DispId(3)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
    
    [ComImport()]
    [Guid("3A3EDD9A-2A0C-4C8E-81B6-15D7183FFE37")]
    [DefaultMember("Item")]
    [TypeIdentifier()]
    public interface IJHProgramPositionList : System.Collections.IEnumerable {
        
        /// <summary>
        /// DispId -4 is the standard COM new-enumerator ID. The custom marshaler wraps the returned
        /// IEnumVARIANT as an IEnumerator so foreach works, and new hides the inherited
        /// IEnumerable.GetEnumerator.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Cus" +
            "tomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a" +
            "")]
        new System.Collections.IEnumerator GetEnumerator();
        
        [DispId(1)]
        int Count {
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
    
    [ComImport()]
    [Guid("296F76EA-7902-450F-A4EF-07AC8BC6B20F")]
    [TypeIdentifier()]
    public interface IJHSoftwareVersion {
        
        [DispId(1)]
        DNC_SW_TYPE softwareType {
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispId(2)]
        string bstrSoftwareType {
            [DispId(2)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        
        [DispId(3)]
        string bstrIdentNr {
            [DispId(3)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        
        [DispId(4)]
        string bstrDescription {
            [DispId(4)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
    
    [ComImport()]
    [Guid("767579FC-1C6E-4FA8-B700-32BE11099021")]
    [DefaultMember("Item")]
    [TypeIdentifier()]
    public interface IJHSoftwareVersionList : System.Collections.IEnumerable {
        
        /// <summary>
        /// Uses the same enumerator mapping as the program position list, here over software
        /// version entries.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Cus" +
            "tomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a" +
            "")]
        new System.Collections.IEnumerator GetEnumerator();
        
        [DispId(1)]
        int Count {
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
    
    [ComImport()]
    [Guid("D157773C-4EA6-4E8B-8EA4-A6737EEA10A6")]
    [TypeIdentifier()]
    public interface IJHVersion {
        
        /// <summary>
        /// MarshalAs Interface passes back the COM interface pointer, which the runtime wraps for
        /// use as a JHSoftwareVersionList.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        JHSoftwareVersionList GetVersionNcSoftware();
    }
}
