using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Linq;
using AutoBackupProcess.Properties;

namespace AutoBackupProcess
{
    [ToolboxItem(false)]
    public partial class MainForm : Form
    {
		private string _destFileName;
		private string _fileName = null;
		/// <summary>
		/// Extensions treated as already compressed; ZipFiles stores these at level 0 instead of 3.
		/// The lowercased extension is matched.
		/// </summary>
		private static readonly HashSet<string> _compressedExtensions = new HashSet<string> { ".jpg", ".gif", ".ftm" };
		private bool _cancelBackup = false;
		private bool _backupSucceeded = false;
		private ulong _estimatedSize = 0;
		private bool _hasBeenRan = false;
		private bool _silentMode = false;

		public delegate void UpdateProgressDelegate(int progress);

		private ulong _zipFilePosition = 0;
		private int _progressLastPercent = 0;

		private MainForm()
		{
			// design mode needs parameterless contructor
		}

		public MainForm(string fileName, string destFileName, bool silentMode = false)
        {
            _fileName = fileName;
			_destFileName = destFileName;
			_silentMode = silentMode;
            InitializeComponent();

            this.BringToFront();
        }
        private async void MainForm_Shown(object sender, EventArgs e)
        {
            // Guard so the backup runs at most once for this form, even if Run was already called
            // directly.
            if (!_hasBeenRan)
            {
                await Run();
				// The exit code is 1 only when the zip was fully written, and 0 otherwise,
				// including when the source is missing, read-only, or Run caught an exception.
				Environment.ExitCode = _backupSucceeded ? 1 : 0;
				Application.Exit();
            }
		}

