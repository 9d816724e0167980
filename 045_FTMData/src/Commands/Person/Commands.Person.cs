/*
 * Defines the history commands for people. Most derive from CommandBoundary with
 * CommandManager.Current and build Name from a resource format filled with a name, a person, a
 * count or a pair of people. The create and delete constructors also send an Information trace
 * event with id 1. The name and sex edits reuse the fact commands by passing the person's
 * preferred Name or Sex fact. CommandSetCurrentPerson is an FTMCommand that does its own work:
 * execute writes the new person's ID to the "CurrentPerson" setting and undo writes the old one
 * back, calling Save after each write.
 */
using TaldaTor.Shared;

using FTM.Data.DB;
using FTM.Data.Commands.Fact;
using FTM.Shared;
using FTM.Shared.Commands;
using static FTM.Shared.Utils;

namespace FTM.Data.Commands.Person
{
    public class CommandCreateChild : CommandBoundary
    {
        /// <summary>
        /// cData must be non-null; its Name fills the child format.
        /// </summary>
        public CommandCreateChild(TaldaTor.Shared.Interfaces.PersonData cData)
            : base(null, CommandManager.Current)
        {
            Name = string.Format(FTM.Data.Properties.Resources.CreateChildCommandString, cData.Name);

            // Instrumentation
            Utils.InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information, 1,
                "People.AddPerson");
        }
    }

    public class CommandCreateParent : CommandBoundary
    {
        public CommandCreateParent(TaldaTor.Shared.Interfaces.PersonData pData)
            : base(null, CommandManager.Current)
        {
            // Uses the same CreatePersonCommandString as CommandCreatePerson, so a new parent's
            // entry reads like any new person's.
            Name = string.Format(FTM.Data.Properties.Resources.CreatePersonCommandString, pData.Name);

            // Instrumentation
            Utils.InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information, 1,
                "People.AddPerson");
        }
    }

    public class CommandCreatePerson : CommandBoundary
    {
        public CommandCreatePerson(TaldaTor.Shared.Interfaces.PersonData pData)
            : base(null, CommandManager.Current)
        {
            Name = string.Format(FTM.Data.Properties.Resources.CreatePersonCommandString, pData.Name);

            // Instrumentation
            Utils.InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information, 1,
                "People.AddPerson");
        }

        /// <summary>
        /// The new person's name as shown, for a person made inside the command.
        /// </summary>
        public CommandCreatePerson(string name)
            : base(null, CommandManager.Current)
        {
            Name = string.Format(FTM.Data.Properties.Resources.CreatePersonCommandString, name);

            // Every person-creating constructor here, whether for a child, parent, spouse or plain
            // person, sends this same "People.AddPerson" event.
            Utils.InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information, 1,
                "People.AddPerson");
        }
    }

    public class CommandCreateSpouse : CommandBoundary
    {
        public CommandCreateSpouse(TaldaTor.Shared.Interfaces.PersonData sData)
            : base(null, CommandManager.Current)
        {
            // sData must be non-null; its Name fills the spouse format.
            Name = string.Format(FTM.Data.Properties.Resources.CreateSpouseCommandString, sData.Name);

            // Instrumentation
            Utils.InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information, 1,
                "People.AddPerson");
        }

        /// <summary>
        /// The spouse's name as shown, for a spouse added inside the command.
        /// </summary>
        public CommandCreateSpouse(string name)
            : base(null, CommandManager.Current)
        {
            // Uses the same format and trace as the PersonData constructor, with the name supplied
            // directly.
            Name = string.Format(FTM.Data.Properties.Resources.CreateSpouseCommandString, name);

            Utils.InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information, 1,
                "People.AddPerson");
        }
    }

    public class CommandDeletePerson: CommandBoundary
    {
        public CommandDeletePerson(TaldaTor.Shared.Interfaces.IPerson person)
            : base( null, CommandManager.Current )
        {
            // person.Name is read here, so person must be non-null.
            Name = string.Format( FTM.Data.Properties.Resources.DeletePersonCommandString, person.Name );

            // Instrumentation
            Utils.InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information, 1,
                "People.DeletePerson");
        }

        /// <summary>
        /// The person's name as shown.
        /// </summary>
        public CommandDeletePerson(string name)
            : base(null, CommandManager.Current)
        {
            // Same format and trace as the IPerson constructor.
            Name = string.Format(FTM.Data.Properties.Resources.DeletePersonCommandString, name);

            Utils.InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information, 1,
                "People.DeletePerson");
        }

        /// <summary>
        /// Several people deleted in one step, described by count.
        /// </summary>
        public CommandDeletePerson(int count)
            : base(null, CommandManager.Current)
        {
            // The count goes into the same format as a single name, so the text shows the number
            // where a name would stand.
            Name = string.Format(FTM.Data.Properties.Resources.DeletePersonCommandString, count);

            Utils.InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information, 1,
                "People.DeletePerson");
        }
    }

    public class CommandEditPerson : CommandBoundary
    {
        /// <summary>
        /// Passes true as the base's third argument, unlike the other CommandBoundary calls in this
        /// file.
        /// </summary>
        public CommandEditPerson(TaldaTor.Shared.Interfaces.IPerson p)
            : base(null, CommandManager.Current, true)
        {
            Name = string.Format(FTM.Data.Properties.Resources.EditPersonCommandString, p);
        }
    }

    /// <summary>
    /// Represents a person name change by editing the person's primary name fact.
    /// This command works like CommandEditNameFact. The difference is that this command
    /// modifies a person's first name which will have side affects beyond just the fact edit.
    /// Specifically, the surname must be synchronized with the person index.
    /// CommandEditPerson is used to handle both the fact edit and the synchronization.
    /// </summary>
    public class CommandEditPersonName : CommandEditNameFact
    {
        /// <summary>
        /// Passes the person's preferred Name fact to CommandEditNameFact, which supplies the Name
        /// text; person must be non-null.
        /// </summary>
        public CommandEditPersonName(TaldaTor.Shared.Interfaces.IPerson person, TaldaTor.Shared.Interfaces.IPersonName newName)
            : base(person.Facts.GetPreferred(TaldaTor.Shared.Interfaces.FactTypeID.Name), newName)
        {
        }
    }

    public class CommandEditPersonSex : CommandEditSexFact
    {
        /// <summary>
        /// Follows the same pattern with the preferred Sex fact, feeding CommandEditSexFact.
        /// </summary>
        public CommandEditPersonSex(TaldaTor.Shared.Interfaces.IPerson person, TaldaTor.Shared.Interfaces.Sex newSex) :
            base(person.Facts.GetPreferred(TaldaTor.Shared.Interfaces.FactTypeID.Sex), newSex)
        {
        }
    }

    public class CommandMergePerson : CommandBoundary
    {
        /// <summary>
        /// The text is built before the base runs and handed to it directly, with src first and dst
        /// second.
        /// </summary>
        public CommandMergePerson(TaldaTor.Shared.Interfaces.IPerson src, TaldaTor.Shared.Interfaces.IPerson dst)
            : base(string.Format(FTM.Data.Properties.Resources.MergePersonCommandString, 
                src, dst), CommandManager.Current)
        {
        }
    }

    public class CommandSetCurrentPerson : FTMCommand
    {
        /// <summary>
        /// This is the undo value; the DataManager constructor takes it from
        /// dataManager.CurrentPerson at build time.
        /// </summary>
        private TaldaTor.Shared.Interfaces.PersonID _oldPerson;
        private TaldaTor.Shared.Interfaces.PersonID _newPerson;
        /// <summary>
        /// Only the DataManager constructor sets this, so ToString returns null for a command built
        /// from a settings manager.
        /// </summary>
        private string _name;
        /// <summary>
        /// Each constructor sets exactly one of _dataManager and _settings, and execute and undo
        /// prefer _settings when it is set.
        /// </summary>
        private DataManager _dataManager;
        private FTM.Data.NextDB.Managers.IDbSettingsManager _settings;

        /// <summary>
        /// The current person as it was and as it becomes, written through the file's settings:
        /// the shell adds one to each recorded change so that undo and redo bring its person back.
        /// </summary>
        public CommandSetCurrentPerson(TaldaTor.Shared.Interfaces.PersonID oldValue, TaldaTor.Shared.Interfaces.PersonID newValue,
            FTM.Data.NextDB.Managers.IDbSettingsManager settings)
        {
            // This constructor leaves _dataManager null, so settings must be non-null for execute
            // and undo to find the setting.
            _oldPerson = oldValue;
            _newPerson = newValue;
            _settings = settings;
        }

        public CommandSetCurrentPerson(TaldaTor.Shared.Interfaces.PersonID newValue, DataManager dataManager) 
        {
            // Captures the current person now, so undo returns to the person who was current when
            // the command was made.
            _oldPerson = dataManager.CurrentPerson;
            _newPerson = newValue;
            _dataManager = dataManager;

            // An unknown ID gives a null person and an empty name in the text rather than an
            // exception.
            var p = dataManager.People.Get(newValue);
            _name = string.Format(FTM.Data.Properties.Resources.SetCurrentPersonCommandString,
                p == null ? string.Empty : p.Name.ToString());
        }

        public override string ToString()
        {
            return _name;
        }

        protected override void DoExecute()
        {
            // The setting holds the ID as an int, and Save follows the assignment.
            IDbSetting current = (_settings ?? _dataManager.NextDB.DbSettingsManager).Get("CurrentPerson");
            current.IntValue = (int)_newPerson;
            current.Save();
        }

        protected override void DoUnexecute()
        {
            // Mirrors execute, writing the old ID instead.
            IDbSetting current = (_settings ?? _dataManager.NextDB.DbSettingsManager).Get("CurrentPerson");
            current.IntValue = (int)_oldPerson;
            current.Save();
        }
    }

    public class CommandSetHomePerson : CommandBoundary
    {
        public CommandSetHomePerson(TaldaTor.Shared.Interfaces.PersonID id, TaldaTor.Shared.Interfaces.IDataService dataManager)
            : base(null, CommandManager.Current)
        {
            // Uses the same null handling as CommandSetCurrentPerson: a missing person leaves an
            // empty name.
            var p = dataManager.People.Get(id);
            Name = string.Format(FTM.Data.Properties.Resources.SetHomePersonCommandString,
                p == null ? string.Empty : p.Name.ToString());
        }

        /// <summary>
        /// The person's name as shown.
        /// </summary>
        public CommandSetHomePerson(string name)
            : base(null, CommandManager.Current)
        {
            Name = string.Format(FTM.Data.Properties.Resources.SetHomePersonCommandString, name);
        }
    }

    /// <summary>
    /// Set the person's photo
    /// </summary>
    public class CommandSetPhoto : CommandBoundary
    {
        /// <summary>
        /// The text is a fixed resource string with no arguments.
        /// </summary>
        public CommandSetPhoto()
            : base(FTM.Data.Properties.Resources.SetPhotoCommandString, CommandManager.Current)
        {
        }
    }

    /// <summary>
    /// Edit the person's photo (its crop)
    /// </summary>
    public class CommandEditPhoto : CommandBoundary
    {
        public CommandEditPhoto()
            : base(FTM.Data.Properties.Resources.EditPhotoCommandString, CommandManager.Current)
        {
        }
    }

    /// <summary>
    /// Remove the person's photo
    /// </summary>
    public class CommandRemovePhoto : CommandBoundary
    {
        public CommandRemovePhoto()
            : base(FTM.Data.Properties.Resources.RemovePhotoCommandString, CommandManager.Current)
        {
        }
    }
}
