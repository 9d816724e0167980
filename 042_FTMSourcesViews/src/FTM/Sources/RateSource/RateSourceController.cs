using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;

namespace FTM.Sources
{
    /// <summary>
    /// Runs the rate-source dialog on a detached copy of a citation's evidence; GetEvidenceData
    /// answers the rated copy after OK, and the copy as given after Cancel.
    /// </summary>
    public class RateSourceController : WorkItemController
    {
        private EvidenceData _data;
        private string _ownerName;
        private string _factLabel;

        [ServiceDependency]
        public IDataService DataService { get; set; }

        public void InitRateSourceView(EvidenceData data, string ownerName, IFact fact, string factLabel)
        {
            _data = data;
            _ownerName = ownerName;
            _factLabel = factLabel;
        }

        public EvidenceData GetEvidenceData()
        {
            return _data;
        }

        public override void Run()
        {
            using (RateSourceDialog dialog = new RateSourceDialog(_data, _ownerName, _factLabel))
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    EvidenceData rated = dialog.Evidence;
                    rated.Calculated = true;
                    rated.Score = DataService.CalculateEvidenceScore(rated.Original, rated.Clear, rated.Primary, rated.Direct);
                    _data = rated;
                }
            }
        }
    }
}