        public async Task Run()
        {
			_hasBeenRan = true;
            Cursor = Cursors.WaitCursor;
            
            try
            {
                FileInfo fi = new FileInfo(_fileName);

                // A missing or read-only source is skipped without a message; no archive is
                // written and the exit code stays 0.
                if (fi.Exists && !fi.IsReadOnly)
                {
					if (string.IsNullOrEmpty(_destFileName))
					{
						// Example: "C:\p\proj.ftm" gives "C:\p\proj_AutoBackup.ftmb".
						// FindNextAvailableFileName may then delete that file or move on to
						// "proj_AutoBackup(1).ftmb".
						_destFileName = Path.Combine(Path.GetDirectoryName(_fileName), Path.GetFileNameWithoutExtension(_fileName) + "_AutoBackup.ftmb");

						_destFileName = FindNextAvailableFileName(Path.GetDirectoryName(_destFileName),
															Path.GetFileNameWithoutExtension(_destFileName),
															".ftmb", "-");
					}

					// A destination given by the caller is replaced, not added to.
					if (File.Exists(_destFileName))
					{
						File.Delete(_destFileName);
					}

					_estimatedSize = (ulong)fi.Length;
					_backupSucceeded = false;
					_cancelBackup = false;

					// Zipping runs on a worker thread so the window keeps handling the cancel
					// click; progress comes back through UpdateProgress.
					await Task.Run(() =>
					{
						ZipFiles();
					});
				}
			}
			catch (Exception)
			{

			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}
		private void UpdateProgress(int progress)
		{
			// AddFile calls this from the worker thread; BeginInvoke queues the update on the UI
			// thread without waiting for it.
			if (InvokeRequired)
			{				
				BeginInvoke(new UpdateProgressDelegate(InnerUpdateProgress), new object[] { progress });
				return;
			}

			InnerUpdateProgress(progress);
		}
		private void InnerUpdateProgress(int progress)
		{
			progressBar1.Value = progress;
			lblProgress.Text = string.Format("{0}%", progress);
		}
		private void ZipFiles()
		{
			try
			{
				using (FileStream file = File.Create(_destFileName))
				{
					using (ICSharpCode.SharpZipLib.Zip.ZipOutputStream zipFile = new ZipOutputStream(file))
					{
						string startDir = Path.GetDirectoryName(_fileName);
						string ext = Path.GetExtension(_fileName).ToLowerInvariant();
						int compressionLevel = _compressedExtensions.Contains(ext) ? 0 : 3;

						AddFile(zipFile, _fileName, startDir, compressionLevel);

						// Set before the using blocks dispose the streams, so a failure while the
						// archive is finished on dispose still reaches the catch and resets this
						// to false.
						_backupSucceeded = true;
					}
				}
			}
			catch (Exception ex)
			{
				_backupSucceeded = false;
				// No message box in silent mode or after the user cancelled.
				if (!_silentMode && !_cancelBackup)
				{
					if (ex is IOException)
					{
						MessageBox.Show(ex.Message, Resources.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					else if (ex is UnauthorizedAccessException)
					{
						MessageBox.Show(string.Format(Resources.ErrorCannotWriteToDirectoryFormat, Path.GetDirectoryName(_destFileName)), Resources.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					else
					{
						MessageBox.Show(Resources.ErrorAutoBackupFailed, Resources.ErrorCaptionTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
			}
			finally
			{
				// A cancelled run removes the partial archive; a failed delete is ignored.
				if (_cancelBackup)
				{
					_backupSucceeded = false;
					try
					{
						File.Delete(_destFileName);
					}
					catch { }
				}
			}
		}
		private void AddFile(ZipOutputStream zipFile, string fileName, string startDir, int compressionLevel)
		{
			zipFile.SetLevel(compressionLevel);

			// The entry name is relative to startDir, and the +1 skips the separator: "C:\p\a.ftm"
			// with "C:\p" becomes "a.ftm".
			ZipEntry zipEntry = new ZipEntry(fileName.Substring(startDir.Length + 1));

			FileInfo fi = new FileInfo(fileName);

			zipEntry.DateTime = fi.LastWriteTime;
			// Time and size go into the entry header, so they must be set before PutNextEntry.
			zipEntry.Size = fi.Length;

			zipFile.PutNextEntry(zipEntry);

			// FileShare.Read lets other processes keep reading the source while it is copied.
			using (var fs = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				var buffer = new byte[40960];
				int nreadbytes = 0;
				long bytesRemain = fi.Length;

				try
				{
					do
					{
						// The last pass reads 0 bytes, writes nothing and ends the loop.
						nreadbytes = fs.Read(buffer, 0, buffer.Length);
						zipFile.Write(buffer, 0, nreadbytes);
						_zipFilePosition += (ulong)nreadbytes;

						// Multiplying before dividing keeps integer precision: 40960 of 409600
						// bytes gives 100 * 40960 / 409600 = 10. An empty source gives 0.
						int progressPercent = _estimatedSize > 0 ? Convert.ToInt32(100 * _zipFilePosition / _estimatedSize) : 0;
						// The bar only moves forward and never shows 100 from here.
						if (progressPercent > _progressLastPercent && progressPercent < 100)
						{
							UpdateProgress(progressPercent);
							_progressLastPercent = progressPercent;
						}
						bytesRemain -= nreadbytes;

						// Cancel is checked after each block, so at most one more block of 40960
						// bytes is written after the click.
						if (_cancelBackup)
						{
							break;
						}
					} while (nreadbytes > 0);
				}
				catch (Exception ex)
				{
					zipFile.CloseEntry();
					zipFile.Close();
					throw;
				}
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			_cancelBackup = true;
		}

		/// <summary>
		/// Returns an available full file name in the given directory, based on the passed name or
		/// 'Project name' if the cleaned name is empty.
		/// An existing file with that name is deleted if possible; otherwise a number in parentheses is appended
		/// until no file with that name exists. The name is cleaned of invalid characters and trimmed to 100 characters max.
		/// </summary>
		/// <param name="path">Directory of the file</param>
		/// <param name="name">File name or null</param>
		/// <param name="ext">Extension that will be added to name at the end</param>
		/// <param name="separator">Separator used earlier to append a number to the name</param>
		/// <param name="additionalCheckWithoutExt">Additional check which is LAST, passed delegate will get the full name without extension and returns true if it can be used</param>
		public string FindNextAvailableFileName(string path, string name, string ext, string separator, Predicate<string> additionalCheckWithoutExt = null)
		{
			if (string.IsNullOrEmpty(path))
			{
				throw new ArgumentNullException("path", "Path cannot be null or empty");
			}

			string invalidChars = "";
			// Invalid characters are dropped, not replaced, and the name is cut to 100 characters.
			name = CleanFileName2(name, 100, out invalidChars);

			if (string.IsNullOrEmpty(name))
			{
				name = "Project name";
			}

			if (ext == null)
				ext = "";

			//Check how long can be name in passed directory
			var maxLength = 250 - path.Length - ext.Length;

			//This will be cleaned to not have a separator at the end 
			path = PathRemoveSeparator(path);

			if (name.Length > maxLength)
			{
				name = name.Substring(0, maxLength);
			}

			string DestinationFile = string.Format("{0}" + Path.DirectorySeparatorChar + "{1}{2}", path, name, ext);

			//We will try to delete file with same name if there is, so we can use the same name
			if (File.Exists(DestinationFile))
			{
				try
				{
					File.Delete(DestinationFile);
				}
				catch (Exception)
				{
					//If file is locked, we will add new number to it, so user can save.
				}
			}

			// Reached only when the file could not be deleted, so numbering starts.
			if (File.Exists(DestinationFile))
			{
				int appendedNumberCount = 0;
				string newName = name;

				// A trailing number is carried on: "proj-2" with "-" yields "proj" and 2, so the
				// first candidate is "proj(3)". The number is written in parentheses, not with the
				// separator.
				GetAppendedNumberToFileName(name, separator, out newName, out appendedNumberCount);

				bool exist = false;

				do
				{
					appendedNumberCount++;

					DestinationFile = string.Format("{0}" + Path.DirectorySeparatorChar + "{1}({2}){3}", path, newName, appendedNumberCount, ext);
					exist = File.Exists(DestinationFile);

					// The caller's check runs last and only for names not taken on disk; returning
					// false skips that number too.
					if (additionalCheckWithoutExt != null && !exist)
					{
						exist = !additionalCheckWithoutExt(string.Format("{0}" + Path.DirectorySeparatorChar + "{1}({2})", path, newName, appendedNumberCount));
					}

				} while (exist);
			}

			return DestinationFile;
		}

		/// <summary>
		/// This method cleans the string from unusable characters.
		/// </summary>
		/// <param name="maxLength">Max length of a clean string. If string exceeds this chars will be removed from the end of a string.</param>
		/// <param name="invalids">Comma separated list of the removed characters.</param>
		public static string CleanFileName2(string str, int maxLength, out string invalids, bool showError = false)
		{
			string cleanString = string.Empty;
			invalids = string.Empty;

			//Create new List with invalid chars
			var invalidFileNameChars = new List<char>();
			invalidFileNameChars.AddRange(Path.GetInvalidFileNameChars());

			//Add ; char to list so we do not allow it in name
			invalidFileNameChars.Add(';');

			if (!string.IsNullOrEmpty(str))
			{
				for (int i = 0; i < str.Length; i++)
				{
					if (invalidFileNameChars.Contains(str[i]))
					{
						// Removed characters are listed in order, e.g. "?, *".
						invalids += invalids.Length > 0 ? ", " + str[i] : str[i].ToString();
					}
					else
					{
						cleanString += str[i];
					}
				}
			}

			// Limits of 2 or less fall back to 50.
			if (maxLength <= 2)
			{
				maxLength = 50;
			}

			if (cleanString.Length > maxLength)
			{
				cleanString = cleanString.Substring(0, maxLength);
			}

			return cleanString;
		}

		/// <summary>Removes backslash if exists</summary>
		public string PathRemoveSeparator(string path)
		{
			if (path == null)
			{
				throw new ArgumentNullException("path");
			}

			if (!PathHasSeparator(path))
			{
				return path;
			}

			return path.Substring(0, path.Length - 1);
		}

		/// <summary>Determines if path has ending separator</summary>
		public bool PathHasSeparator(string path)
		{
			if (path == null)
			{
				throw new ArgumentNullException("path");
			}

			if (path.Length == 0)
			{
				return false;
			}

			char ch = path[path.Length - 1];
			return ch == Path.DirectorySeparatorChar || ch == Path.AltDirectorySeparatorChar;
		}

		/// <summary>
		/// Gets cleaned name without separator.
		/// </summary>
		/// <param name="name">Name to append on.</param>
		/// <param name="separator">Separator used earlier to concatenate number to the end of the name, if null or empty - will be set to default.</param>
		/// <param name="pattern">Out name with removed separator and number, e.g. nn-1 is returned as nn without separator and number.</param>
		/// <param name="count">Count if extracted. NOTE - parameter is incremented with ++ by calling method! If not extracted it will be 0.</param>
		public void GetAppendedNumberToFileName(string name, string separator, out string pattern, out int count)
		{
			if (string.IsNullOrEmpty(name))
			{
				pattern = null;
				count = 0;

				return;
			}

			if (string.IsNullOrEmpty(separator))
			{
				separator = "-";
			}

			pattern = name;
			count = 0;
			int index = pattern.LastIndexOf(separator);

			var countNamePart = pattern.Split(new[] { separator }, System.StringSplitOptions.None);

			//If there is more that one separator - do nothing
			if (separator.Equals("-"))
			{
				// Names with more than one "-", like "a-b-2", are returned unchanged with count 0.
				if (countNamePart.Length > 2)
				{
					return;
				}
			}

			if (separator.Equals("("))
			{
				// With "(" the closing parenthesis is trimmed first, so "nn(3)" parses as "nn" and
				// 3.
				pattern = pattern.TrimEnd(')');
			}

			// A separator at the very end, as in "nn-", leaves the name unchanged with count 0.
			if (index > -1 && index < pattern.Length - 1)
			{
				var substr = pattern.Substring(index + 1);

				try
				{
					count = Convert.ToInt32(substr);

					// Only a positive number is stripped; "nn-0" stays "nn-0" with count 0.
					if (count > 0)
					{
						pattern = pattern.Substring(0, index);
					}
				}
				catch (Exception)
				{
					// When the text after the separator is not a number, the ")" trimmed above is
					// put back.
					if (separator.Equals("("))
					{
						pattern += ")";
					}
				}
			}
		}
	}
}
