/*
 * Wraps a native GEDCOM import/export DLL behind managed classes. Constructing GedCom initializes
 * the library, optionally with an options string. ImportGedCom and ImportFile hand the native call
 * an adapter that turns its COM-style callbacks into IImportGedCom calls, and ExportGedCom returns
 * an adapter through which callers push records that the native exporter writes into a Stream.
 * Exceptions thrown inside callbacks cannot cross the native boundary, so the adapters store them
 * and report a failure status, and the wrapper rethrows them once control is back in managed code.
 * A shared Log supplies the message text used in GedComException errors.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Configuration;
using System.IO;
using ImportHelperLib;

namespace ImExGED
{
    /// <summary>
    /// Raised for null arguments, failed initialization and Fatal statuses from the native library;
    /// the text usually ends with the Log message.
    /// </summary>
    public class GedComException : Exception
    {
        public GedComException (string message) : base (message) 
        {
        }
    }
    public class GedCom
    {
        // ************************
        // *** Library methods ***
        // ************************
        [DllImport("ImExGED.dll", CallingConvention=CallingConvention.StdCall)]
        static extern StatusInterOp AA_GlobalInit([In][MarshalAs(UnmanagedType.LPStr)]  string path, LogTypeInterOp type, [In][MarshalAs(UnmanagedType.Interface)]  ILogInterOp log, [Out][MarshalAs(UnmanagedType.LPStr)]  StringBuilder outputPath, int pathChars, [In][MarshalAs(UnmanagedType.I1)] bool needCompare);
        /// <summary>
        /// Same as AA_GlobalInit plus a trailing options string; the constructor uses this form
        /// only when a non-empty config string is given.
        /// </summary>
        [DllImport("ImExGED.dll", CallingConvention=CallingConvention.StdCall)]
        static extern StatusInterOp AA_GlobalInitOptStr([In][MarshalAs(UnmanagedType.LPStr)]  string path, LogTypeInterOp type, [In][MarshalAs(UnmanagedType.Interface)]  ILogInterOp log, [Out][MarshalAs(UnmanagedType.LPStr)]  StringBuilder outputPath, int pathChars, [In][MarshalAs(UnmanagedType.I1)] bool needCompare, [MarshalAs(UnmanagedType.LPStr)]string pszOptionsString);
        [DllImport("ImExGED.dll",CallingConvention=CallingConvention.StdCall)]
        static extern void AA_GlobalCleanup();
        [DllImport("ImExGED.dll",CallingConvention=CallingConvention.StdCall)]
        static extern StatusInterOp AA_ImportGedCom([MarshalAs(UnmanagedType.LPArray,SizeParamIndex=1)] byte[] data, int dataBytes, [In][MarshalAs(UnmanagedType.Interface)] IImportGedComInterOp import);
        [DllImport("ImExGED.dll",CallingConvention=CallingConvention.StdCall)]
        static extern StatusInterOp AA_Import([MarshalAs(UnmanagedType.LPStr)]string pszFormat, [MarshalAs(UnmanagedType.LPArray,SizeParamIndex=1)]  byte[] data, int dataBytes, [MarshalAs(UnmanagedType.LPStr)] string pszTreeName, [MarshalAs(UnmanagedType.LPStr)] string pszGID, [In][MarshalAs(UnmanagedType.Interface)]  IImportGedComInterOp import);
        /// <summary>
        /// Imports straight from a file path instead of an in-memory buffer, calling back into the
        /// same adapter type.
        /// </summary>
        [DllImport("ImExGED.dll",CallingConvention=CallingConvention.StdCall)]
        static extern StatusInterOp AA_ImportFile([MarshalAs(UnmanagedType.LPStr)]string pszFile, [In][MarshalAs(UnmanagedType.Interface)] IImportGedComInterOp import);
        /// <summary>
        /// The native side creates the exporter and returns it through the out parameter; the
        /// managed object passed in receives the written bytes.
        /// </summary>
        [DllImport("ImExGED.dll",CallingConvention=CallingConvention.StdCall)]
        static extern StatusInterOp AA_ExportGedCom([In][MarshalAs(UnmanagedType.Interface)] IOutputStreamInterOp output, [MarshalAs(UnmanagedType.Interface)] out IExportGedComInterOp export);


        // ************
        // *** Log ***
        // ************
        class Log : ILogInterOp
        {
            /// <summary>
            /// Lower enum values are more severe (Fatal is 1, Failure is 2), so the comparison in
            /// Write treats a smaller value as worse.
            /// </summary>
            LogTypeInterOp m_worstType;
            string m_message;

            public Log ()
            {
                Reset();
            }

            public void Write(LogTypeInterOp type, string message) 
            {
                // Only a Failure or Fatal entry whose value is below the stored type replaces the
                // stored message; every other type is ignored.
                if (type < m_worstType)
                {
                    switch (type)
                    {
                        case LogTypeInterOp.Failure:
                        case LogTypeInterOp.Fatal:
                            m_worstType = type;
                            m_message = message;
                            break;
                    }
                }
            }

            /// <summary>
            /// Called before each import and export so that a message from an earlier run is not
            /// reported for the current one.
            /// </summary>
            public void Reset()
            {
                m_worstType = LogTypeInterOp.None;
                m_message = null;
            }

            /// <summary>
            /// Falls back to "Unknown cause" when nothing was recorded, so the formatted exception
            /// text never contains a null.
            /// </summary>
            public string Message
            {
                get
                {
                    if (m_message == null)
                        return "Unknown cause";
                    return m_message;
                }
            }
        }
        /// <summary>
        /// One instance per GedCom, shared with every export adapter it creates and read when
        /// building exception messages.
        /// </summary>
        Log m_log= new Log();


        // *******************************
        // *** ImportGedComInterOp class ***
        // *******************************
        class ImportGedComInterOp : IImportGedComInterOp
        {
            IImportGedCom m_import;
            /// <summary>
            /// Holds the last exception caught in any callback; the caller checks it after the
            /// native call returns and rethrows it in preference to any status.
            /// </summary>
            Exception m_exception;

            public ImportGedComInterOp (IImportGedCom import)
            {
                m_import= import;
                m_exception= null;
            }
            public StatusInterOp OnPersona(int idPersona, string gedID, int fAttributes, byte[] data, int bytes)
            {
                try
                {
                    string assertionXML = "";
                    // The array length comes from bytesData through SizeParamIndex in the interop
                    // declaration, so the whole array is decoded; a zero length leaves the empty
                    // string.
                    if (bytes > 0)
                        assertionXML = new string(System.Text.Encoding.UTF8.GetChars(data));
                    // The native GED ID is handed to the caller as the cookie argument; true maps
                    // to Success and false to Cancel.
                    return (m_import.OnPersona(idPersona, fAttributes, assertionXML, gedID) ? StatusInterOp.Success : StatusInterOp.Cancel);
                }
                catch (Exception e)
                {
                    m_exception= e;
                    return StatusInterOp.Failure; 
                }
            }
            public StatusInterOp OnRelationship(int idPersona, string sRelationshipType, int idPersonaRole, int fRelationshipAttributes, byte[] data, int bytes, string pszGedID)
            {
                try
                {
                    string relationshipXML = "";
                    if (bytes > 0)
                        relationshipXML = new string(System.Text.Encoding.UTF8.GetChars(data));
                    // The caller receives the GED ID as its cookie, the last argument, even though
                    // the native side sends it last under a different name.
                    return (m_import.OnRelationship(idPersona, sRelationshipType, idPersonaRole, fRelationshipAttributes, relationshipXML, pszGedID) ? StatusInterOp.Success : StatusInterOp.Cancel); 
                }
                catch (Exception e)
                {
                    m_exception= e;
                    return StatusInterOp.Failure; 
                }
            }
            public StatusInterOp OnData(int idData, string gedID, string sType, int flags, byte[] data, int bytes)
            {
                try
                {
                    string dataXML = "";
                    if (bytes > 0)
                        dataXML = new string(System.Text.Encoding.UTF8.GetChars(data));
                    // The native flags value is not forwarded; only the ID, type, decoded XML and
                    // GED ID reach the caller.
                    return (m_import.OnData(idData, sType, dataXML, gedID) ? StatusInterOp.Success : StatusInterOp.Cancel); 
                }
                catch (Exception e)
                {
                    m_exception= e;
                    return StatusInterOp.Failure; 
                }
            }

            public StatusInterOp OnObject(string pszGUID, string pszName, byte[] data, int bytesData, string pszType, string pszSubType, string pszMetaDataXML)
            {
                try
                {
                    // The byte count is not forwarded because the marshaled array already has that
                    // length.
                    return (m_import.OnObject(pszGUID, pszName, data, pszType, pszSubType, pszMetaDataXML) ? StatusInterOp.Success : StatusInterOp.Cancel); 
                }
                catch (Exception e)
                {
                    m_exception= e;
                    return StatusInterOp.Failure; 
                }
            }
            public StatusInterOp OnObjectReference(string pszGUID, int idPersona)
            {
                try
                {
                    return (m_import.OnObjectReference(pszGUID, idPersona) ? StatusInterOp.Success : StatusInterOp.Cancel); 
                }
                catch (Exception e)
                {
                    m_exception= e;
                    return StatusInterOp.Failure; 
                }
            }
            public StatusInterOp Status (int unPercentComplete, int unErrors, string message)
            {
                try
                {
                    // Only the percentage reaches the caller; the error count and message text are
                    // dropped. A false result asks the native side to cancel.
                    return (m_import.OnProgress(unPercentComplete)) ? StatusInterOp.Success : StatusInterOp.Cancel;
                }
                catch (Exception e)
                {
                    m_exception= e;
                    return StatusInterOp.Failure; 
                }
            }
            public int AllocateIDs(string sType, int unCountAssignID)
            {
                try
                {
                    return m_import.GenerateIDs(sType, unCountAssignID);
                }
                catch (Exception e)
                {
                    m_exception= e;
                    // Returns 0 to the native side on exception; the stored exception is rethrown
                    // after the native call ends.
                    return 0; 
                }
            }
            public Exception Exception
            {
                get
                {
                    return m_exception;
                }
            }
        }


        // *******************************
        // *** ExportGedComInterOp class ***
        // *******************************
        class ExportGedComInterOp : IExportGedCom, IOutputStreamInterOp
        {
            Stream m_stream;
            Log m_log;
            /// <summary>
            /// Stays null until ExportGedCom assigns it through Export, because the native exporter
            /// is created only after this object exists to act as its output stream.
            /// </summary>
            IExportGedComInterOp m_export;
            Exception m_exception;

            public ExportGedComInterOp (Stream stream, Log log)
            {
                m_stream= stream;
                m_log= log;
                m_export= null;
                m_exception= null;
            }
            public bool Initialize()
            {
                return true;
            }

            public IExportGedComInterOp Export
            {
                set 
                {
                    m_export= value;
                }
            }
            
            /// <summary>
            /// The native exporter writes GEDCOM output through this method. It reports all bytes
            /// as written, or 0 after storing the stream exception, which CheckResult throws on the
            /// next record call.
            /// </summary>
            public int WriteBytes(byte[] data, int bytes)
            {
                try
                {
                    m_stream.Write(data, 0, bytes);
                }
                catch (Exception e)
                {
                    m_exception= e;
                    return 0;
                }
                return bytes;
            }
            public bool OnPersona(int nPID, int fAttributes, string sAssertionXML, string sPIDCookie)
            {
                // A null string becomes an empty array, so the native side receives length 0
                // instead of a null pointer.
                byte[] dataXML = (sAssertionXML == null) ? new byte[0] : System.Text.Encoding.UTF8.GetBytes(sAssertionXML);
                return CheckResult (m_export.OnPersona(nPID, sPIDCookie, fAttributes, dataXML, dataXML.Length));
            }
            public bool OnRelationship(int nPID, string sRelationshipType, int nRID, int fRelationshipAttributes, string sRelationshipXML, string sCookie)
            {
                byte[] dataXML = (sRelationshipXML == null) ? new byte[0] : System.Text.Encoding.UTF8.GetBytes(sRelationshipXML);
                return CheckResult (m_export.OnRelationship(nPID, sRelationshipType, nRID, fRelationshipAttributes, dataXML, dataXML.Length, sCookie)); 
            }
            public bool OnData(int nID, string sType, string sDataXML, string sCookie)
            {
                byte[] dataXML = (sDataXML == null) ? new byte[0] : System.Text.Encoding.UTF8.GetBytes(sDataXML);
                // The caller's cookie is sent as the GED ID and the native flags are always 0.
                return CheckResult (m_export.OnData(nID, sCookie, sType, 0, dataXML, dataXML.Length)); 
            }

            /// <summary>
            /// Accepts the object and reports success without passing anything to the native
            /// exporter.
            /// </summary>
            public bool OnObject(string pszGUID, string pszName, byte[] data, string pszType, string pszSubType, string pszMetaDataXML)
            {
                return true;
            }
            public bool OnObjectReference(string pszGUID, int idPersona)
            {
                return true; 
            }
            public bool OnCompletion() 
            {
                return CheckResult (m_export.OnCompletion()); 
            }
            bool Close()
            {
                return  CheckResult (m_export.Close());
            }
            /// <summary>
            /// Close's result is discarded, but CheckResult can still throw a stored stream
            /// exception or a Fatal error from here.
            /// </summary>
            public void Terminate() 
            {
                Close();
            }

            /// <summary>
            /// Checks in a fixed order: a stored stream exception is thrown first, then Fatal
            /// becomes a GedComException, and any other status gives true only for Success; for
            /// example Cancel or Skip returns false.
            /// </summary>
            bool CheckResult (StatusInterOp status)
            {
                if (m_exception != null)
                    throw m_exception;

                if (status == StatusInterOp.Fatal)
                    throw new GedComException(String.Format(Resources.FatalErrorIntGedcomImportExportLibraryWhileExporting, m_log.Message));

                return (status == StatusInterOp.Success);
            }

        }


        // *****************************************************************
        // *** End of helper classes. Start of GedCom exposed interface. ***
        // *****************************************************************
        public GedCom () :
            this((string)null)
        {
        }

        public GedCom (string config)
        {
            // Import/Export options - the web.config must contain the optional ExportGedcomsRD setting
            // for the library to look at when exporting. This importexport library used to be part
            // of the web application so this setting will not be preseent in all programs that use
            // this library.
            string gedcomConfigPath = System.Configuration.ConfigurationManager.AppSettings["ExportGedcomsRD"];
            // An empty setting is treated the same as a missing one, so the library receives null
            // in both cases.
            if (gedcomConfigPath != null && gedcomConfigPath.Length < 1)
                gedcomConfigPath = null;

            // The buffer's capacity, 256, is passed along so the native side has a character limit
            // for the output path it fills.
            StringBuilder outputPath = new StringBuilder(256);
            StatusInterOp status = StatusInterOp.Failure;

            // The library is initialized with Failure as the log type and no log interface in both
            // branches.
            if (String.IsNullOrEmpty(config))
                status = AA_GlobalInit (gedcomConfigPath, LogTypeInterOp.Failure, null, outputPath, outputPath.Capacity, false);
            else
                status = AA_GlobalInitOptStr (gedcomConfigPath, LogTypeInterOp.Failure, null, outputPath, outputPath.Capacity, false, config);


            // Any status other than Success, including Cancel, aborts construction.
            if (status != StatusInterOp.Success)
            {
                throw new GedComException (String.Format(Resources.UnableToInitializeGedcomImportExportLibrary, m_log.Message));
            }
        }

        ~GedCom ()
        {
            Cleanup ();
        }

        public void Cleanup ()
        {
        }

        /// <summary>
        /// Callers must pass non-null data and import. The order matters: the log is reset, the
        /// native import runs, an exception stored by a callback is rethrown before any status is
        /// looked at, and import.OnCompletion runs only after a Success.
        /// </summary>
        public bool ImportGedCom (string format, byte[] data, int cbdata, string treeName, string gid, IImportGedCom import)
        {
            if (import == null)
            {
                throw new GedComException ("IImportGedCom import is null in ImportGedCom");
            }
            else if (data == null)
            {
                throw new GedComException("data is null in ImportGedCom");
            }
            ImportGedComInterOp importInterOp = new ImportGedComInterOp(import);
            if (importInterOp == null)
            {
                throw new GedComException ("importInterOp is null in ImportGedCom");
            }
            m_log.Reset();
            String status = "";
            StatusInterOp stat = StatusInterOp.Success;
            try
            {
                // Exceptions raised by the call itself, for example while marshaling or loading
                // the DLL, are caught below; their text goes into the Fatal message.
                stat = AA_Import (format, data, cbdata, treeName, gid, importInterOp);
            }
            catch (Exception e)
            {
                status = e.ToString();
                stat = StatusInterOp.Fatal;
            }

            if (importInterOp.Exception != null)
                throw importInterOp.Exception;
            else if (stat == StatusInterOp.Fatal)
                throw new GedComException(String.Format(Resources.ErrorDuringImportInternalErrorWhileImportingGedcom, status, m_log.Message));

            // Because of the short circuit, OnCompletion is not called when the status is not
            // Success, and the method then returns false without throwing.
            return ((stat == StatusInterOp.Success) && import.OnCompletion());
        }

        /// <summary>
        /// Follows the same sequence as ImportGedCom, and also writes Error entries to the Windows
        /// event log before throwing.
        /// </summary>
        public bool ImportFile (string file, IImportGedCom import)
        {
            if (import == null)
            {
                EventLog.WriteEntry ("ImExGED"
                , "IImportGedCom import is null in ImportGedCom"
                , EventLogEntryType.Error);
                throw new GedComException ("IImportGedCom import is null in ImportGedCom");
            }
            ImportGedComInterOp importInterOp = new ImportGedComInterOp(import);
            if (importInterOp == null)
            {
                EventLog.WriteEntry ("ImExGED"
                , "importInterOp is null in ImportGedCom"
                , EventLogEntryType.Error);
                throw new GedComException ("importInterOp is null in ImportGedCom");
            }
            m_log.Reset();
            StatusInterOp status = StatusInterOp.Success;
            try
            {
                status = AA_ImportFile (file, importInterOp);
            }
            catch (Exception e)
            {
                // This entry uses the source name "ImExFile", unlike the other entries in this
                // method.
                EventLog.WriteEntry ("ImExFile"
                , e.ToString()
                , EventLogEntryType.Error);
                status = StatusInterOp.Fatal;
            }
            if (importInterOp.Exception != null)
                throw importInterOp.Exception;
            else if (status == StatusInterOp.Fatal)
            {
                EventLog.WriteEntry ("ImExGED"
                , "Internal error while importing file" + m_log.Message
                , EventLogEntryType.Error);
                throw new GedComException(String.Format(Resources.InternalErrorWhileImportingFile, m_log.Message));
            }

            // OnCompletion is called only after a Success status, and the method returns false
            // without throwing for statuses such as Cancel or Failure.
            return ((status == StatusInterOp.Success) && import.OnCompletion());
        }

        /// <summary>
        /// The returned object is the adapter itself: callers push records, then call OnCompletion
        /// and Terminate, while the native exporter writes to the given stream. Fatal throws; any
        /// other non-Success status returns null.
        /// </summary>
        public IExportGedCom ExportGedCom (Stream gedcom)
        {
            m_log.Reset();
            IExportGedComInterOp exportInterOp;
            ExportGedComInterOp iinterOp = new ExportGedComInterOp(gedcom, m_log);
            StatusInterOp stat = AA_ExportGedCom (iinterOp, out exportInterOp);
            if (stat == StatusInterOp.Fatal)
                throw new GedComException(String.Format(Resources.InternalErrorWhileExportingGedcom, m_log.Message));

            // This must be set before the adapter is handed out, because every record method calls
            // through m_export.
            iinterOp.Export = exportInterOp;
            return (stat != StatusInterOp.Success) ? null : iinterOp;
        }
    }
}
