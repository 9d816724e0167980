using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FTM.Data;
using FTM.Data.NextDB;
using FTM.Shared;
using FTM.UI.Common;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM
{
    /// <summary>
    /// Runs a long job on the tree's change log (trimming or unrolling it) behind a progress window,
    /// with the tree's cloud sync held meanwhile. The job reports percent done; the window's Cancel
    /// and the caller's token both cancel it, and a cancelled or failed job throws out of Run.
    /// </summary>
    internal class UnrollWithProgressController
    {
        public class Context
        {
            public CancellationToken CancellationToken { get; internal set; }

            public IProgress<double> Progress { get; internal set; }
        }

        private readonly IFileSyncSmkCloudServiceController _cloudSync;
        private readonly CancellationToken _cancellationToken;

        public UnrollWithProgressController(DataManager dataManager, IFtmDatabaseNext nextDb, IDataService dataService,
            IFileSyncSmkCloudServiceController cloudSync, CancellationToken cancellationToken)
        {
            _cloudSync = cloudSync;
            _cancellationToken = cancellationToken;
        }

        /// <summary>
        /// True when the job ran to its end.
        /// </summary>
        public bool Run(Action<Context> job, string title)
        {
            _cloudSync?.SuspendSync();
            try
            {
                using (var cancel = CancellationTokenSource.CreateLinkedTokenSource(_cancellationToken))
                {
                    ProgressDialog dialog = null;
                    var context = new Context { CancellationToken = cancel.Token };
                    var task = new Task(() =>
                    {
                        try
                        {
                            job(context);
                        }
                        finally
                        {
                            dialog.BeginInvoke((MethodInvoker)dialog.Close);
                        }
                    });
                    using (dialog = new ProgressDialog(title, true, 100, task, title))
                    {
                        context.Progress = new Progress<double>(percent => dialog.SetPosition((int)percent));
                        dialog.SetCancelButtonAsyncHandler(() => { cancel.Cancel(); return Task.CompletedTask; });
                        dialog.ShowDialog(FTMApplicationContext.Instance.MainForm);
                    }
                    task.GetAwaiter().GetResult();
                    return true;
                }
            }
            finally
            {
                _cloudSync?.ResumeSync();
            }
        }
    }
}
