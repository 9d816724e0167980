/*
 * Overrides the two read methods so that each runs convert.exe from the application's startup
 * folder as a hidden child process. The child is started with a /fd or /pid switch and the file
 * path, and its answer is read from a 256-byte named memory-mapped file, "ftmconvert". Each call
 * creates the mapping first, waits for the child to exit, then reads from the start of the view.
 * CreateNew throws if a mapping with that name already exists, so the two calls cannot overlap.
 */
using FTM.Data.NextDB;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Windows.Forms;

namespace FTM.Data.DB.DDA
{
	public class DdaProviderFactoryWrapper:DdaProviderFactory
    {
		public override FileDescriptor GetFileDescriptor(string filename)
		{
			FileDescriptor fd = null;
			// The mapping is created before the child starts and is kept alive until its contents
			// have been read.
			using (System.IO.MemoryMappedFiles.MemoryMappedFile arena = System.IO.MemoryMappedFiles.MemoryMappedFile.CreateNew("ftmconvert", 256L))
			{
				string argument = string.Format("/fd \"{0}\"", filename);
				ProcessStartInfo processStartInfo1 = new ProcessStartInfo(Path.Combine(Application.StartupPath, "convert.exe"), argument)
				{
					UseShellExecute = false,
					WindowStyle = ProcessWindowStyle.Hidden,
					CreateNoWindow = true
				};
				Process.Start(processStartInfo1).WaitForExit();
				using (MemoryMappedViewStream memoryMappedView = arena.CreateViewStream())
				{
					var binaryReader = new BinaryReader(memoryMappedView);
					// The layout read here is three consecutive Int32 values: version, revision,
					// then the third FileDescriptor argument.
					int version = binaryReader.ReadInt32();
					int revision = binaryReader.ReadInt32();
					int mpid = binaryReader.ReadInt32();
					fd = new FileDescriptor(version, revision, mpid);
				}
			}
			return fd;
		}

		public override Guid GetProjectID(string filename)
		{
			Guid pid = Guid.Empty;
			using (MemoryMappedFile arena = MemoryMappedFile.CreateNew("ftmconvert", 256L))
			{
				string argument = string.Format("/pid \"{0}\"", filename);
				ProcessStartInfo processStartInfo1 = new ProcessStartInfo(Path.Combine(Application.StartupPath, "convert.exe"), argument)
				{
					UseShellExecute = false,
					WindowStyle = ProcessWindowStyle.Hidden,
					CreateNoWindow = true
				};
				Process.Start(processStartInfo1).WaitForExit();
				using (MemoryMappedViewStream memoryMappedView = arena.CreateViewStream())
				{
					// ReadString expects a length-prefixed string. Guid.Parse throws if the text
					// is not a GUID, whereas the base class returns Guid.Empty in that case.
					pid = Guid.Parse(new BinaryReader(memoryMappedView).ReadString());
				}
			}
			return pid;
		}
	}
}
