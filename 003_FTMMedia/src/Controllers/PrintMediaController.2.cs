/*
 * Prints the first selected media item from root work item state, either as a scaled single-page
 * image or as text split across pages. Run checks the file and its kind, shows a print dialog and
 * hands the chosen printer settings to PrintDefault. PrintDefault loads the content into fields
 * and prints a PrintDocument whose PrintPage handler draws it. These fields carry state from Run
 * through PrintDefault into each page callback. Files of other kinds are passed to the open media
 * command.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Controllers
{
    public class PrintMediaController : WorkItemController
    {
        public PrintMediaController()
        {
        }

        public override void Run()
        {
            IList<IMedia> mediaList = WorkItem.RootWorkItem.State["SelectedMedia"] as IList<IMedia>;

            if (mediaList != null && mediaList.Count > 0)
            {
                // A missing file for the first item shows an error, and later items are never
                // looked at.
                if (File.Exists(mediaList[0].Filename))
                {
                    mediaItem = mediaList[0];

                    isImage = ImageUtils.IsImage(mediaItem.Filename);

                    string extension = Path.GetExtension(mediaItem.Filename);

                    // The test is case-sensitive on the extension including its dot, so ".txt"
                    // passes but ".TXT" does not.
                    bool isText = (extension.EndsWith("txt") || (extension.EndsWith("rtf")));

                    if (isImage || isText)
                    {
                        PrintDialog dlg = new PrintDialog();

                        using (dlg)
                        {
                            dlg.AllowPrintToFile = false;
                            dlg.UseEXDialog = true;

                            if (dlg.ShowDialog() == DialogResult.OK)
                            {
                                // The dialog's printer choice is passed on to the print document.
                                printerSettings = dlg.PrinterSettings;
                                PrintDefault();
                            }
                        }
                    }
                    else
                    {
                        // Files that are neither image nor text are handed to the open media
                        // command.
                        WorkItem.Commands[CommandNames.MediaOpenMedia].Execute();
                    }
                }
                else
                {
                    MessageBox.Show(GlobalStrings.UnableToPrintMediaItem, GlobalStrings.PrintError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void PrintDefault()
        {
            try
            {
                if (isImage)
                {
                    printMedia = (Bitmap)ImageUtils.ImageFromFile(mediaItem.Filename, false);
                }
                else
                {
                    StreamReader reader = new StreamReader(File.OpenRead(mediaItem.Filename));

                    using (reader)
                    {
                        printText = reader.ReadToEnd();
                    }
                }

                // Print calls the PrintPage handler for every page before it returns, so the
                // fields stay valid until the using block ends.
                PrintDocument document = new PrintDocument();

                using (document)
                {
                    document.PrinterSettings = printerSettings;
                    document.DocumentName = Path.GetFileName(mediaItem.Filename);
                    document.PrintPage += new PrintPageEventHandler(document_PrintPage);

                    document.Print();
                }
            }
            catch (Exception exc)
            {
                // Failures while loading or printing are reported with the exception message
                // inside the localized format.
                MessageBox.Show(string.Format(GlobalStrings.FailedToPrintDocument, exc.Message), GlobalStrings.PrintError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The bitmap is released even when printing fails; printText is left as it is.
                if (printMedia != null)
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
                Rectangle bounds = args.PageBounds;

                // Shrinks the page by 20 units on each side; for example, an 850 x 1100 page
                // becomes 810 x 1060, starting at (20, 20).
                bounds.Inflate(-20, -20);

                bounds = ImageUtils.GetScaledRectangle(printMedia, bounds);

                // The whole bitmap is drawn and HasMorePages stays false, so an image always
                // prints on one page.
                args.Graphics.DrawImage(printMedia, bounds, 0, 0, printMedia.Width, printMedia.Height, GraphicsUnit.Pixel);
            }
        }

        private void PrintText(PrintPageEventArgs args)
        {
            if (!string.IsNullOrEmpty(printText))
            {
                Font font = FTMApplicationContext.Instance.MainForm.Font;
                int chars = 0;
                int lines = 0;

                // chars returns how many characters fit in the margin area; for example, 5000
                // characters with 1800 fitting leave 3200 for the next page.
                args.Graphics.MeasureString(printText, font, args.MarginBounds.Size, StringFormat.GenericTypographic, out chars, out lines);
                args.Graphics.DrawString(printText, font, Brushes.Black, args.MarginBounds, StringFormat.GenericTypographic);

                // get rid of text we've already printed and see if there is more to print
                printText = printText.Substring(chars);

                args.HasMorePages = (printText.Length > 0);
            }
        }

        private void document_PrintPage(object sender, PrintPageEventArgs args)
        {
            if (isImage)
            {
                PrintImage(args);
            }
            else
            {
                PrintText(args);
            }
        }

        private Bitmap printMedia = null;
        private PrinterSettings printerSettings;
        private IMedia mediaItem;
        private string printText;
        private bool isImage = false;
    }
}
