using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using FTM.Services;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using InstallerLib;
using System.Threading;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ComponentModel;
using System.Runtime.Serialization.Json;

namespace FTM.Shared
{
    public class InstrumentationListener : XmlWriterTraceListener
    {
        private const long MaxSize = 1024*1024;

        private string _filename;

        private string _lastMessage = null;
        private long _lastMessageTicks = 0;

        public InstrumentationListener (string filename)
            : base (Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData),
                                              Application.CompanyName,
                                              Application.ProductName,
                                              filename))
        {
            _filename = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData),
                             Application.CompanyName,
                             Application.ProductName,
                             filename);
            
        }

        public override void TraceEvent (TraceEventCache eventCache, String source, TraceEventType eventType, int id, string message)
        {
#if DEBUG
            bool log = true;
#else
            bool log = false;
#endif
            Console.WriteLine ("{0} || {1} || {2} || {3}", source, eventType, id, message);

            bool isStopping = message == "App.StopInstrumentation";

            // check for multiple events with the same message threw out in a 1 second period - this is used to filter out multiple
            // events when a user action causes the same action to happen
            long tick = DateTime.Now.Ticks;
            if (!isStopping && !String.IsNullOrEmpty (message) && !String.IsNullOrEmpty (_lastMessage) &&
                _lastMessageTicks > 0 && message.Equals(_lastMessage))
            {
                TimeSpan span = new TimeSpan (tick - _lastMessageTicks);
                if (span.TotalSeconds <= 1.0d)
                {
                    return;
                }
            }

            _lastMessageTicks = tick;
            _lastMessage = message;

            FTMProject project = MyProject.Current;
            if (project != null)
            {
                DataContractJsonSerializer ser = new DataContractJsonSerializer (typeof (FTMProject));

                StringBuilder builder = new StringBuilder ();
                builder.Append (message);
                builder.Append ("|");

                using (MemoryStream stream = new MemoryStream ())
                {
                    ser.WriteObject (stream, project);
                    stream.Seek (0, SeekOrigin.Begin);

                    StreamReader reader = new StreamReader (stream);
                    builder.Append (reader.ReadToEnd ());
                }

                message = builder.ToString ();
            }

            RegistryManager manager = RegistryManager.Default;
            var ftmRegistry = manager.GetFTMInstallEntry (false);
            int isInstrumenting = 0;

            if (log || isStopping)
            {
                base.TraceEvent (eventCache, source, eventType, id, message);
            }

            // the tree open and close traces us to check to see if we should
            // send log now
            bool doFileCheck = isInstrumenting != 0 && 
                               (message.IndexOf ("App.TreeOpened") == 0 ||
                                message.IndexOf ("App.TreeClosed") == 0);

            if (isStopping || doFileCheck)
            {
                try
                {
                    CheckSendLog (!isStopping);
                }
                catch
                {
                    // eat sending errors
                }
            }
        }

        private void CheckSendLog (bool doFileCheck)
        {
            string guidString = ((GuidAttribute) System.Reflection.Assembly.GetExecutingAssembly () .GetCustomAttributes (typeof (GuidAttribute), false) .GetValue (0)) .Value.ToString ();
            string mutexId = string.Format ("Global\\SendInstruLog-{{{0}}}", guidString);

            bool createdNew;

            var allowEveryoneRule = new MutexAccessRule (new SecurityIdentifier (WellKnownSidType.WorldSid, null),
                                                          MutexRights.FullControl, AccessControlType.Allow);
            var securitySettings = new MutexSecurity ();
            securitySettings.AddAccessRule (allowEveryoneRule);

            using (var mutex = new Mutex (false, mutexId, out createdNew, securitySettings))
            {
                var hasHandle = false;
                try
                {
                    try
                    {
                        hasHandle = mutex.WaitOne (1000, false);
                        if (hasHandle == false)
                            throw new TimeoutException ("Timeout waiting for exclusive access");
                    }
                    catch (AbandonedMutexException)
                    {
                        hasHandle = true;
                    }

                    if (!doFileCheck || IsFileSizeReached (_filename))
                    {
                        Utils.InstrumentationTracer.Flush ();
                        Utils.InstrumentationTracer.Close ();

                        SendLogToFtmService ();
                    }
                }
                finally
                {
                    if (hasHandle)
                        mutex.ReleaseMutex ();
                }
            }
        }

        private bool IsFileSizeReached (string filename) { 
            if (File.Exists (filename))
            {
                FileInfo info = new FileInfo (filename);

                if (info.Length > MaxSize)
                {
                    // send right away once the size limit is hit
                    return true;
                }
                else
                {
                    // wait a week before sending if we didn't reach the limit 
                    if (info.CreationTime.AddDays (7).Ticks < DateTime.Now.Ticks)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private void SendLogToFtmService ()
        {
            BackgroundWorker uploadWorker = new BackgroundWorker
            {
                WorkerSupportsCancellation = false
            };

            uploadWorker.DoWork += uploadWorker_DoWork;
            
            Writer.Close ();
            Writer = new NullTextWriter();

            uploadWorker.RunWorkerAsync(MyProject.Current);
        }


        void uploadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                string compressedPath = Path.Combine(Path.GetDirectoryName(_filename), Path.GetFileNameWithoutExtension(_filename) + ".ftmi");

                // delete it if it already exists
                try
                {
                    if (File.Exists(compressedPath))
                        File.Delete(compressedPath);
                }
                catch
                {
                }

                string[] files = Directory.GetFiles(Path.GetDirectoryName(_filename), string.Format("*{0}", Path.GetFileName(_filename)));

                // compress it into the new file
                using (ZipOutputStream strm = new ZipOutputStream(File.Create(compressedPath)))
                {
                    strm.SetLevel(3);

                    foreach (string file in files)
                    {
                        FileInfo info = new FileInfo(file);

                        ZipEntry entry = new ZipEntry(ZipEntry.CleanName(Path.GetFileName(info.FullName)))
                        {
                            DateTime = info.LastWriteTime,
                        };

                        strm.PutNextEntry(entry);

                        byte[] buf = new byte[4096];
                        using (FileStream src = File.OpenRead(info.FullName))
                        {
                            StreamUtils.Copy(src, strm, buf);
                        }

                        strm.CloseEntry();
                    }
                }

                // upload the file
                FileTransferUpload upload = new FileTransferUpload
                {
                    LocalFilePath = compressedPath,
                    MimeType = "application/zip",
                };

                upload.GetAuthorization(Destination.INSTRUMENTATION, FileUploader.TransferService);

                // set creation time to now so we don't do it daily
                try
                {
                    File.SetCreationTime(_filename, DateTime.Now);
                }
                catch (Exception ex)
                {
                    TraceSources.Default.TraceEvent(TraceEventType.Warning, Marshal.GetHRForException(ex), "Unable to set creation time on {0}: {1}", _filename, ex.Message);
                }

                // try to delete the files we uploaded and the compressed archive
                try
                {
                    foreach (string file in files)
                    {
                        File.Delete(file);
                    }

                    File.Delete(compressedPath);
                }
                catch (Exception ex)
                {
                    TraceSources.Default.TraceEvent(TraceEventType.Warning, Marshal.GetHRForException(ex), "Unable to delete one or more instrumenation files: {0}", ex.Message);
                }
            }
            finally 
            { 
                Writer = new StreamWriter(new FileStream(_filename, FileMode.Create)); 
            }
        }
    }
}
