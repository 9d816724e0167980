using System.Runtime.InteropServices;

namespace ImExGED
{
    //Specifies supported log types
    // These values must match the LogType enumeration in imgedcom.h
    enum LogTypeInterOp
    {
        /// <summary>
        /// Numeric order is severity order: smaller means more severe, apart from None, which Log
        /// uses as its starting value.
        /// </summary>
        None = 0x00, // No types are logged
        Fatal = 0x01,
        Failure = 0x02, // fatal error - user cannot continue with current process - application might continue
        Error = 0x03, // error generated during import, but user could continue. can be result of bad gedcom, missing features
        Warning = 0x04, // warning that user could or should do something
        Header = 0x05, // information user could use, occurs at beginning of process, such as GEDCOM header
        Log = 0x06, // standard information
        Time = 0x07, // time markers while processing
        Assert = 0x08,
        Debug = 0x09,
        Any = 0x0A // log everything
    }

    // status returned from various calls back into application
    // must match .h file enum
    enum StatusInterOp
    {
        /// <summary>
        /// The numbers cross the native boundary as I4 and must stay in step with the native enum.
        /// </summary>
        Success= 0,
        Fatal=1,    // something bad happened
        Failure=2,  // something expected didn't happen. can continue
        Cancel=3,   // user asked you to cancel
        Unsupported=4, // when a feature is unsupported. might be event or GEDCOM combination. might be optional feature at top level in your implementation (ie fractional dates).
        Skip=5,     // skip processing current item
        Done=6      // done with current process
    }


    /// <summary>
    /// PreserveSig on every method keeps the native signatures as written. Return values are plain
    /// I4 statuses, not HRESULTs, so no COM exception is raised for a non-zero value.
    /// </summary>
    [GuidAttribute("DF9A2CC9-C036-4109-B138-063A4F5C5CD0"), InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    interface ILogInterOp 
    {
        [PreserveSig]
        void Write(LogTypeInterOp type, [In, MarshalAs(UnmanagedType.LPStr)] string message);
    }

    [GuidAttribute("B396CDCF-B126-4d8f-B8F4-6146C235CBE6"), InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    interface IImportGedComInterOp
    {
        /// <summary>
        /// SizeParamIndex is zero-based and points at bytesData. The marshaller uses it to size the
        /// managed array, so the index must change whenever the parameters are reordered.
        /// </summary>
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.I4)]
        StatusInterOp OnPersona([In] int idPersona, [In, MarshalAs(UnmanagedType.LPStr)] string pszGedID, [In] int fFlags, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] byte[] data, [In] int bytesData);
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.I4)]
        StatusInterOp OnRelationship([In] int idPersona, [In, MarshalAs(UnmanagedType.LPStr)] string sRelationshipType, [In] int idPersonaRole, [In] int fRelationshipAttributes, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 5)] byte[] data, [In] int bytesData, [In, MarshalAs(UnmanagedType.LPStr)] string pszGedID);
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.I4)]
        StatusInterOp OnData([In] int idPersona, [In, MarshalAs(UnmanagedType.LPStr)] string pszGedID, [In, MarshalAs(UnmanagedType.LPStr)] string pszType, [In] int fFlags, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 5)] byte[] data, [In] int bytesData);

        [PreserveSig]
        [return: MarshalAs(UnmanagedType.I4)]
        StatusInterOp OnObject 
        ( 
            [In, MarshalAs(UnmanagedType.LPStr)] string pszGUID, 
            [In, MarshalAs(UnmanagedType.LPStr)] string pszName,
            [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] byte[] data, 
            [In] int bytesData,
            [In, MarshalAs(UnmanagedType.LPStr)] string pszType, 
            [In, MarshalAs(UnmanagedType.LPStr)] string pszSubType, 
            [In, MarshalAs(UnmanagedType.LPStr)] string pszMetaDataXML 
        ); 
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.I4)]
        StatusInterOp OnObjectReference ( [In, MarshalAs(UnmanagedType.LPStr)] string pszGUID, [In] int idPersona ); 
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.I4)]
        StatusInterOp Status ( [In] int unPercentComplete, [In] int unErrors, [In, MarshalAs(UnmanagedType.LPStr)] string pszMessage ); 
        /// <summary>
        /// The result is a count or ID value, not a StatusInterOp; zero is what the managed side
        /// returns on failure.
        /// </summary>
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.I4)]
        int AllocateIDs([In, MarshalAs(UnmanagedType.LPStr)] string pszType, [In] int unCountAssignID);
    }
    [GuidAttribute("B15363D0-7181-4d94-ACDD-D9B14BA9CA3F"), InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    interface IExportGedComInterOp
    {
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.I4)]
        StatusInterOp OnPersona([In] int idPersona, [In, MarshalAs(UnmanagedType.LPStr)] string pszGedID, [In] int fFlags, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] byte[] data, [In] int bytesData);
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.I4)]
        StatusInterOp OnRelationship([In] int idPersona, [In, MarshalAs(UnmanagedType.LPStr)] string sRelationshipType, [In] int idPersonaRole, [In] int fRelationshipAttributes, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 5)] byte[] data, [In] int bytesData, [In, MarshalAs(UnmanagedType.LPStr)] string pszGedID);
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.I4)]
        StatusInterOp OnData([In] int idPersona, [In, MarshalAs(UnmanagedType.LPStr)] string pszGedID, [In, MarshalAs(UnmanagedType.LPStr)] string pszType, [In] int fFlags, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 5)] byte[] data, [In] int bytesData);

        [PreserveSig]
        [return: MarshalAs(UnmanagedType.I4)]
        StatusInterOp OnObject
        (
            [In, MarshalAs(UnmanagedType.LPStr)] string pszGUID,
            [In, MarshalAs(UnmanagedType.LPStr)] string pszName,
            [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] byte[] data,
            [In] int bytesData,
            [In, MarshalAs(UnmanagedType.LPStr)] string pszType,
            [In, MarshalAs(UnmanagedType.LPStr)] string pszSubType,
            [In, MarshalAs(UnmanagedType.LPStr)] string pszMetaDataXML
        );
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.I4)]
        StatusInterOp OnObjectReference([In, MarshalAs(UnmanagedType.LPStr)] string pszGUID, [In] int idPersona); 
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.I4)]
        StatusInterOp OnCompletion();
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.I4)]
        StatusInterOp Close();
    }

    [
    GuidAttribute("B3CAAFF0-4C59-4de7-9962-609FDF32A216"),
    InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)
    ]
    interface IOutputStreamInterOp
    {
        /// <summary>
        /// Return the number of bytes written. The managed implementation returns zero after a
        /// stream error.
        /// </summary>
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.I4)]
        int WriteBytes([In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] byte[] data, [In] int bytes);
    }
}
