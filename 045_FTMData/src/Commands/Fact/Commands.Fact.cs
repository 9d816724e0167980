/*
 * Defines the history commands for fact changes: each class derives from CommandBoundary, hands
 * CommandManager.Current to its base, and sets Name from a resource format string. Several
 * constructors also send an Information trace event with id 1 that names the action.
 * CommandEditFact picks its text from the single member the mask names and from whether the edit
 * clears a value that was set. The name and sex variants reuse that choice and then replace it.
 * Commands whose data is known only later receive it through their Update methods.
 */
using System;

using FTM.Shared.Commands;

using FTM.Data.DB;
using TaldaTor.Shared.Interfaces;
using static FTM.Shared.Utils;

namespace FTM.Data.Commands.Fact
{
    public class CommandCreateFact : CommandBoundary
    {
        /// <summary>
        /// data and its Type must be non-null, since the label is read here; the base receives null
        /// and Name is set afterwards.
        /// </summary>
        public CommandCreateFact(FactData data)
            : base(null, CommandManager.Current )
        {
            Name = string.Format( FTM.Data.Properties.Resources.CreateFactCommandString, data.Type.Label );
            // Uses trace id 1 with the key "People.AddFact"; the parameterless constructor sends
            // the same event, so the trace does not depend on which constructor runs.
            InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information, 1,
                "People.AddFact");
        }

