/*
 * Keeps color-coding groups in step with the family tree and exposes kinship calculations for the
 * data manager. Reads and some direct writes go straight to NextDB.DbPersonGroupManager, while
 * most changes are wrapped in a ColorCodingMacroCommand and run through CommandManager.Current.
 * CheckPersonsColorCoding is the central recalculation: it gathers every group touching the given
 * persons, then rebuilds each group from its root person or deletes it when the root is gone. The
 * kinship members are explicit IKinshipManager implementations that forward to MyKinship,
 * returning null, 0 or false for a null kinship.
 */
using System;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;
using System.Linq;
using FTM.Shared;
using System.Threading.Tasks;
using QuikGraph;
using FTM.Data.NextDB;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.Properties;
using FTM.Shared.Commands;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.Data
{
	/// <summary>
	/// Implements <see cref="IDataService"/>
	/// </summary>
	public sealed partial class DataManager : IDataService, IDisposable, IMediaContainer, IGeneralCitationContainer, ITaskContainer, IKinshipManager, IManagersProvider, IFactContainer
	{
        #region Groups

        /// <summary>
        /// Rebuilds every ancestor, four-color and descendant group that any of the given persons
        /// belongs to, and queues a custom-group recalculation for persons no longer in People, all
        /// as one macro command.
        /// </summary>
        public void CheckPersonsColorCoding(List<IPerson> persons, bool raiseGlobalRefresh)
        {
            // Each tuple is (group id, root person id); Tuple equality is by value, so a group
            // shared by several of the given persons is recalculated only once.
            HashSet<Tuple<long, long>> tupleGroupInfos4Color = new HashSet<Tuple<long, long>>();
            HashSet<Tuple<long, long>> tupleGroupInfosDescendants = new HashSet<Tuple<long, long>>();
            HashSet<Tuple<long, long>> tupleGroupInfos4ColorAncestor = new HashSet<Tuple<long, long>>();

            List<long> deletedRootPersons = new List<long>();

            foreach (IPerson p in persons)
            {
                var tupleList4 = NextDB.DbPersonGroupManager.GetGroupsForPerson(p.ID, PersonGroupType.FourColorGroup);
                var tupleListDescendants = NextDB.DbPersonGroupManager.GetGroupsForPerson(p.ID, PersonGroupType.DescendantsColorGroup);
                var tupleList4Ancestor = NextDB.DbPersonGroupManager.GetGroupsForPerson(p.ID, PersonGroupType.FourColorAncestorGroup);

                tupleGroupInfos4Color.UnionWith(tupleList4);
                tupleGroupInfosDescendants.UnionWith(tupleListDescendants);
                tupleGroupInfos4ColorAncestor.UnionWith(tupleList4Ancestor);
                
                // check if root person is removed from tree
                IPerson rootPerson = this.People.Get(p.ID);
                // A person that People can no longer find has been removed from the tree; the list
                // drives the custom-group step below.
                if (rootPerson == null)
                {
                    deletedRootPersons.Add(p.ID);                         
                }
            }

            var macroCommand = new FTM.Data.Commands.ColorCoding.ColorCodingMacroCommand(raiseGlobalRefresh);

            // Membership of these groups is rebuilt as the root plus every ancestor returned by
            // GetAncestors; a group whose root no longer exists is deleted instead.
            foreach (var group in tupleGroupInfos4Color)
            {
                IPerson root = this.People.Get((int)group.Item2);

                if (root != null)
                {
                    var ancestors = this.GetAncestors(root);
                    List<long> ids = new List<long>();
                    ids.Add(root.ID);
                    foreach (IPerson a in ancestors)
                    {
                        ids.Add(a.ID);
                    }

                    macroCommand.Add(new Commands.ColorCoding.CommandRecalculateColorGroup(_dbNext, group.Item1, ids));
                }
                else
                {
                    macroCommand.Add(new Commands.ColorCoding.CommandColorCodingDeleteGroup(_dbNext, group.Item1));
                }
            }

            // Four-color ancestor groups are rebuilt from the four lists GroupsForFourColor fills
            // for the root; this command is given the root person id (Item2) rather than the group
            // id.
            foreach (var group in tupleGroupInfos4ColorAncestor)
            {
                IPerson root = this.People.Get((int)group.Item2);

                if (root != null)
                {
                    List<long> sourcesRoot4Colors = new List<long>();
                    List<long> sourcesRootMothers = new List<long>();
                    List<long> sourcesRootFathers = new List<long>();
                    List<long> sourcesRootSons = new List<long>();

                    this.GroupsForFourColor(root, sourcesRoot4Colors, sourcesRootMothers, sourcesRootFathers, sourcesRootSons);

                    macroCommand.Add(new Commands.ColorCoding.CommandRecalculateFourColorGroup(_dbNext, group.Item2, sourcesRoot4Colors, sourcesRootMothers, sourcesRootFathers, sourcesRootSons));
                }
                else
                {
                    macroCommand.Add(new Commands.ColorCoding.CommandColorCodingDeleteGroup(_dbNext, group.Item1));
                }
            }

            // Descendant groups are rebuilt from the root's descendants plus the root itself, for
            // example root 5 with descendants 8 and 9 gives members 8, 9, 5.
            foreach (var group in tupleGroupInfosDescendants)
            {
                IPerson root = this.People.Get((int)group.Item2);

                if (root != null)
                {
                    var descendants = _people.DbManager.GetAllDescendants(root.ID);
                    descendants.Add(root.ID);

                    macroCommand.Add(new Commands.ColorCoding.CommandRecalculateColorGroup(_dbNext, group.Item1, descendants));
                }
                else
                {
                    macroCommand.Add(new Commands.ColorCoding.CommandColorCodingDeleteGroup(_dbNext, group.Item1));
                }
            }

            #region Custom Groups
            if (deletedRootPersons.Count > 0)
            {
                macroCommand.Add(new Commands.ColorCoding.CommandRecalculateCustomGroups(_dbNext, deletedRootPersons));
            }
            #endregion Custom Groups

            // Nothing is executed when no group was found and no person was deleted, so calling
            // this for uncolored persons has no effect.
            if (!macroCommand.IsEmpty)
            {
                CommandManager.Current.Execute(macroCommand);
            }
        }

        /// <summary>
        /// Decides whether attaching a relative needs a color-coding recalculation; update starts
        /// true, so any role other than the two checked always recalculates both persons.
        /// </summary>
        public void CheckPersonsColorCodingForAttachedPerson(IPerson targetPerson, IPerson attachedPerson, string role)
        {
            bool update = true;

            // For this role the recalculation is skipped only when the attached person is in no
            // descendant group and the target is in no four-color group; e.g. 0 descendant groups
            // and 2 four-color groups on the target still recalculates.
            if (KinshipRole.Neuterize(role) == "P")
            {
                var allGroups = NextDB.DbPersonGroupManager.GetGroupsForPerson(attachedPerson.ID, PersonGroupType.DescendantsColorGroup);

                // if attached person not in any descendant group
                if (allGroups.Count == 0)
                {
                    // get all four color groups for down person
                    var groups = NextDB.DbPersonGroupManager.GetGroupsForPerson(targetPerson.ID, PersonGroupType.FourColorGroup);

                    update = groups.Count > 0;
                }
            }
            else if (KinshipRole.Neuterize(role) == "C")
            {
                var allGroups = NextDB.DbPersonGroupManager.GetGroupsForPerson(attachedPerson.ID, PersonGroupType.FourColorGroup);

                // if attached person not in any four color group
                if (allGroups.Count == 0)
                {
                    var groups = NextDB.DbPersonGroupManager.GetGroupsForPerson(targetPerson.ID, PersonGroupType.DescendantsColorGroup);
                    update = groups.Count > 0;
                }
            }

            if (update)
            {
                CheckPersonsColorCoding(new List<IPerson>() { targetPerson, attachedPerson }, true);
            }
        }

        /// <summary>
        /// After a gender change, re-sorts the four-color groups of each root whose group contains
        /// the person; a null person does nothing.
        /// </summary>
        public void ChangeGender(IPerson person)
        {
            if (person != null)
            {
                var roots = NextDB.DbPersonGroupManager.RootPersonsInFourColorGroup(person.ID);

                // Each root gets its own macro command, so one change can execute several
                // commands.
                foreach (var rootId in roots)
                {
                    List<long> sourcesRoot4Colors = new List<long>();
                    List<long> sourcesRootMothers = new List<long>();
                    List<long> sourcesRootFathers = new List<long>();
                    List<long> sourcesRootSons = new List<long>();

                    var rootP = this.People.Get((int)rootId);
                    // If the root is gone, the source lists stay empty and the update command
                    // receives empty sources.
                    if (rootP != null)
                    {
                        this.GroupsForFourColor(rootP, sourcesRoot4Colors, sourcesRootMothers, sourcesRootFathers, sourcesRootSons);
                    }

                    List<long> targetRoot4Colors = new List<long>();
                    List<long> targetRootMothers = new List<long>();
                    List<long> targetRootFathers = new List<long>();
                    List<long> targetRootSons = new List<long>();

                    // The target lists are the classification currently stored in the database,
                    // while the source lists are freshly computed from the tree; the update
                    // command gets both.
                    NextDB.DbPersonGroupManager.GetGroupsForFourColor(rootId, targetRoot4Colors, targetRootMothers, targetRootFathers, targetRootSons);

                    CommandManager.Current.Execute(new Commands.ColorCoding.ColorCodingMacroCommand(new Commands.ColorCoding.CommandUpdateFourColorGroups(
                        NextDB, 
                        rootId, 
                        targetRoot4Colors, 
                        targetRootMothers, 
                        targetRootFathers, 
                        targetRootSons,                        
                        sourcesRoot4Colors, 
                        sourcesRootMothers, 
                        sourcesRootFathers, 
                        sourcesRootSons), ""));
                }
            }
        }
        
        /// <summary>
        /// Set four colors for all ancestors
        /// </summary>
        public void SetAllAncestorsFourColors(long rootPersonID, Tuple<Color, Color, Color, Color> colors)
        {
            // The looked-up person is passed on unchecked, so the id must belong to a person in
            // People.
            var rootPerson = this.People.Get((int)rootPersonID);

            SetAllAncestorsFourColors(rootPerson, colors);
        }

        /// <summary>
        /// Assigns, replaces or clears (colors null) the four colors for the root's ancestors,
        /// recording the previous colors so the command has both old and new values.
        /// </summary>
        public void SetAllAncestorsFourColors(IPerson rootPerson, Tuple<Color, Color, Color, Color> colors)
        {
            var colorList = this.NextDB.DbPersonGroupManager.ColorsForFourColorGroup(rootPerson.ID);
            Tuple<Color, Color, Color, Color> fourColorSource = null;
            // A previous color tuple is built only when exactly four colors are stored; any other
            // count is treated as no previous colors.
            if (colorList.Count == 4)
            {
                fourColorSource = new Tuple<Color, Color, Color, Color>(colorList[0], colorList[1], colorList[2], colorList[3]);
            }

            List<long> sourcesRoot4Colors = new List<long>();
            List<long> sourcesRootMothers = new List<long>();
            List<long> sourcesRootFathers = new List<long>();
            List<long> sourcesRootSons = new List<long>();

            this.GroupsForFourColor(rootPerson, sourcesRoot4Colors, sourcesRootMothers, sourcesRootFathers, sourcesRootSons);

            // Description choice: null colors gives the clear text; otherwise existing colors give
            // the change text; otherwise the add text. E.g. new colors with three stored colors
            // still reads as an add.
            string description = Resources.ColorCodingAddColor;

            if (colors == null)
            {
                description = Resources.ColorCodingClearColor;
            }
            else if (fourColorSource != null)
            {
                description = Resources.ColorCodingChangeColor;
            }

            CommandManager.Current.Execute(new Commands.ColorCoding.ColorCodingMacroCommand(new Commands.ColorCoding.Command4ColorAncestors(NextDB, rootPerson.ID,
                sourcesRoot4Colors, sourcesRootMothers, sourcesRootFathers, sourcesRootSons, colors, fourColorSource),
                   description));
        }

        /// <summary>
        /// Deleting goes through the command manager rather than straight to the group manager.
        /// </summary>
        public void DeleteGroup(long groupID)
        {
            CommandManager.Current.Execute(new Commands.ColorCoding.ColorCodingMacroCommand
                  (new Commands.ColorCoding.CommandColorCodingDeleteGroup(this.NextDB, groupID), ""));
        }

        /// <summary>
        /// Clears every color assignment in one command described with the change-all text.
        /// </summary>
        public void ResetPersonsColor()
        {
            CommandManager.Current.Execute(new Commands.ColorCoding.ColorCodingMacroCommand(new Commands.ColorCoding.CommandClearAllColors(this.NextDB),
                   Resources.CommandChangeColorCodingAll));
        }

        /// <summary>
        /// Materializes the lazy mapping so the person lookups happen now, once.
        /// </summary>
        public List<IPersonGroupInfo> GetGroups(long personID, System.Drawing.Color color)
        {
            var groups = NextDB.DbPersonGroupManager.GetGroups(personID, color);

            return MapGroups(groups).ToList();
        }
        /// <summary>
        /// Converts stored groups to group infos lazily; a group whose root is no longer in People
        /// is dropped unless it is a custom group, which is returned without a root.
        /// </summary>
        private IEnumerable<IPersonGroupInfo> MapGroups(List<Data.DF.DataObjectProvider.PersonGroup> personGroups)
        {
            foreach(Data.DF.DataObjectProvider.PersonGroup p in personGroups)
            {
                IPerson root = this.People.Get((int)p.RootPersonID);

                if (root != null)
                {
                    yield return new PersonGroupInfo(p, root);
                }
                else if (p.Type == GroupType.Custom)
                {
                    yield return new PersonGroupInfo(p);
                }
            }
        }

        /// <summary>
        /// Returns the lazy sequence unmaterialized, so each enumeration repeats the People lookups
        /// against the tree as it is then.
        /// </summary>
        public IEnumerable<IPersonGroupInfo> GetGroups(bool countPersons)
        {
            var groups = NextDB.DbPersonGroupManager.GetAllGroups(countPersons);

            return MapGroups(groups);
        }

        private List<Data.DF.DataObjectProvider.PersonGroup> GetAllGroups()
        {
            return NextDB.DbPersonGroupManager.GetAllGroups(false);
        }

        public IEnumerable<long> GetPersonsForGroup(long groupId)
        {
            return NextDB.DbPersonGroupManager.GetPersonsForGroup(groupId);   
        }        

        /// <summary>
        /// True when the group manager holds at least one object, whatever its group type.
        /// </summary>
        public bool IsAnyColorGroup()
        {
            return (NextDB.DbPersonGroupManager.ObjectsCount > 0);
        }

        /// <summary>
        /// Get Color Groups for person
        /// </summary>
        /// <param name="person">person</param>
        /// <returns>list of color group infos assigned to person</returns>
        public List<IColorGroupInfo> GetColorGroupsForPerson(IPerson person)
        {
            // Each returned color becomes one entry holding the groups for that person and color;
            // empty colors (Color.IsEmpty) are skipped.
            var colors = this.GetColorsForPerson(person.ID);

            List<IColorGroupInfo> colorGroups = new List<IColorGroupInfo>();

            foreach (var color in colors)
            {
                if (!color.IsEmpty)
                {
                    var groups = this.GetGroups(person.ID, color);
                    colorGroups.Add(new TaldaTor.Shared.ColorGroupInfo(color, person, groups));
                }
            }

            return colorGroups;
        }

        /// <summary>
        /// Writes directly to the group manager without a command.
        /// </summary>
        private void AddPersonToGroup(long groupID, long personID, GroupType groupType)
        {
            NextDB.DbPersonGroupManager.AddPersonToGroup(groupID, personID, groupType);
        }

        /// <summary>
        /// Remove person from all colors groups
        /// (when person is deleted from the tree)
        /// </summary>
        public void DeletePerson(long personID)
        {
            // Writes directly, outside the command manager.
            NextDB.DbPersonGroupManager.DeletePersonFromAllGroups(personID);            
        }

        /// <summary>
        /// Get all groups for person
        /// </summary>
        /// <param name="person"></param>
        /// <returns></returns>
        private List<Tuple<long, long, GroupType>> GroupsForPerson(IPerson person)
        {
            // Each tuple is (group id, person id, group type to store), built by recomputing
            // membership from the tree for every stored group.
            List<Tuple<long, long, GroupType>> groupIds = new List<Tuple<long, long, GroupType>>();

            var allGroups = GetAllGroups();

            // Groups whose root is missing are skipped, as are types with no case below, so custom
            // groups never match here.
            foreach (var group in allGroups)
            {
                IPerson rootPerson = this.People.Get((int)group.RootPersonID);

                if (rootPerson != null)
                {
                    switch (group.Type)
                    {
                        case GroupType.AncestorsColorGroup:
                            // Ancestry and descent are recomputed from the root for every such
                            // group, so the cost grows with the number of groups.
                            if (this.GetAncestors(rootPerson).Contains(person))
                            {
                                groupIds.Add(new Tuple<long, long, GroupType>(group.GroupID, person.ID, group.Type));
                            }

                            break;
                        case GroupType.DescendantsColorGroup:
                            if (this.GetDescendants(rootPerson).Contains(person))
                            {
                                groupIds.Add(new Tuple<long, long, GroupType>(group.GroupID, person.ID, group.Type));
                            }

                            break;
                        case GroupType.FourColorAncestorGroup:

                            List<long> sourcesRoot4Colors = new List<long>();
                            List<long> sourcesRootMothers = new List<long>();
                            List<long> sourcesRootFathers = new List<long>();
                            List<long> sourcesRootSons = new List<long>();

                            // The four lists are checked in the order root, mothers, fathers,
                            // sons; only the first list containing the person decides the stored
                            // subtype, so the person is added at most once per group.
                            this.GroupsForFourColor(rootPerson, sourcesRoot4Colors, sourcesRootMothers, sourcesRootFathers, sourcesRootSons);

                            if (sourcesRoot4Colors.Contains(person.ID))
                            {
                                groupIds.Add(new Tuple<long, long, GroupType>(group.GroupID, person.ID, GroupType.FourColorRootGroup));
                            }
                            else if (sourcesRootMothers.Contains(person.ID))
                            {
                                groupIds.Add(new Tuple<long, long, GroupType>(group.GroupID, person.ID, GroupType.FourColorMotherGroup));
                            }
                            else if (sourcesRootFathers.Contains(person.ID))
                            {
                                groupIds.Add(new Tuple<long, long, GroupType>(group.GroupID, person.ID, GroupType.FourColorFatherGroup));
                            }
                            else if (sourcesRootSons.Contains(person.ID))
                            {
                                groupIds.Add(new Tuple<long, long, GroupType>(group.GroupID, person.ID, GroupType.FourColorSonGroup));
                            }

                            break;
                    }
                }
            }

            return groupIds;
        }

        /// <summary>
        /// Adds the person to every group the tree says they belong to, writing directly to the
        /// group manager rather than through a command; People must be able to find the id.
        /// </summary>
        public void AddPersonToColorCodingDirect(long personID)
        {
            IPerson p = this.People.Get((int)personID);

            var groups = GroupsForPerson(p);

            foreach (var group in groups)
            {
                NextDB.DbPersonGroupManager.AddPersonToGroup(group.Item1, group.Item2, group.Item3);
            }            
        }
        public void RemovePersonFromColorCoding(long personID)
        {
            // The group ids are read before removal and passed to the command so it knows every
            // group the person left.
            var groupIds = NextDB.DbPersonGroupManager.GetGroups(personID);

            CommandManager.Current.Execute(new Commands.ColorCoding.ColorCodingMacroCommand
                   (new Commands.ColorCoding.CommandDeleteColorCodingPerson(NextDB, personID, groupIds), ""));
        }

        #region Custom groups
        /// <summary>
        /// Creates a custom group through the command manager and returns its id.
        /// </summary>
        public long SaveCustomGroup(List<long> persons, Color? color, string name)
        {
            Commands.ColorCoding.CommandCreateCustomGroup createGroupCommand = new Commands.ColorCoding.CommandCreateCustomGroup(NextDB, persons, color, name);

            CommandManager.Current.Execute(new Commands.ColorCoding.ColorCodingMacroCommand(createGroupCommand, ""));

            // The id is read from the command only after Execute has run it.
            return createGroupCommand.GroupId();
        }
        #endregion Custom groups

        #endregion Groups

        
        #region IKinshipManager  members    

        /// <summary>
        /// Plain forwarding to MyKinship; no null handling is added here.
        /// </summary>
        IKinship IKinshipManager.CalculateKinship(PersonID ego, PersonID other)
        {
            return MyKinship.CalculateKinship(ego, other);
        }

        async Task<IKinship> IKinshipManager.CalculateKinshipAsync(PersonID ego, PersonID other)
        {
            // Awaits MyKinship's asynchronous calculation; exceptions from it propagate to the
            // caller.
            return await MyKinship.CalculateKinshipAsync(ego, other);
        }

        IKinship[] IKinshipManager.CalculateKinships(PersonID ego, PersonID other)
        {
            return MyKinship.CalculateKinships(ego, other);
        }

        /// <summary>
        /// This and the following kinship queries cast to Kinship.Kinship, so a non-null kinship
        /// from any other IKinship implementation throws InvalidCastException; null returns null.
        /// </summary>
        IKinship[] IKinshipManager.GetKinshipPath(IKinship kinship, bool includeEgo)
        {
            if (kinship != null)
                return MyKinship.GetKinshipPath((Kinship.Kinship)kinship, includeEgo);
            return null;
        }
        IKinship[] IKinshipManager.GetKinshipSteps(IKinship kinship, bool includeEgo)
        {
            if (kinship != null)
                return MyKinship.GetKinshipSteps((Kinship.Kinship)kinship, includeEgo);
            return null;
        }
        object IKinshipManager.GetKinshipApex(IKinship kinship)
        {
            if (kinship != null)
                return MyKinship.GetKinshipApex((Kinship.Kinship)kinship);
            return null;
        }
        object IKinshipManager.GetKinshipPivot(IKinship kinship)
        {
            if (kinship != null)
                return MyKinship.GetKinshipPivot((Kinship.Kinship)kinship);
            return null;
        }
        object IKinshipManager.GetCommonRelative(IKinship kinship)
        {
            if (kinship != null)
                return MyKinship.GetCommonRelative((Kinship.Kinship)kinship);
            return null;
        }

        /// <summary>
        /// Null kinship yields degree 0 rather than an error, here and in GetCivilDegree.
        /// </summary>
        int IKinshipManager.GetCanonDegree(IKinship kinship)
        {
            if (kinship != null)
                return MyKinship.GetCanonDegree((Kinship.Kinship)kinship);
            return 0;
        }

        int IKinshipManager.GetCivilDegree(IKinship kinship)
        {
            if (kinship != null)
                return MyKinship.GetCivilDegree((Kinship.Kinship)kinship);
            return 0;
        }

        /// <summary>
        /// Decided from the kinship's Role alone; null gives false.
        /// </summary>
        bool IKinshipManager.IsAncestor(IKinship kinship)
        {
            return kinship != null && FTM.Data.Kinship.Kinship.IsAncestor(kinship.Role);
        }

        bool IKinshipManager.IsDescendant(IKinship kinship)
        {
            return kinship != null && FTM.Data.Kinship.Kinship.IsDescendant(kinship.Role);
        }

        /// <summary>
        /// Counts generations spanned by ego's line: start from the furthest descendant, then add
        /// the generations up to that person's furthest ancestor, plus one for the starting
        /// generation. E.g. if CountGenerations returns 3, the result is 4.
        /// </summary>
        int IKinshipManager.CountGenerations(PersonID ego, bool includeDescendants, bool includeAncestors)
        {
            int count = 1;

            try
            {
                // includeDescendants and includeAncestors are not used on this first path.
                var furthestDesc = MyKinship.GetFurthestDescendant(ego);
                if (furthestDesc != null)
                {
                    // ego is reassigned here, so if a later step throws, the fallback below counts
                    // from the furthest descendant, not the original ego.
                    ego = (furthestDesc._other as Kinship.PersonVertex).Person;
                }
                var furthestAsc = MyKinship.GetFurthestAncestor(ego);
                if (furthestAsc != null)
                {
                    count += MyKinship.CountGenerations(furthestAsc);
                }

                return count;
            }
            catch { }


            try
            {
                return MyKinship.CountGenerations(ego, includeDescendants, includeAncestors);
            }
            catch { }

            // Reached only when both attempts threw; count is still 1 then, because it changes
            // only at the line that adds generations, which is followed by a return.
            return count;
        }

        IKinship[] IKinshipManager.GetDescendants(PersonID ego)
        {
            return MyKinship.GetDescendants(ego);
        }

        IKinship[] IKinshipManager.GetAncestors(PersonID ego)
        {
            return MyKinship.GetAncestors(ego);
        }

        #endregion IKinshipManager  members
    }
}
