using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FTM.Data.Commands.CommandCreators;
using FTM.Data.Commands.Sources;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;

namespace FTM.Sources
{
    /// <summary>
    /// Links citations to a person the user picks; Person answers that person (null when
    /// cancelled).
    /// </summary>
    public class SourceLinkToPersonPlaceDialogController : WorkItemController
    {
        private IList<ICitation> _citations = new ICitation[0];

        [EventPublication("SourceLinkAdded", PublicationScope.Global)]
        public event EventHandler<EventArgs<IList<Tuple<ICitationContainer, ICitation>>>> SourceLinkAdded;

        [ServiceDependency]
        public IDataService DataService { get; set; }

        public IPerson Person { get; private set; }

        public void InitDialog(IList<ICitation> citations)
        {
            _citations = citations;
        }

        public override void Run()
        {
            Person = null;
            using (SourceLinkToPersonPlaceDialog dialog = new SourceLinkToPersonPlaceDialog(DataService.People.GetAll()))
            {
                if (dialog.ShowDialog() != DialogResult.OK || dialog.Person == null || DataService.IsReadOnly)
                {
                    return;
                }
                Person = dialog.Person;
            }

            ICitationContainer container = (ICitationContainer)Person;
            List<Tuple<ICitationContainer, ICitation>> added = new List<Tuple<ICitationContainer, ICitation>>();
            foreach (ICitation citation in _citations.Where(c => container.Citations.Get(c.ID) == null))
            {
                using (SourceCommandCreator.Create<CommandAttachCitation>(Person as IFactContainer, null))
                {
                    added.Add(Tuple.Create(container, container.Citations.Attach(citation)));
                }
            }
            if (added.Count > 0)
            {
                SourceLinkAdded?.Invoke(this, new EventArgs<IList<Tuple<ICitationContainer, ICitation>>>(added));
            }
        }
    }
}
