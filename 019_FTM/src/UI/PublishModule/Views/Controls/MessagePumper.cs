/*
 * Defers person and relationship editing: each public call posts a delegate through a hidden
 * MessagePump on the main form and returns at once, and the posted method later runs the named
 * command of the given work item. The main form must exist the first time this class is touched,
 * because the static constructor adds the pump to it.
 */
using System.Windows.Forms;
using FTM.Shared;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library.Commands;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views.Controls
{
    public static class MessagePumper
    {

        static MessagePumper()
        {
            mp = new MessagePump();
            FTMApplicationContext.Instance.MainForm.Controls.Add(mp);
        }

        public delegate void EditPersonDelegate(WorkItem workItem, IPerson personToEdit);
        public delegate void EditRelationshipDelegate(WorkItem workItem, IRelationship rel);
        public static MessagePump mp;

        public static void EditPerson(WorkItem workItem, IPerson personToEdit)
        {
            object[] parms = new object[] { workItem, personToEdit };
            // BeginInvoke returns without waiting; the edit runs when the form's thread processes
            // its message queue.
            mp.BeginInvoke(new EditPersonDelegate(EditePersonMethod), parms);
        }

        public static void EditePersonMethod(WorkItem workItem, IPerson personToEdit)
        {
            if (workItem != null)
            {
                // A null work item makes the call do nothing; the command found under this name
                // must be a MyCommand, or the cast throws.
                var editPeopleCommand = (MyCommand)workItem.Commands["EditPerson"];
                editPeopleCommand.DisplayName = "EditPerson";
                editPeopleCommand.Execute(new FTM.Shared.EventArgs<IPerson>(personToEdit));
            }
        }

        public static void EditRelationship(WorkItem workItem, IRelationship rel)
        {
            object[] parms = new object[] { workItem, rel };
            mp.BeginInvoke(new EditRelationshipDelegate(EditeRelationshipMethod), parms);
        }

        public static void EditeRelationshipMethod(WorkItem workItem, IRelationship rel)
        {
            if (workItem != null)
            {
                var editRelsCommand = (MyCommand)workItem.Commands["EditRelationship"];
                editRelsCommand.DisplayName = "EditRelationship";
                editRelsCommand.Execute(new FTM.Shared.EventArgs<IRelationship>(rel));
            }
        }
    }
}
