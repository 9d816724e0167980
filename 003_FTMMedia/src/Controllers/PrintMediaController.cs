/*
 * Prints the first selected media item if it is an image or a text/RTF file, and opens it with the
 * open-media command otherwise. Run reads the selection from the root work item's state, checks
 * that the file exists, shows a print dialog and passes the chosen settings to PrintDefault.
 * PrintDefault loads the bitmap or the whole text into fields, then prints a PrintDocument whose
 * PrintPage handler sends each page to PrintImage or PrintText according to isImage. The bitmap is
 * disposed in the finally block once printing returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FTM.Shared.Constants;
using System.Windows.Forms;

using ImageUtils = FTM.Shared.Controls.ImageProcessing.ImageUtils;



namespace FTM.Media.Controllers
{
	public class PrintMediaController : WorkItemController
	{
		/// <summary>
		/// Bitmap for the current print job. It is set in PrintDefault and disposed and cleared in
		/// that method's finally block.
		/// </summary>
		private Bitmap printMedia;
		private IMedia mediaItem;
		/// <summary>
		/// Text still left to print. PrintText cuts off each page's fitted characters, so the next
		/// page starts where the last one ended.
		/// </summary>
		private string printText;
		private bool isImage;
		public PrintMediaController()
		{
		}

		public override void Run()
		{
			IList<IMedia> selected = WorkItem.RootWorkItem.State[StateMemberNames.SelectedMedia] as IList<IMedia>;
			if (selected != null && selected.Count > 0)
			{
				if (File.Exists(selected[0].Filename))
				{
					mediaItem = selected[0];
					isImage = FTM.Shared.ImageUtils.IsImage(mediaItem.Filename);
					string fileExtension = Path.GetExtension(mediaItem.Filename);
					// The comparison is case-sensitive, so only extensions ending in lowercase
					// "txt" or "rtf" count as printable text.
					bool printable = fileExtension.EndsWith("txt") || fileExtension.EndsWith("rtf");
					if (isImage || printable)
					{
						using (PrintDialog dialog = new PrintDialog())
						{
							dialog.AllowPrintToFile = true;
							dialog.UseEXDialog = true;
							if (dialog.ShowDialog() == DialogResult.OK)
							{
								PrintDefault(dialog.PrinterSettings);
							}
						}
					}
					else
					{
						// Files that cannot be printed here are opened instead through the shared
						// command.
						WorkItem.Commands[CommandNames.MediaOpenMedia].Execute();
						return;
					}
				}
				else
				{
					// Reached when the selected file is no longer on disk. An empty or null
					// selection shows nothing at all.
					MessageBox.Show(GlobalStrings.UnableToPrintMediaItem, GlobalStrings.PrintError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
			
		}
		
		private void PrintDefault(PrinterSettings printerSettings)
		{
			try
			{
				if (isImage)
					printMedia = ImageUtils.GdiImageFromFile(mediaItem.Filename);
				else
				{
					using (StreamReader inputStream = new StreamReader(File.OpenRead(mediaItem.Filename)))
						printText = inputStream.ReadToEnd();
				}
                using (PrintDocument document = new PrintDocument())
                {
					document.DocumentName = Path.GetFileName(mediaItem.Filename);
					document.PrinterSettings = printerSettings;
					document.PrintPage += document_PrintPage;
					// Print raises PrintPage once per page until a handler leaves HasMorePages
					// false.
					document.Print();
                }
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(GlobalStrings.FailedToPrintDocument, ex.Message),
                    GlobalStrings.PrintError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
            finally
            {
                if(printMedia != null)
                {
					printMedia.Dispose();
					printMedia = null;
                }
            }
		}

		private void PrintImage(PrintPageEventArgs args)
		{
			if (printMedia != null)
			{
				Rectangle printRect = args.PageBounds;
				// Shrinks the page by 20 units on each side before the image is fitted. For
				// example, bounds of (0,0,850,1100) become (20,20,810,1060).
				printRect.Inflate(-20, -20);
				printRect = ImageUtils.GetScaledRectangle(printMedia, printRect, false);
				args.Graphics.DrawImage(printMedia, printRect, 0, 0, printMedia.Width,
					printMedia.Height, GraphicsUnit.Pixel);
			}
		}

		private void PrintText(PrintPageEventArgs args)
		{
			if (!string.IsNullOrEmpty(printText))
			{
				Font font =  FTMApplicationContext.Instance.MainForm.Font;
				int charFitted, linesFilled;
				// Counts how many characters fit in the margin box, so the rest can be carried to
				// the next page.
				args.Graphics.MeasureString(printText, font, args.MarginBounds.Size,
					StringFormat.GenericTypographic, out charFitted, out linesFilled);
				args.Graphics.DrawString(printText, font, Brushes.Black, args.MarginBounds, StringFormat.GenericTypographic);
				// Example: with 5000 characters of which 1800 fit, 3200 remain and HasMorePages is
				// set to true for another page.
				printText = printText.Substring(charFitted);
				args.HasMorePages = printText.Length > 0;
			}
		}

		private void document_PrintPage(object sender, PrintPageEventArgs args)
		{
			if (isImage)
				PrintImage(args);
			else
			    PrintText(args);
		}
	}
}