        /// <summary>
        /// A fact whose data is known only inside the command: Update names it.
        /// </summary>
        public CommandCreateFact()
            : base(null, CommandManager.Current)
        {
            InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information, 1,
                "People.AddFact");
        }

        /// <summary>
        /// The new fact's data; its type label names the history entry as in the constructor.
        /// </summary>
        public void Update(FactData data)
        {
            // Uses the same format and label as the data constructor, so a command built without
            // data ends up with the same Name once this runs.
            Name = string.Format(FTM.Data.Properties.Resources.CreateFactCommandString, data.Type.Label);
        }

        /// <summary>
        /// The person or relationship the fact is added to owns the command.
        /// </summary>
        public void Update(IFactContainer container)
        {
            // Ownership is set through CommandCreatorHelper.SetOwner, the same call
            // CommandMovePlaceToDescription uses.
            CommandCreators.CommandCreatorHelper.SetOwner(this, container);
        }
    }

    public class CommandDeleteFact : CommandBoundary
    {
        public CommandDeleteFact(IFact fact)
            : base(null, CommandManager.Current)
        {
            // The fact itself is the format argument, so its ToString decides the text.
            Name = string.Format(FTM.Data.Properties.Resources.DeleteFactCommandString, fact);

            // Instrumentation
            InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information, 1,
                "People.DeleteFact");
        }
    }

    public class CommandEditFact : CommandBoundary
    {
        /// <summary>
        /// The first matching case sets Name. With no new data the text is the generic edit text.
        /// Otherwise the mask selects a Date, Place or Text message, and any mask other than
        /// exactly one of those three also gives the generic text.
        /// </summary>
        public CommandEditFact(IFact fact, FactData newData, FactMember mask)
            : base(null, CommandManager.Current)
        {
            if (newData == null)
            {
                Name = string.Format(FTM.Data.Properties.Resources.EditFactCommandString, fact);
            }
            else if (mask == FactMember.Date)
            {
                // The delete wording needs both a cleared new date and a set old one. For example,
                // an old date that is set and a new null gives DeleteFactDate, while old and new
                // both null give EditFactDate with a null argument, which string.Format prints as
                // empty.
                if (newData.Date == null && fact.Date != null)
                {
                    Name = string.Format(FTM.Data.Properties.Resources.DeleteFactDateCommandString, fact);
                }
                else
                {
                    Name = string.Format(FTM.Data.Properties.Resources.EditFactDateCommandString, fact, newData.Date);
                }
            }
            else if (mask == FactMember.Place)
            {
                // Follows the same rule as dates: clearing a place that was set reads as a delete,
                // and anything else reads as an edit naming the new place.
                if (newData.Place == null && fact.Place != null)
                {
                    Name = string.Format(FTM.Data.Properties.Resources.DeleteFactPlaceCommandString, fact);
                }
                else
                {
                    Name = string.Format(FTM.Data.Properties.Resources.EditFactPlaceCommandString, fact, newData.Place);
                }
            }
            else if (mask == FactMember.Text)
            {
                // A new text counts as cleared when it is null or its inner Text is empty, and the
                // old text must be non-null and non-empty. Replacing a filled text with an empty
                // one gives DeleteFactText, while emptying an already empty text gives
                // EditFactText.
                if ((newData.Text == null || string.IsNullOrEmpty(newData.Text.Text)) &&
                    (fact.Text != null && !string.IsNullOrEmpty(fact.Text)))
                {
                    Name = string.Format(FTM.Data.Properties.Resources.DeleteFactTextCommandString, fact);
                }
                else
                {
                    Name = string.Format(FTM.Data.Properties.Resources.EditFactTextCommandString, fact, newData.Text);
                }
            }
            else
            {
                Name = string.Format(FTM.Data.Properties.Resources.EditFactCommandString, fact);
            }
        }
    }

    public class CommandEditFactPlace : CommandBoundary
    {
        /// <summary>
        /// Unlike most commands here, it passes false as the base's third argument.
        /// </summary>
        public CommandEditFactPlace(IFact fact, IPlaceName newPlaceName)
            : base(null, CommandManager.Current, false)
        {
            Name = string.Format(FTM.Data.Properties.Resources.EditFactPlaceCommandString, fact, newPlaceName);
        }
    }

    /// <summary>
    /// Represents a fact edit by altering the fact's name in a specific format
    /// </summary>
    public class CommandEditNameFact : CommandEditFact
    {
        /// <summary>
        /// The FactData and Text mask built here only feed the base's Name choice, which the
        /// constructor body then overwrites; newName must be non-null because its Text is read.
        /// </summary>
        public CommandEditNameFact(IFact fact, IPersonName newName)
            : base(
                fact,
                new FactData { Text = new TaldaTor.Shared.Text(newName.Text) },
                TaldaTor.Shared.Interfaces.FactMember.Text)
        {
            Name = string.Format(FTM.Data.Properties.Resources.EditNameFactCommandString, fact, newName);
        }
    }

    /// <summary>
    /// Represents a fact edit by altering the fact's sex in a certain format
    /// </summary>
    public class CommandEditSexFact : CommandEditFact
    {
        /// <summary>
        /// The "D" enum format writes the sex as its number rather than its name. As with the name
        /// command, this only steers the base's Name choice before it is overwritten below.
        /// </summary>
        public CommandEditSexFact(IFact fact, TaldaTor.Shared.Interfaces.Sex newSex)
            : base(
                fact,
                new FactData { Text = new TaldaTor.Shared.Text(((Sex)newSex).ToString("D")) },
                TaldaTor.Shared.Interfaces.FactMember.Text)
        {
            Name = string.Format(FTM.Data.Properties.Resources.EditSexFactCommandString, fact, newSex);
        }
    }

    public class CommandMoveFact : CommandBoundary
    {
        public CommandMoveFact(IFact fact, IFactContainer source, IFactContainer destination)
            : base(null, CommandManager.Current)
        {
            // The fact, source and destination fill the format's arguments in that order.
            Name = string.Format(FTM.Data.Properties.Resources.MoveFactCommandString, fact, source, destination);
        }
    }

    public class CommandMovePlaceToDescription : CommandBoundary
    {
        public CommandMovePlaceToDescription(string description)
            : base(null, CommandManager.Current)
        {
            // The constructor passes only the description; Update later rebuilds Name with the
            // place name and count.
            Name = string.Format(FTM.Data.Properties.Resources.MovePlaceToDescriptionCommandString, description);
        }

        /// <summary>
        /// The place moved into the description of count facts.
        /// </summary>
        public void Update(string placeName, int count)
        {
            // Reformats the same resource with the place name and count, replacing the
            // constructor's Name.
            Name = string.Format(FTM.Data.Properties.Resources.MovePlaceToDescriptionCommandString, placeName, count);
        }

        /// <summary>
        /// The person or relationship whose fact is changed owns the command.
        /// </summary>
        public void Update(IFactContainer container)
        {
            CommandCreators.CommandCreatorHelper.SetOwner(this, container);
        }
    }

    public class CommandSetFactPrivacy : CommandBoundary
    {
        /// <summary>
        /// The only command in this file that passes its text straight to the base rather than
        /// setting Name afterwards.
        /// </summary>
        public CommandSetFactPrivacy()
            : base(FTM.Data.Properties.Resources.SetFactPrivacyCommandString, CommandManager.Current)
        {
        }
    }

    public class CommandSetPreferredFact : CommandBoundary
    {
        public CommandSetPreferredFact(FactTypeID factType, IFactContainer container)
            : base(null, CommandManager.Current)
        {
            // Reads the preferred fact of that type when the command is built. If there is none,
            // Name is never set here, and container must be non-null.
            var fact = container.Facts.GetPreferred(factType);
            if (null != fact)
            {
                Name = string.Format(FTM.Shared.GlobalStrings.History_PersonFactSetAsPreferred, fact.Type.Label);
            }
        }

    }
}
