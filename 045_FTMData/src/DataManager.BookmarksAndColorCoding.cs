#pragma warning disable 1591

namespace FTM.Data
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Data;
  using System.Drawing;
  using System.Linq;

  using TaldaTor.Shared;
  using TaldaTor.Shared.Interfaces;

  using FTM.Data.DB;
  using FTM.Data.Kinship;
  using FTM.Data.NextDB;

  using FTM.Data.Commands.ColorCoding;

  using FTM.Shared;
  using FTM.Shared.Commands;
  using FTM.Shared.Utilities;
  using System.Windows.Forms;
  using FTM.Data.DF.DataObjectProvider;

  /// <summary>
  /// This is the Data Manager
  ///
  /// it is a facade for all interation with the underlying database layer
  /// together with a cache for Person, Family and Media objects
  /// </summary>
  public sealed partial class DataManager : IDataService, IDisposable, IMediaContainer, IGeneralCitationContainer, ITaskContainer, IKinshipManager, IManagersProvider, IFactContainer
  {
    # region Initialization and Construction

    /// <summary>
    /// We implement IDisposable to close the database after disposal
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// indicates whether the manager is disposed
    /// </summary>
    public bool IsDisposed
    {
      get { return _disposed; }
    }

    /// <summary>
    /// Dispose(bool disposing) executes in two distinct scenarios.
    /// If disposing equals true, the method has been called directly
    /// or indirectly by a user's code. Managed and unmanaged resources
    /// can be disposed.
    /// If disposing equals false, the method has been called by the
    /// runtime from inside the finalizer and you should not reference
    /// other objects. Only unmanaged resources can be disposed.
    /// </summary>
    /// <param name="disposing"></param>
    private void Dispose(bool disposing)
    {
      // Check to see if Dispose has already been called.
      if (disposing && !_disposed)
      {
        // Only the kinship reference is released. The flag makes a second call a no-op, and the
        // finalizer path with disposing false does nothing.
        _kinship = null;
        _disposed = true;
      }
    }

    public void ResetFilter()
    {
      _dbNext.ResetFilter();
    }

    /// <summary>
    /// indicates whether the underlyign db is readonly
    /// </summary>
    public bool IsReadOnly => _dbNext.Storage.IsReadOnly || _dbNext.IsPrivitized || _readOnly;

    /// <summary>
    /// The kinship manager used.
    /// </summary>
    public IKinshipManager Kinship => this;

    /// <summary>
    /// The kinship manager used.
    /// </summary>
    public IKinshipManager KinshipManager => this;

    #endregion

    #region BookmarkingMemoryMgmt

    /// <summary>
    /// A object containing all bookmarked people
    /// </summary>
    public IList<PersonID> BookmarkedPeople
    {
      get
      {
        // Bookmarks are person links to the "SYS_BOOKMARK" tag. When that tag does not exist the
        // result is null, not an empty list.
        IDbTag tag = _dbNext.DbTagManager.GetTag("SYS_BOOKMARK", NextDbUtil.Person);
        if (tag != null)
        {
          IEnumerable<IDbPerson> objs = _dbNext.DbTagLinkManager.GetAssociatedObjects<IDbPerson>(tag, NextDbUtil.Person);
          return objs.Select((p) => (PersonID)p.ID).ToList();
        }
        return null;
      }
    }

    /// <summary>
    /// does the person idetified by personID have a bookmark
    /// </summary>
    /// <param name="personID">The person ID</param>
    /// <returns>The result</returns>
    public bool DoesPersonHaveABookmark(int personID)
    {
      IDbTag tag = _dbNext.DbTagManager.GetTag("SYS_BOOKMARK", NextDbUtil.Person);
      // A missing bookmark tag counts as not bookmarked.
      return tag != null ? _dbNext.DbTagLinkManager.IsIdPresentAmongAssociatedObjects(tag, NextDbUtil.Person, personID) : false;
    }

    /// <summary>
    /// bookmarks a person based on the id
    /// </summary>
    /// <param name="personId">The person's id</param>
    public void AddBookmark(PersonID personId)
    {
      // An unknown ID or a missing tag makes this a no-op. The tag is never created here.
      IPerson person = People.Get(personId);
      if (person != null)
      {
        // People.Get must return an FtmPerson, otherwise this cast throws InvalidCastException.
        IDbPerson per = ((FtmPerson)person).Record;
        IDbTag tag = _dbNext.DbTagManager.GetTag("SYS_BOOKMARK", NextDbUtil.Person);
        if (tag != null)
        {
          _dbNext.DbTagLinkManager.AttachTag(per, tag);
        }
      }
    }

    /// <summary>
    /// undo bookmarking a person based on the id
    /// </summary>
    /// <param name="personId">The person's id</param>
    public void RemoveBookmark(PersonID personId)
    {
      // An unknown ID or a missing tag makes this a no-op.
      IPerson person = People.Get(personId);
      if (person != null)
      {
        IDbPerson per = ((FtmPerson)person).Record;
        IDbTag tag = _dbNext.DbTagManager.GetTag("SYS_BOOKMARK", NextDbUtil.Person);
        if (tag != null)
        {
          _dbNext.DbTagLinkManager.DetachTag(per, tag);
        }
      }
    }
    #endregion

    #region Color Codings
    /// <summary>
    /// Gets the person group's color given a person's ID
    /// </summary>
    /// <param name="personID">The person ID</param>
    /// <returns> the person group's color <see cref="Color"/></returns>
    public Color? GetColorForPerson(long personID)
    {
      return _dbNext.DbPersonGroupManager.ColorForGroup(personID, PersonGroupType.Self);
    }

    /// <summary>
    /// Gets the ancestor group's color given a person's ID
    /// </summary>
    /// <param name="personID">The person ID</param>
    /// <returns> the ancestor group's color <see cref="Color"/></returns>
    public Color? GetColorForAncestors(long personID)
    {
      return _dbNext.DbPersonGroupManager.ColorForGroup(personID, PersonGroupType.Ancestor);
    }

    /// <summary>
    /// Gets the descendant group's color given a person's ID
    /// </summary>
    /// <param name="personID">The person ID</param>
    /// <returns> the descendant group's color <see cref="Color"/></returns>
    public Color? GetColorForDescenders(long personID)
    {
      return _dbNext.DbPersonGroupManager.ColorForGroup(personID, PersonGroupType.Descendant);
    }

    /// <summary>
    /// Gets the four colors given a person's ID
    /// </summary>
    /// <param name="personID">The person ID</param>
    /// <returns> the four colors <see cref="Tuple{Color, Color, Color, Color}"/></returns>
    public Tuple<Color, Color, Color, Color> GetFourColorsForPerson(long personID)
    {
      List<Color> result = _dbNext.DbPersonGroupManager.ColorsForFourColorGroup(personID);
      // Fewer than four colors gives null rather than a partial tuple. With more than four, only
      // the first four are used.
      if (result.Count < 4)
      {
        return null;
      }
      return new Tuple<Color, Color, Color, Color>(result[0], result[1], result[2], result[3]);
    }

    /// <summary>
    /// Get all colors for the given person
    /// </summary>
    /// <param name="personID">The person's ID</param>
    /// <returns>A list of colors or null if none</returns>
    public List<Color> GetColorsForPerson(int personID)
    {
      // Null or an empty list is passed through unchanged. Otherwise Color.Empty entries are
      // dropped, so [Red, Empty, Blue] becomes [Red, Blue], and a list of only empty colors
      // becomes empty rather than null.
      List<Color> result = _dbNext.DbPersonGroupManager.GetColorsForPerson(personID);
      if (result == null || result.Count == 0)
        return result;

      return result.Where(c => !c.IsEmpty).ToList();
    }

    /// <summary>
    /// Set the given color to the self group of person
    /// </summary>
    /// <param name="personID">The person's ID</param>
    /// <param name="color">The color to set or null to clear color for group</param>
    public void SetColorForPerson(long personID, Color? color)
    {
      // The current color is read before the command is built so the command can restore it on
      // undo. It also picks the label: Clear when color is null, Change when a color existed, Add
      // otherwise.
      Color? originalColor = _dbNext.DbPersonGroupManager.ColorForGroup(personID, PersonGroupType.Self);
      IPerson person = People.Get((int)personID);
      string commandText = Properties.Resources.ColorCodingAddColor;
      if (!color.HasValue)
        commandText = Properties.Resources.ColorCodingClearColor;
      else if(originalColor.HasValue)
        commandText = Properties.Resources.ColorCodingChangeColor;
      // Wrapping the change in a macro command makes it one undoable step.
      CommandManager.Current.Execute(new ColorCodingMacroCommand(new CommandSetColorForPerson(_dbNext, personID, color, originalColor), commandText));
    }

    /// <summary>
    /// Color all ancestors to a given color
    /// </summary>
    /// <param name="rootPersonID">The person's ID</param>
    /// <param name="color">The color or null to clear</param>
    public void ColorAllAncestors(long rootPersonID, Color? color)
    {
      // The ID must resolve to a person, because the overload reads rootPerson.ID without a null
      // check.
      IPerson rootPerson = People.Get((int)rootPersonID);
      ColorAllAncestors(rootPerson, color);
    }

    /// <summary>
    /// Color all ancestors to a given color
    /// </summary>
    /// <param name="rootPerson">The person</param>
    /// <param name="color">The color or null to clear</param>
    public void ColorAllAncestors(IPerson rootPerson, Color? color)
    {
      // The root is listed first, followed by every ancestor, so the root is colored along with
      // its line.
      List<long> personIDs = new List<long>();
      personIDs.Add(rootPerson.ID);
      foreach (IPerson p in GetAncestors(rootPerson))
      {
        personIDs.Add(p.ID);
      }
      // The original color comes from the root's ancestor group only, and it serves both undo and
      // the label choice.
      Color? originalColor = _dbNext.DbPersonGroupManager.ColorForGroup(rootPerson.ID, PersonGroupType.Ancestor);
      string commandText = Properties.Resources.ColorCodingAddColor;
      if (!color.HasValue)
        commandText = Properties.Resources.ColorCodingClearColor;
      else if (originalColor.HasValue)
        commandText = Properties.Resources.ColorCodingChangeColor;
      CommandManager.Current.Execute(new ColorCodingMacroCommand(new CommandColorAllAncestors(_dbNext, personIDs, rootPerson.ID, color, originalColor), commandText));
    }

    /// <summary>
    /// Color all descendants to a given color
    /// </summary>
    /// <param name="rootPersonID">The person's ID</param>
    /// <param name="color">The color or null to clear</param>
    public void ColorAllDescenders(long rootPersonID, Color? color)
    {
      // The ID must resolve to a person, because the overload reads rootPerson.ID without a null
      // check.
      IPerson rootPerson = People.Get((int)rootPersonID);
      ColorAllDescenders(rootPerson, color);
    }

    /// <summary>
    /// Color all descendants to a given color
    /// </summary>
    /// <param name="rootPerson">The person</param>
    /// <param name="color">The color or null to clear</param>
    public void ColorAllDescenders(IPerson rootPerson, Color? color)
    {
      // The root is listed first. Descendants come from GetDescendantsForColorCoding rather than a
      // general descendant query.
      List<long> personIDs = new List<long>();
      personIDs.Add(rootPerson.ID);
      foreach (IPerson p in GetDescendantsForColorCoding(rootPerson))
      {
        personIDs.Add(p.ID);
      }
      Color? originalColor = _dbNext.DbPersonGroupManager.ColorForGroup(rootPerson.ID, PersonGroupType.Descendant);
      string commandText = Properties.Resources.ColorCodingAddColor;
      if (!color.HasValue)
        commandText = Properties.Resources.ColorCodingClearColor;
      else if (originalColor.HasValue)
        commandText = Properties.Resources.ColorCodingChangeColor;
      CommandManager.Current.Execute(new ColorCodingMacroCommand(new CommandColorAllDescendants(_dbNext, personIDs, rootPerson.ID, color, originalColor), commandText));
    }

    /// <summary>
    /// Get groupFF, groupFM, groupMF, groupMM groups
    /// </summary>
    /// <param name="rootPerson">The root person</param>
    /// <param name=" groupFFIDs">The four color group ff ids</param>
    /// <param name=" groupFMIDs">The four color group fm ids</param>
    /// <param name=" groupMFIDs">The four color group mf ids</param>
    /// <param name=" groupMMIDs">The four color group mm ids</param>
    private void GroupsForFourColor(IPerson rootPerson, List<long> groupFFIDs, List<long> groupFMIDs, List<long> groupMFIDs, List<long> groupMMIDs)
    {
      // A null root leaves all four lists unchanged.
      if (rootPerson == null)
      {
        return;
      }
      // Root and father go into the FF list together with the paternal grandfather's line. The
      // mother goes into MF with the maternal grandfather's line, while FM and MM hold only the
      // grandmothers' lines. All four lists are caller-owned and only appended to.
      groupFFIDs.Add(rootPerson.ID);
      IPerson father = rootPerson.Father;
      if (father != null)
      {
        groupFFIDs.Add(father.ID);
        IPerson grandFatherPaternal = father.Father;
        if (grandFatherPaternal != null)
        {
          groupFFIDs.Add(grandFatherPaternal.ID);
          foreach (IPerson p in GetAncestors(grandFatherPaternal))
          {
            groupFFIDs.Add(p.ID);
          }
        }
        IPerson grandMotherPaternal = father.Mother;
        if (grandMotherPaternal != null)
        {
          groupFMIDs.Add(grandMotherPaternal.ID);
          foreach (IPerson p in GetAncestors(grandMotherPaternal))
          {
            groupFMIDs.Add(p.ID);
          }
        }
      }
      IPerson mother = rootPerson.Mother;
      if (mother != null)
      {
        groupMFIDs.Add(mother.ID);
        IPerson grandFatherMaternal = mother.Father;
        if (grandFatherMaternal != null)
        {
          groupMFIDs.Add(grandFatherMaternal.ID);
          foreach (IPerson p in GetAncestors(grandFatherMaternal))
          {
            groupMFIDs.Add(p.ID);
          }
        }
        IPerson grandMotherMaternal = mother.Mother;
        if (grandMotherMaternal != null)
        {
          groupMMIDs.Add(grandMotherMaternal.ID);
          foreach (IPerson p in GetAncestors(grandMotherMaternal))
          {
            groupMMIDs.Add(p.ID);
          }
        }
      }
    }

    /// <summary>
    /// Update an existing custom color coding
    /// </summary>
    /// <param name="groupID">The group's ID</param>
    /// <param name="color">The group's color</param>
    /// <param name="name">The group's name</param>
    public void UpdateCustomGroup(long groupID, Color? color, string name)
    {
      // Delegates with persons set to null, passing only the color and name.
      UpdateCustomGroup(groupID, null, color, name);
    }

    /// <summary>
    /// Update an existing custom color coding
    /// </summary>
    /// <param name="groupID">The group's ID</param>
    /// <param name="persons">The group's persons</param>
    /// <param name="color">The group's color</param>
    /// <param name="name">The group's name</param>
    public void UpdateCustomGroup(long groupID, List<long> persons, Color? color, string name)
    {
      // Custom group updates run with an empty command text.
      CommandManager.Current.Execute(new ColorCodingMacroCommand(new CommandUpdateCustomGroup(_dbNext, groupID, persons, color, name), ""));
    }

    /// <summary>
    /// Check person's color coding, when the person from the temp extension tree is saved into database.
    /// Now we need to check if we should add it into the color coding group
    /// </summary>
    /// <param name="persons">The temp added persons</param>
    public void CheckPersonsColorCoding(List<IPerson> persons)
    {
      CheckPersonsColorCoding(persons, true);
    }

    /// <summary>
    /// Check if the person is in 4 color, ancestor or descendant groups. We will add it into the group if so
    /// </summary>
    /// <param name="person">The person to be added</param>
    /// <param name="targetPerson">The person to be compared</param>
    /// <param name="role">The relation between targetPerson and person</param>
    private void AddPersonColorCodingInternal(IPerson person, IPerson targetPerson, string role)
    {
      // Each entry is (group ID, person ID, group type). The group lists are loaded into HashSets
      // so duplicate rows from the manager yield only one entry per group.
      List<Tuple<long, long, GroupType>> toSave = new List<Tuple<long, long, GroupType>>();
      HashSet<Tuple<long, long>> groupsAncestors = new HashSet<Tuple<long, long>>(_dbNext.DbPersonGroupManager.GetGroupsForPerson(targetPerson.ID, PersonGroupType.Ancestor));
      List<Tuple<long, long, long>> fourColorsTemp = _dbNext.DbPersonGroupManager.GetGroupsForPersonFourColors(targetPerson.ID);
      HashSet<Tuple<long, long, long>> fourColors = new HashSet<Tuple<long, long, long>>(fourColorsTemp);
      HashSet<Tuple<long, long>> groupsDescendants = new HashSet<Tuple<long, long>>(_dbNext.DbPersonGroupManager.GetGroupsForPerson(targetPerson.ID, PersonGroupType.Descendant));
      #region get relation
      // Role "P" copies targetPerson's ancestor and four-color memberships to the new person, "C"
      // copies only descendant memberships, and "E" copies ancestor and four-color memberships
      // with the remapping below. Any other role adds nothing, and a null role throws here.
      if (role.Equals("P"))
      {
        //Ancestor
        foreach (Tuple<long, long> pair in groupsAncestors)
        {
          toSave.Add(new Tuple<long, long, GroupType>(pair.Item1, person.ID, GroupType.Ancestor));
        }
        //4colors
        foreach (Tuple<long, long, long> pair in fourColors)
        {
          IPerson rootPerson = People.Get((int)pair.Item2);
          if (rootPerson == null)
          {
            continue;
          }
          // These are reference comparisons, so they only match when People.Get returns the same
          // instance that the caller passed as targetPerson.
          if (rootPerson == targetPerson)
          {
            // targetPerson is root person
            if (person.Sex == Sex.Male)
              toSave.Add(new Tuple<long, long, GroupType>(pair.Item1, person.ID, GroupType.ColorGroup_B2B));
            else
              toSave.Add(new Tuple<long, long, GroupType>(pair.Item1, person.ID, GroupType.ColorGroup_F2F));
          }
          else if (targetPerson.GetChildren().FirstOrDefault((c) => c.Person == rootPerson) != null)
          {
            // targetPerson is root person's parent
            if (targetPerson.Sex == Sex.Male)
            {
              if (person.Sex == Sex.Male)
                toSave.Add(new Tuple<long, long, GroupType>(pair.Item1, person.ID, GroupType.ColorGroup_FF));
              else
                toSave.Add(new Tuple<long, long, GroupType>(pair.Item1, person.ID, GroupType.ColorGroup_B2B));
            }
            else
            {
              if (person.Sex == Sex.Male)
                toSave.Add(new Tuple<long, long, GroupType>(pair.Item1, person.ID, GroupType.ColorGroup_MM));
              else
                toSave.Add(new Tuple<long, long, GroupType>(pair.Item1, person.ID, GroupType.ColorGroup_F2F));
            }
          }
          else
          {
            // keep it same
            toSave.Add(new Tuple<long, long, GroupType>(pair.Item1, person.ID, (GroupType)pair.Item3));
          }
        }
      }
      else if (role.Equals("C"))
      {
        //Descendant
        foreach (Tuple<long, long> pair in groupsDescendants)
        {
          toSave.Add(new Tuple<long, long, GroupType>(pair.Item1, person.ID, GroupType.Descendant));
        }
      }
      else if (role.Equals("E"))
      {
        //Ancestor
        foreach (Tuple<long, long> pair in groupsAncestors)
        {
          // Ancestor groups whose root is targetPerson itself, or whose root no longer resolves,
          // are skipped for role "E".
          IPerson rootPerson = People.Get((int)pair.Item2);
          if (rootPerson == null || rootPerson == targetPerson)
          {
            continue;
          }
          toSave.Add(new Tuple<long, long, GroupType>(pair.Item1, person.ID, GroupType.Ancestor ));
        }
        //4colors
        foreach (Tuple<long, long, long> pair in fourColors)
        {
          IPerson rootPerson = People.Get((int)pair.Item2);
          if (rootPerson == null)
          {
            continue;
          }
          GroupType newType = GroupType.None;
          // The branches are tested in order and the first match wins. A target that is both
          // root's father and root's mother's mother gets B2B, and the grandfather branches are
          // reached only when no closer relation matched.
          if (rootPerson.Father == targetPerson || rootPerson.Mother?.Mother == targetPerson)
          {
            // targetPerson is root's father or maternal grandmother
            // add to back2back group
            newType = GroupType.ColorGroup_B2B;
          }
          else if (rootPerson.Mother == targetPerson || rootPerson.Father?.Mother == targetPerson)
          {
            // targetPerson is root's mother or paternal grandmother
            // add to forehead2forehead group
            newType = GroupType.ColorGroup_F2F;
          }
          else if (rootPerson.Father?.Father == targetPerson)
          {
            // targetPerson is root's paternal grandfather
            newType = GroupType.ColorGroup_MM;
          }
          else if (rootPerson.Mother?.Father == targetPerson)
          {
            // targetPerson is root's maternal grandfather
            newType = GroupType.ColorGroup_FF;
          }
          else
          {
            // keep it same
            if (rootPerson != targetPerson)
                  newType = (GroupType)pair.Item3;
          }
          if (newType != GroupType.None)
            toSave.Add(new Tuple<long, long, GroupType>(pair.Item1, person.ID, newType));
        }
        //Descendant
        // none
      }
      #endregion
      // The command is executed only when at least one membership was found, so an unmatched
      // person adds no empty step to the undo history.
      if (toSave.Count > 0)
      {
        // All memberships for the person go into one CommandAddToColorCoding, so a single undo
        // reverts them together.
        ColorCodingMacroCommand macroCommand = new ColorCodingMacroCommand(false);
        macroCommand.Add(new CommandAddToColorCoding(_dbNext, person.ID, toSave));
        CommandManager.Current.Execute(macroCommand);
      }
    }

    /// <summary>
    /// Check if the person is in 4 color, ancestor or descendant groups. We will add it into the group if so
    /// </summary>
    /// <param name="person">The person to be added</param>
    /// <param name="family">The person's family node</param>
    /// <param name="role">The relation between targetPerson and person</param>
    public void AddPersonColorCoding(IPerson person, FamilyInfo family, string role)
    {
      // family is dereferenced here, so it must not be null. The null-conditional reads below only
      // guard a missing Union.
      IPerson targetPerson = family.FocusPerson;
      if (role.Equals("C"))
      {
        if (targetPerson != null)
        {
          AddPersonColorCodingInternal(person, targetPerson, "C");
        }
        // For a child, the descendant groups of both union partners also apply. A partner equal to
        // the focus person is skipped so the same groups are not queued twice.
        IPerson spouseOrParent = family?.Union?.Primary;
        if (spouseOrParent != null)
        {
          if (spouseOrParent != targetPerson)
            AddPersonColorCodingInternal(person, spouseOrParent, "C");
        }
        spouseOrParent = family?.Union?.Secondary;
        if (spouseOrParent != null)
        {
          if (spouseOrParent != targetPerson)
            AddPersonColorCodingInternal(person, spouseOrParent, "C");
        }
      }
      else
      {
        // For every other role only the focus person's groups are considered.
        if (targetPerson != null)
        {
          AddPersonColorCodingInternal(person, targetPerson, role);
        }
      }
    }
    #endregion
  }
}
