/*
 * Rewrites the name facts of a list of people into mixed case, or into the last-caps form through
 * ConvertToLastCaps, on a background thread behind a cancellable progress dialog. Each static
 * entry point creates an instance and passes a background thread bound to ConvertNames to a
 * ProgressDialog sized by the person count, then shows the dialog modally. The dialog's Canceled
 * event sets a flag that the worker checks after every fact. A run that was not cancelled closes
 * the dialog by setting its DialogResult on the dialog's thread.
 */
using System;
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;
using System.Threading;
using System.Windows.Forms;
using FTM.Shared;
using FTM.Shared.Commands;

namespace FTM.UI.Common
{
    public class ConvertAllNamesToMixedCase
    {
        private ProgressDialog _progressDlg;
        /// <summary>
        /// Written by the Canceled handler on the dialog's thread and read by the worker thread.
        /// </summary>
        private bool _cancelConversion;
        private IList<IPerson> _personList;
        /// <summary>
        /// False for mixed case, true for the last-caps form; passed straight to ConvertNameString.
        /// </summary>
        private bool _lastCaps;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConvertAllNamesToMixedCase"/> class.
        /// </summary>
        /// <param name="personList">The person list.</param>
        /// <param name="lastCaps">if set to <c>true</c> [last caps].</param>
        protected ConvertAllNamesToMixedCase(IList<IPerson> personList, bool lastCaps)
        {
            _lastCaps = lastCaps;
            _cancelConversion = false;
            _personList = personList;
        }

        /// <summary>
        /// Converts to mixed case.
        /// </summary>
        /// <param name="personList">The person list.</param>
        public static void ConvertToMixedCase(IList<IPerson> personList)
        {
            ConvertAllNamesToMixedCase instance = new ConvertAllNamesToMixedCase(personList, false);
            // Convert the names in a BackgroundThread
            Thread thread = new Thread(instance.ConvertNames);
            // A background thread cannot keep the process alive; the thread is handed to
            // ProgressDialog rather than started here.
            thread.IsBackground = true;

            instance._progressDlg = new ProgressDialog(GlobalStrings.ConvertingNames, true, personList.Count, thread);
            instance._progressDlg.Canceled += instance.CancelConversion;

            // The dialog is shown only if it reports Enabled after construction.
            if (instance._progressDlg.Enabled)
            {
                instance._progressDlg.ShowDialog();
            }
        }

        /// <summary>
        /// Converts to last caps.
        /// </summary>
        /// <param name="personList">The person list.</param>
        public static void ConvertToLastCaps(IList<IPerson> personList)
        {
            ConvertAllNamesToMixedCase instance = new ConvertAllNamesToMixedCase(personList, true);
            // Convert the names in a BackgroundThread
            Thread thread = new Thread(instance.ConvertNames);
            thread.IsBackground = true;

            instance._progressDlg = new ProgressDialog(GlobalStrings.ConvertingNames, true, personList.Count, thread);
            instance._progressDlg.Canceled += instance.CancelConversion;

            if (instance._progressDlg.Enabled)
            {
                instance._progressDlg.ShowDialog();
            }
        }

        protected void ConvertNames()
        {
            try
            {
                // Cleanup stays disabled for the whole run and is turned back on in finally, even
                // if a conversion throws.
                WeakEventManagerHelper.DisableCleanup(true);

                // All edits happen inside one CommandIrreversible scope.
                using (new CommandIrreversible())
                {
                    foreach (IPerson p in _personList)
                    {
                        foreach (IFact fact in ((IFactContainer)p).Facts.FindAll(FactTypeID.Name))
                        {
                            // do progress update every iteration
                            _progressDlg.StepTo(_progressDlg.Position + 1);

                            // Text is written back only when it needs conversion and the result
                            // actually differs.
                            if (ConvertNamesToMixedCase.NeedsMixedCase(((IText)fact).Text))
                            {
                                string newText = ConvertNamesToMixedCase.ConvertNameString(((IText)fact).Text, _lastCaps);
                                if (!newText.Equals(((IText)fact).Text))
                                {
                                    ((IText)fact).Text = newText;
                                }
                            }
                            // Checked after each fact and again after each person, so a cancel
                            // stops within one fact, and names already converted stay changed.
                            if (_cancelConversion)
                            {
                                break;
                            }
                        }
                        if (_cancelConversion)
                        {
                            break;
                        }
                    }
                }
            }
            finally
            {
                WeakEventManagerHelper.DisableCleanup(false);
            }

            // After a cancel nothing sets the result here; otherwise BeginInvoke runs the
            // assignment on the dialog's thread, and setting DialogResult closes the modal dialog.
            if (!_cancelConversion)
            {
                _progressDlg.BeginInvoke((MethodInvoker)(() => { _progressDlg.DialogResult = DialogResult.OK; }));
            }
        }

        private void CancelConversion(object sender, EventArgs e)
        {
            _cancelConversion = true;
        }
    }
}
