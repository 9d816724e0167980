/*
 * Stores person groups in SQLite as one master table, PersonGroup, which holds each group's name,
 * type, ARGB color, root person and four subgroup IDs, plus one table PersonGroup{ID} per group
 * that lists member person IDs. A four-color family is a master row whose four subgroup columns
 * point at FourColorSubgroups rows, each with its own member table, so queries on a family join or
 * union those four tables. Methods that delete or update first copy master rows into temporary
 * Restore_{id} tables and member tables into Restore_{id}_{groupID}, and RestoreAllGroups copies
 * them back. Each method runs its SQL inside ExecuteCommandSync and swallows exceptions, returning
 * whatever it had gathered so far.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Text;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.Utils;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    /// <summary>
    /// Implements IPersonGroupProvider on top of the base SQLite provider; TableName feeds the base
    /// class and the master-table queries, while member tables are always addressed by appending a
    /// group ID to PersonGroup.
    /// </summary>
    internal class SQLitePersonGroupProvider : SQLiteDataObjectProvider, IPersonGroupProvider
    {
        /// <summary>
        /// Makes sure the master table exists and that every group already listed in it has a
        /// member table, so later queries against PersonGroup{ID} find one. Any error here is
        /// swallowed, so construction succeeds even when the schema step did not run.
        /// </summary>
        public SQLitePersonGroupProvider(ISQLiteDatabaseManager databaseManager)
            : base(databaseManager)
        {
            try
            {
                ExecuteCommandSync(conn =>
                {
                    // A null connection skips the schema setup entirely; the same guard opens most
                    // of the query methods below.
                    if (conn == null) { return; }

                    using (var command = conn.CreateCommand())
                    {
                        // Color holds Color.ToArgb() as a signed integer. RootPersonID and the
                        // four Subgroup columns are nullable, and the readers below turn a NULL
                        // RootPersonID into 0.
                        command.CommandText = $"CREATE TABLE IF NOT EXISTS PersonGroup (ID integer PRIMARY KEY AUTOINCREMENT, Name nvarchar(255), Type integer DEFAULT 0, Color integer NULL, RootPersonID integer NULL, SubgroupFFID integer NULL, SubgroupFMID integer NULL, SubgroupMFID integer NULL, SubgroupMMID integer NULL);";
                        command.ExecuteNonQuery();

                        // IDs are read after the CREATE, so a brand-new database has no rows and
                        // creates no member tables here.
                        var selectCmd = $"SELECT ID FROM {TableName};";

                        using (var selectCommand = conn.CreateCommand())
                        {
                            selectCommand.CommandText = selectCmd;
                            using (var reader = selectCommand.ExecuteReader())
                            {
                                if ((reader != null) && reader.HasRows)
                                {
                                    while (reader.Read())
                                    {
                                        var groupID = reader.GetInt32(0);
                                        // The outer command is reused for each CREATE while the
                                        // select reader stays open. IF NOT EXISTS leaves existing
                                        // member tables and their rows alone; for master IDs 3 and
                                        // 7 this makes sure PersonGroup3 and PersonGroup7 exist.
                                        command.CommandText =
                                            $"CREATE TABLE IF NOT EXISTS PersonGroup{groupID}  (ID INTEGER PRIMARY KEY);";
                                        command.ExecuteNonQuery();
                                    }
                                }
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Name of the master table. Member tables share this text as a prefix followed by the
        /// group ID, though the queries below spell PersonGroup out literally.
        /// </summary>
        public override string TableName
        {
            get
            {
                return "PersonGroup";
            }
        }

        /// <summary>
        /// Column defaults for a new master row: an empty name, type 0, no color, and 0 rather than
        /// NULL for the root and the four subgroup IDs.
        /// </summary>
        protected override IDictionary<string, object> DefaultValues()
        {
            return new Dictionary<string, object>
            {
                { "Name", "" },
                { "Type", 0 },
                { "Color", null },
                { "RootPersonID", 0 },
                { "SubgroupFFID", 0 },
                { "SubgroupFMID", 0 },
                { "SubgroupMFID", 0 },
                { "SubgroupMMID", 0 }                
            };
        }

        /// <summary>
        /// Returns the RootPersonID of every group whose Type column equals 5, whose root is not
        /// personID and whose member table contains personID. Each candidate costs one extra count
        /// query on its member table. A NULL root is reported as 0, and the same root can appear
        /// more than once when several matching groups share it.
        /// </summary>
        public List<long> RootPersonsInFourColorGroup(long personID)
        {
            var result = new List<long>();
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null) { return; }

                    var selectCmd = $"SELECT ID, RootPersonID, Name FROM {TableName} WHERE RootPersonID != {personID} AND Type == {5};";

                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText = selectCmd;
                        using (var reader = command.ExecuteReader())
                        {
                            if ((reader != null) && reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    // The root is read as a 32-bit integer and widened; a NULL
                                    // column leaves it at 0.
                                    long rootPersonID = 0;
                                    if (!reader.IsDBNull(1))
                                    {
                                        rootPersonID = reader.GetInt32(1);
                                    }
                                    long personsCount = 0;

                                    var groupID = reader.GetInt32(0);
                                    var personCountCmd = $"SELECT count() FROM PersonGroup{groupID} WHERE ID = {personID};";

                                    using (var selectCommand = conn.CreateCommand())
                                    {
                                        selectCommand.CommandText = personCountCmd;
                                        var count = selectCommand.ExecuteScalar();
                                        // ExecuteScalar may yield null or DBNull; either one
                                        // leaves personsCount at 0, so the group is skipped.
                                        if ((count != null) && !DBNull.Value.Equals(count))
                                        {
                                            personsCount = count.ToInt64();
                                        }
                                        if (personsCount > 0)
                                        {
                                            result.Add(rootPersonID);
                                        }
                                    }
                                }
                                reader.Close();
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Lists the groups, family parents excluded, that are drawn in the given color and contain
        /// personID, each as a PersonGroup with a display type and a member count. The color is
        /// matched on its exact ToArgb value, and a row with a NULL Color never equals it, so
        /// uncolored groups are never returned.
        /// </summary>
        public List<PersonGroup> GetGroups(long personID, Color color)
        {
            var result = new List<PersonGroup>();
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null) { return; }

                    var selectCmd = $"SELECT ID, Color, Type, RootPersonID, Name FROM {TableName} WHERE Color = {color.ToArgb()} AND Type != {(long)PersonGroupType.FourColorAncestors};";

                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText = selectCmd;
                        using (var reader = command.ExecuteReader())
                        {
                            if ((reader != null) && reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    var type = (PersonGroupType)reader.GetInt32(2);
                                    long rootPersonID = 0;
                                    if (!reader.IsDBNull(3))
                                    {
                                        rootPersonID = reader.GetInt32(3);
                                    }
                                    long personsCount = 0;

                                    var groupID = reader.GetInt32(0);
                                    // Color.Empty stands for a NULL Color column.
                                    var groupColor = Color.Empty;
                                    if (!reader.IsDBNull(1))
                                    {
                                        groupColor = Color.FromArgb(reader.GetInt32(1));
                                    }

                                    var personCountCmd = $"SELECT count() FROM PersonGroup{groupID} WHERE ID = {personID};";

                                    using (var selectCommand = conn.CreateCommand())
                                    {
                                        selectCommand.CommandText = personCountCmd;
                                        var count = selectCommand.ExecuteScalar();
                                        if ((count != null) && !DBNull.Value.Equals(count))
                                        {
                                            personsCount = count.ToInt64();
                                        }
                                        // Membership only decides whether the group is reported;
                                        // the count is then replaced by the total number of rows
                                        // in the member table. If that second scalar is null,
                                        // personsCount keeps the 1 from the membership check.
                                        if (personsCount > 0)
                                        {
                                            // calculate personscount on group
                                            var groupCountCmd = $"SELECT count() FROM PersonGroup{groupID};";
                                            selectCommand.CommandText = groupCountCmd;
                                            count = selectCommand.ExecuteScalar();
                                            if ((count != null) && !DBNull.Value.Equals(count))
                                            {
                                                personsCount = count.ToInt64();
                                            }

                                            if (personsCount > 0)
                                            {
                                                var group = new PersonGroup();
                                                // Any type without a case below keeps the Custom
                                                // default, and only a Custom row has its Name read;
                                                // other types leave Name unset.
                                                var currentType = TaldaTor.Shared.Interfaces.GroupType.Custom;
                                                switch (type)
                                                {
                                                    case PersonGroupType.Custom:
                                                        group.Name = reader.GetString(4);
                                                        break;
                                                    case PersonGroupType.SinglePerson:
                                                        currentType = TaldaTor.Shared.Interfaces.GroupType.SinglePerson;
                                                        break;
                                                    case PersonGroupType.Ancestors:
                                                        currentType = TaldaTor.Shared.Interfaces.GroupType.Ancestors;
                                                        // Ancestors and Descenders report one less than the
                                                        // table size, the same rule CountPersonsInGroup
                                                        // applies: a table of 6 IDs is reported as 5.
                                                        personsCount--;
                                                        break;
                                                    case PersonGroupType.Descenders:
                                                        currentType = TaldaTor.Shared.Interfaces.GroupType.Descenders;
                                                        personsCount--;
                                                        break;
                                                    case PersonGroupType.FourColorSubgroups:
                                                        // get what type of four color subgroup, if family, then decrement person count by 1.
                                                        using (var cmd = conn.CreateCommand())
                                                        {
                                                            // Looks up the family parent that shares this
                                                            // subgroup's root, to learn which slot, FF, FM, MF
                                                            // or MM, this group fills. Only the first parent row
                                                            // is read; with no parent row the type stays Custom.
                                                            cmd.CommandText =
                                                                $"SELECT SubgroupFFID, SubgroupFMID, SubgroupMFID, SubgroupMMID FROM {TableName} WHERE RootPersonID = {rootPersonID} AND Type = {(long)PersonGroupType.FourColorAncestors};";

                                                            using (var subReader = cmd.ExecuteReader())
                                                            {
                                                                if ((subReader != null) && subReader.HasRows)
                                                                {
                                                                    if (subReader.Read())
                                                                    {
                                                                        // When the queried person is the root of the family,
                                                                        // the FF entry stands for the whole family: the
                                                                        // count becomes the number of distinct IDs across
                                                                        // all four subgroup tables. For example, tables of
                                                                        // 4, 4, 3 and 3 IDs that share only the root give a
                                                                        // union of 11.
                                                                        if (subReader.GetInt32(0) == groupID)
                                                                        {
                                                                            currentType = TaldaTor.Shared.Interfaces.GroupType.FourColorFF;
                                                                            if (rootPersonID == personID)
                                                                            {
                                                                                using (var cmd3 = conn.CreateCommand())
                                                                                {
                                                                                    cmd3.CommandText = $"SELECT COUNT() FROM (SELECT ID FROM PersonGroup{subReader.GetInt32(0)} UNION SELECT ID FROM PersonGroup{subReader.GetInt32(1)} UNION SELECT ID FROM PersonGroup{subReader.GetInt32(2)} UNION SELECT ID FROM PersonGroup{subReader.GetInt32(3)});";
                                                                                    count = cmd3.ExecuteScalar();
                                                                                    if ((count != null) && !DBNull.Value.Equals(count))
                                                                                    {
                                                                                        personsCount = count.ToInt64();
                                                                                    }
                                                                                }
                                                                            }
                                                                            // One is subtracted for FF in either case, so the
                                                                            // union example above is reported as 10. FM, MF and
                                                                            // MM entries keep the full size of their own table.
                                                                            personsCount--;
                                                                        }
                                                                        else if (subReader.GetInt32(1) == groupID)
                                                                        {
                                                                            currentType = TaldaTor.Shared.Interfaces.GroupType.FourColorFM;
                                                                        }
                                                                        else if (subReader.GetInt32(2) == groupID)
                                                                        {
                                                                            currentType = TaldaTor.Shared.Interfaces.GroupType.FourColorMF;
                                                                        }
                                                                        else if (subReader.GetInt32(3) == groupID)
                                                                        {
                                                                            currentType = TaldaTor.Shared.Interfaces.GroupType.FourColorMM;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        break;
                                                }

                                                // GroupID, RootPersonID and groupColor come straight
                                                // from the master row, while PersonsCount is the
                                                // adjusted figure computed above.
                                                group.Type = currentType;
                                                group.groupColor = groupColor;
                                                group.GroupID = groupID;
                                                group.RootPersonID = rootPersonID;
                                                group.PersonsCount = personsCount;

                                                result.Add(group);
                                            }
                                        }
                                    }
                                }
                                reader.Close();
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Returns the person IDs stored for a group. For a FourColorAncestors row the four
        /// subgroup tables are combined with UNION, which drops duplicates, so someone listed in
        /// several slots appears once; for any other type only PersonGroup{groupID} is read. An
        /// unknown group ID gives an empty list.
        /// </summary>
        public List<long> GetPersonsForGroup(long groupID)
        {
            var persons = new List<long>();
            try
            {
                ExecuteCommandSync(conn =>
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = $"SELECT Type, SubgroupFFID, SubgroupFMID, SubgroupMFID, SubgroupMMID FROM {TableName} WHERE ID = {(int)groupID};";
                        using (var reader = cmd.ExecuteReader())
                        {
                            if ((reader != null) && reader.HasRows)
                            {
                                if (reader.Read())
                                {
                                    string queryString;
                                    var groupType = reader.GetInt32(0);
                                    if (groupType != (int)PersonGroupType.FourColorAncestors)
                                    {
                                        queryString = $"SELECT ID FROM PersonGroup{groupID};";
                                    }
                                    else
                                    {
                                        // Reader columns 1 to 4 hold the FF, FM, MF and MM
                                        // subgroup IDs of the family row.
                                        queryString = $"SELECT ID FROM PersonGroup{reader.GetInt32(1)} UNION SELECT ID FROM PersonGroup{reader.GetInt32(2)} UNION SELECT ID FROM PersonGroup{reader.GetInt32(3)} UNION SELECT ID FROM PersonGroup{reader.GetInt32(4)};";
                                    }

                                    using (var selectCommand = conn.CreateCommand())
                                    {
                                        selectCommand.CommandText = queryString;
                                        using (var groupReader = selectCommand.ExecuteReader())
                                        {
                                            if ((groupReader != null) && groupReader.HasRows)
                                            {
                                                while (groupReader.Read())
                                                {
                                                    persons.Add(groupReader.GetInt32(0));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
            return persons;
        }

        // get groups with exception of four-color-ancestors. 
        public List<long> GetGroups(long personID)
        {
            // Returns the IDs of every group except family parents that contains personID without
            // having that person as its root. Groups with a NULL root are treated as rooted at 0.
            var result = new List<long>();
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null) { return; }

                    var selectCmd = $"SELECT ID, RootPersonID FROM {TableName} WHERE Type != {(long)PersonGroupType.FourColorAncestors};";

                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = selectCmd;
                        using (var reader = cmd.ExecuteReader())
                        {
                            if ((reader != null)
                                && reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    var groupID = reader.GetInt32(0);
                                    long rootPersonID = 0;
                                    if (!reader.IsDBNull(1))
                                    {
                                        rootPersonID = reader.GetInt32(1);
                                    }

                                    // Groups rooted at the person are skipped before any count
                                    // query runs, so the person's own SinglePerson, Ancestors and
                                    // Descenders groups never appear. personsCount starts at -1,
                                    // so a null scalar can't add a group.
                                    if (rootPersonID != personID)
                                    {
                                        var queryString = $"SELECT count() FROM PersonGroup{groupID} WHERE ID = {personID};";
                                        using (var selectCommand = conn.CreateCommand())
                                        {
                                            long personsCount = -1;
                                            selectCommand.CommandText = queryString;
                                            var count = selectCommand.ExecuteScalar();
                                            if ((count != null) && !DBNull.Value.Equals(count))
                                            {
                                                personsCount = count.ToInt64();
                                            }
                                            if (personsCount > 0)
                                            {
                                                result.Add(groupID);
                                            }
                                        }
                                    }
                                }

                                reader.Close();
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Reads one master row by ID through a bound parameter and maps its stored type to the
        /// shared GroupType, showing FourColorAncestors as Family. PersonsCount is left at 0; a
        /// size is available through GetAllGroups with countPersons set. When no row matches, the
        /// freshly constructed PersonGroup is returned unchanged.
        /// </summary>
        public PersonGroup GetPersonGroup(long groupID)
        {
            var currentGroup = new PersonGroup();
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null) { return; }

                    var selectCmd = $"SELECT ID, Color, Type, RootPersonID, Name FROM {TableName} WHERE ID = ?;";

                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText = selectCmd;
                        var param = new SQLiteParameter
                        {
                            Value = groupID
                        };
                        command.Parameters.Add(param);
                        using (var reader = command.ExecuteReader())
                        {
                            if ((reader != null) && reader.HasRows)
                            {
                                if (reader.Read())
                                {
                                    var groupType = TaldaTor.Shared.Interfaces.GroupType.Custom;
                                    // A FourColorSubgroups row matches no case, so it keeps the
                                    // Custom type without having its name read.
                                    switch ((PersonGroupType)reader.GetInt32(2))
                                    {
                                        case PersonGroupType.Custom:
                                            currentGroup.Name = reader.GetString(4);
                                            break;
                                        case PersonGroupType.SinglePerson:
                                            groupType = TaldaTor.Shared.Interfaces.GroupType.SinglePerson;
                                            break;
                                        case PersonGroupType.Ancestors:
                                            groupType = TaldaTor.Shared.Interfaces.GroupType.Ancestors;
                                            break;
                                        case PersonGroupType.Descenders:
                                            groupType = TaldaTor.Shared.Interfaces.GroupType.Descenders;
                                            break;
                                        case PersonGroupType.FourColorAncestors:
                                            groupType = TaldaTor.Shared.Interfaces.GroupType.Family;
                                            break;
                                    }
                                    currentGroup.Type = groupType;
                                    var groupID = reader.GetInt32(0);
                                    currentGroup.GroupID = groupID;
                                    if (!reader.IsDBNull(1))
                                    {
                                        currentGroup.groupColor = Color.FromArgb(reader.GetInt32(1));
                                    }

                                    // RootPersonID is reset to 0 first and stays 0 when the column
                                    // is NULL.
                                    currentGroup.RootPersonID = 0;
                                    if (!reader.IsDBNull(3))
                                    {
                                        currentGroup.RootPersonID = reader.GetInt32(3);
                                    }
                                    currentGroup.PersonsCount = 0;
                                }
                                reader.Close();
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
            return currentGroup;
        }

        /// <summary>
        /// Lists every master row except FourColorSubgroups rows, so a four-color family appears
        /// once, through its parent typed Family. Counting is off by default because each counted
        /// group costs a separate ExecuteCommandSync call.
        /// </summary>
        public List<PersonGroup> GetAllGroups(bool countPersons = false)
        {
            var result = new List<PersonGroup>();
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null) { return; }

                    var selectCmd = $"SELECT ID, Color, Type, RootPersonID, Name FROM {TableName} WHERE Type != {(long)PersonGroupType.FourColorSubgroups};";

                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText = selectCmd;
                        using (var reader = command.ExecuteReader())
                        {
                            if ((reader != null) && reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    var currentGroup = new PersonGroup();
                                    var groupType = TaldaTor.Shared.Interfaces.GroupType.Custom;
                                    var type = (PersonGroupType)reader.GetInt32(2);
                                    switch (type)
                                    {
                                        case PersonGroupType.Custom:
                                            currentGroup.Name = reader.GetString(4);
                                            break;
                                        case PersonGroupType.SinglePerson:
                                            groupType = TaldaTor.Shared.Interfaces.GroupType.SinglePerson;
                                            break;
                                        case PersonGroupType.Ancestors:
                                            groupType = TaldaTor.Shared.Interfaces.GroupType.Ancestors;
                                            break;
                                        case PersonGroupType.Descenders:
                                            groupType = TaldaTor.Shared.Interfaces.GroupType.Descenders;
                                            break;
                                        case PersonGroupType.FourColorAncestors:
                                            groupType = TaldaTor.Shared.Interfaces.GroupType.Family;
                                            break;
                                    }

                                    currentGroup.Type = groupType;
                                    var groupID = reader.GetInt32(0);
                                    currentGroup.GroupID = groupID;
                                    if (!reader.IsDBNull(1))
                                    {
                                        currentGroup.groupColor = Color.FromArgb(reader.GetInt32(1));
                                    }
                                    currentGroup.RootPersonID = 0;
                                    if (!reader.IsDBNull(3))
                                    {
                                        currentGroup.RootPersonID = reader.GetInt32(3);
                                    }

                                    currentGroup.PersonsCount = 0;
                                    if (countPersons)
                                    {
                                        // CountPersonsInGroup runs its own ExecuteCommandSync
                                        // while this reader is still open, and applies the
                                        // root-exclusion rules for Ancestors, Descenders and
                                        // family groups.
                                        currentGroup.PersonsCount = CountPersonsInGroup(currentGroup.GroupID, type);
                                    }
                                    result.Add(currentGroup);
                                }
                                reader.Close();
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Collects the distinct colors of groups, family parents excluded, that contain personID.
        /// A group with a NULL color contributes Color.Empty. Duplicates are filtered with
        /// List.Contains on Color equality, so two groups stored with the same ARGB value add one
        /// entry; the order follows the rows as returned.
        /// </summary>
        public List<Color> GetColorsForPerson(long personID)
        {
            var result = new List<Color>();
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null) { return; }

                    var selectCmd = $"SELECT ID, Color FROM {TableName} WHERE Type != {(long)PersonGroupType.FourColorAncestors}";
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText = selectCmd;
                        using (var reader = command.ExecuteReader())
                        {
                            if ((reader != null) && reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    long personsCount = 0;

                                    var queryString = $"SELECT count() FROM PersonGroup{reader.GetInt32(0)} WHERE ID = {personID};";
                                    using (var selectCommand = conn.CreateCommand())
                                    {
                                        selectCommand.CommandText = queryString;
                                        var count = selectCommand.ExecuteScalar();
                                        if ((count != null) && !DBNull.Value.Equals(count))
                                        {
                                            personsCount = count.ToInt64();
                                        }
                                        if (personsCount > 0)
                                        {
                                            Color color = Color.Empty;
                                            if (!reader.IsDBNull(1))
                                            {
                                                color = Color.FromArgb(reader.GetInt32(1));
                                            }

                                            if (!result.Contains(color))
                                            {
                                                result.Add(color);
                                            }
                                        }
                                    }
                                }
                                reader.Close();
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Returns the color of the first group of the given type rooted at rootPersonID, or null
        /// when there is none or its Color is NULL. FourColorAncestors is answered with null
        /// without querying; family parents are stored with Color 0, and their colors are read per
        /// subgroup through ColorsForFourColorGroup.
        /// </summary>
        public Color? ColorForGroup(long rootPersonID, PersonGroupType type)
        {
            Color? result = null;
            if (type != PersonGroupType.FourColorAncestors)
            {
                try
                {
                    ExecuteCommandSync(conn =>
                    {
                        if (conn == null) { return; }

                        var selectCmd = $"SELECT Color FROM {TableName} WHERE RootPersonID = {rootPersonID} AND Type = {(int)type}";

                        using (var command = conn.CreateCommand())
                        {
                            command.CommandText = selectCmd;
                            using (var reader = command.ExecuteReader())
                            {
                                if ((reader != null) && reader.HasRows)
                                {
                                    // Only the first row is examined: both branches break, so a
                                    // NULL color in that row ends the search with null rather than
                                    // trying later rows.
                                    while (reader.Read())
                                    {
                                        if (reader.IsDBNull(0))
                                        {
                                            break;
                                        }

                                        result = Color.FromArgb(reader.GetInt32(0));
                                        break;
                                    }
                                }
                            }
                        }
                    });
                }
                catch (Exception)
                {
                }
            }
            return result;
        }

        /// <summary>
        /// Looks up one group's stored color by ID. A missing row or a NULL column gives
        /// Color.Empty rather than null, which lets ColorsForFourColorGroup add four entries
        /// without checks.
        /// </summary>
        protected Color ColorForGroup(long groupID)
        {
            var result = Color.Empty;
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null) { return; }

                    var selectCmd = $"SELECT Color FROM {TableName} WHERE ID = {groupID}";

                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText = selectCmd;
                        using (var reader = command.ExecuteReader())
                        {
                            if ((reader != null) && reader.HasRows && reader.Read())
                            {
                                if (!reader.IsDBNull(0))
                                {

                                    result = Color.FromArgb(reader.GetInt32(0));
                                }
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Returns the four subgroup colors of the family rooted at rootPersonID in FF, FM, MF, MM
        /// order, or an empty list when no parent row exists. Each color comes from a separate
        /// ColorForGroup call made while this reader is still open.
        /// </summary>
        public List<Color> ColorsForFourColorGroup(long rootPersonID)
        {
            var result = new List<Color>();
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null) { return; }

                    var selectCmd = $"SELECT SubgroupFFID, SubgroupFMID, SubgroupMFID, SubgroupMMID FROM {TableName} WHERE RootPersonID = {rootPersonID} AND Type = {(long)PersonGroupType.FourColorAncestors}";

                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText = selectCmd;
                        using (var reader = command.ExecuteReader())
                        {
                            if ((reader != null) && reader.HasRows && reader.Read())
                            {
                                result.Add(ColorForGroup(reader.GetInt32(0)));
                                result.Add(ColorForGroup(reader.GetInt32(1)));
                                result.Add(ColorForGroup(reader.GetInt32(2)));
                                result.Add(ColorForGroup(reader.GetInt32(3)));
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Creates or refreshes the SinglePerson group rooted at personID, with that person as its
        /// only member and the given color.
        /// </summary>
        public long CreateGroup(long personID, Color color)
        {
            var list = new List<long>();
            list.Add(personID);
            return
                CreateGroup(list, color, "", PersonGroupType.SinglePerson, personID);
        }

        /// <summary>
        /// Creates or refreshes the group of the given type rooted at rootPerson; a second call for
        /// the same type and root reuses the row, replaces its color and replaces its members.
        /// </summary>
        public long CreateGroup(List<long> persons, Color color, long rootPerson, PersonGroupType type)
        {
            return
                CreateGroup(persons, color, "", type, rootPerson);
        }

        /// <summary>
        /// Inserts a new Custom group with root 0 on every call, since the private overload looks
        /// up existing rows only for non-Custom types. A null color is stored as NULL.
        /// </summary>
        public long CreateGroup(List<long> persons, Color? color, string name)
        {
            return
                CreateGroup(persons, color, name, PersonGroupType.Custom, 0);
        }

        /// <summary>
        /// Creates or refreshes a four-color family for rootPerson: the four lists fill the FF, FM,
        /// MF and MM subgroups, and a FourColorAncestors parent row links them. Existing subgroup
        /// IDs are read first so a rerun rewrites the same member tables instead of adding new
        /// subgroup rows; then the parent row is updated or inserted. Returns the parent ID, or -1
        /// when that last step fails.
        /// </summary>
        public long CreateGroup(List<long> group1, Color color1, List<long> group2, Color color2, List<long> group3, Color color3, List<long> group4, Color color4, long rootPerson)
        {
            // -1 means no existing subgroup for that slot; the private CreateGroup then inserts a
            // new row and member table for it.
            long groupFFID = -1;
            long groupFMID = -1;
            long groupMFID = -1;
            long groupMMID = -1;

            try
            {
                ExecuteCommandSync(conn =>
                {
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText =
                            $"SELECT ID, SubgroupFFID, SubgroupFMID, SubgroupMFID, SubgroupMMID FROM {TableName} WHERE Type = {(long)PersonGroupType.FourColorAncestors} AND RootPersonID = {rootPerson};";

                        using (var reader = command.ExecuteReader())
                        {
                            if ((reader != null) && reader.HasRows)
                            {
                                // Only the first matching parent row is used; if none exists the
                                // four IDs stay -1.
                                while (reader.Read())
                                {
                                    // groups have already been created.
                                    groupFFID = reader.GetInt32(1);
                                    groupFMID = reader.GetInt32(2);
                                    groupMFID = reader.GetInt32(3);
                                    groupMMID = reader.GetInt32(4);

                                    break;
                                }
                            }
                        }
                    }

                });

            }
            catch (Exception)
            {
            }

            // Subgroups are written before the parent so that the parent can store their IDs. Each
            // call returns the reused or new subgroup ID, or -1 if it failed.
            var record1 = CreateGroup(group1, color1, "", PersonGroupType.FourColorSubgroups, rootPerson, groupFFID);
            var record2 = CreateGroup(group2, color2, "", PersonGroupType.FourColorSubgroups, rootPerson, groupFMID);
            var record3 = CreateGroup(group3, color3, "", PersonGroupType.FourColorSubgroups, rootPerson, groupMFID);
            var record4 = CreateGroup(group4, color4, "", PersonGroupType.FourColorSubgroups, rootPerson, groupMMID);

            // Used only when no parent row exists yet; Color 0 marks that the parent carries no
            // color of its own.
            IDictionary<string, object> values =
                new Dictionary<string, object>
                {
                    { "Name", "" },
                    { "Type", PersonGroupType.FourColorAncestors },
                    { "Color", 0 },
                    { "RootPersonID", rootPerson },
                    { "SubgroupFFID", record1 },
                    { "SubgroupFMID", record2 },
                    { "SubgroupMFID", record3 },
                    { "SubgroupMMID", record4 }
                };

            long recordID = -1;

            try
            {
                ExecuteCommandSync(conn =>
                {
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText =
                            $"SELECT ID FROM {TableName} WHERE Type = {(long)PersonGroupType.FourColorAncestors} AND RootPersonID = {rootPerson};";

                        using (var reader = command.ExecuteReader())
                        {
                            if ((reader != null) && reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    recordID = reader.GetInt32(0);
                                    break;
                                }
                            }
                        }
                    }

                    // An existing parent gets its four subgroup IDs rewritten, which matters when
                    // a slot had no subgroup before and a new row was created for it.
                    if (recordID != -1)
                    {
                        using (var updateCommand = conn.CreateCommand())
                        {
                            updateCommand.CommandText =
                                $"UPDATE {TableName} SET SubgroupFFID=@subgroupFF, SubgroupFMID=@subgroupFM, SubgroupMFID=@subgroupMF, SubgroupMMID=@subgroupMM WHERE ID = {recordID};";
                            updateCommand.Parameters.Add(new SQLiteParameter("@subgroupFF", record1));
                            updateCommand.Parameters.Add(new SQLiteParameter("@subgroupFM", record2));
                            updateCommand.Parameters.Add(new SQLiteParameter("@subgroupMF", record3));
                            updateCommand.Parameters.Add(new SQLiteParameter("@subgroupMM", record4));
                            updateCommand.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        // No member table is created for the parent here; its members are read as
                        // the union of its four subgroup tables.
                        recordID = CreateObjectWithData(values);
                    }
                });
            }
            catch (Exception)
            {
            }
            return recordID;
        }

        /// <summary>
        /// Writes single, ancestor, descendant, custom and subgroup groups. It finds the row to
        /// reuse, or inserts a new one and creates its member table, then empties the member table
        /// and inserts the given persons, so the table ends up holding exactly the list. Returns
        /// the group ID, or -1 if the first step failed.
        /// </summary>
        private long CreateGroup(List<long> persons, Color? color, string name, PersonGroupType type, long rootPerson, long existingGroupID = -1)
        {
            IDictionary<string, object> values =
                new Dictionary<string, object>
                {
                    { "Name", name },
                    { "Type", type },
                    { "Color", color==null ? null : (int?)((Color)color).ToArgb() },
                    { "RootPersonID", rootPerson },
                    { "SubgroupFFID", 0 },
                    { "SubgroupFMID", 0 },
                    { "SubgroupMFID", 0 },
                    { "SubgroupMMID", 0 }
                };
            long recordID = -1;

            try
            {
                ExecuteCommandSync(conn =>
                {
                    using (var command = conn.CreateCommand())
                    {
                        // Non-Custom groups are unique per type and root, so the first row with
                        // this Type and RootPersonID is reused. Custom rows skip the lookup, so
                        // every call adds another custom group.
                        if ((long)type != (long)PersonGroupType.Custom)
                        {
                            command.CommandText =
                                $"SELECT ID FROM {TableName} WHERE Type = {(long)type} AND RootPersonID = {rootPerson};";

                            using (var reader = command.ExecuteReader())
                            {
                                if ((reader != null) && reader.HasRows)
                                {
                                    while (reader.Read())
                                    {
                                        recordID = reader.GetInt32(0);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // All four subgroups of one family share Type and RootPersonID, so the lookup
                    // above cannot tell them apart; the ID handed in by the family overload
                    // replaces its result, and -1 there forces a new row.
                    if (type == PersonGroupType.FourColorSubgroups)
                    {
                        recordID = existingGroupID;
                    }

                    // Reuse keeps the Name and Type of the existing row and only replaces Color; a
                    // null color is written as NULL through the parameter.
                    if (recordID != -1)
                    {
                        using (var updateCommand = conn.CreateCommand())
                        {
                            // update color
                            updateCommand.CommandText = $"UPDATE {TableName} SET Color=? WHERE ID = {recordID};";
                            var colorParam = new SQLiteParameter
                            {
                                Value = color == null ? null : (int?)((Color)color).ToArgb()
                            };
                            updateCommand.Parameters.Add(colorParam);
                            updateCommand.ExecuteNonQuery();
                        }

                        // delete from persongroup
                        using (var deleteCommand = conn.CreateCommand())
                        {
                            deleteCommand.CommandText = $"DELETE FROM PersonGroup{recordID}";
                            deleteCommand.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        recordID = CreateObjectWithData(values);

                        // create table
                        using (var createTable = conn.CreateCommand())
                        {
                            // IF NOT EXISTS keeps a table of this name if one is already there, so
                            // the DELETE that follows empties any rows it holds before the new
                            // members go in.
                            createTable.CommandText = $"CREATE TABLE IF NOT EXISTS PersonGroup{recordID} (ID INTEGER PRIMARY KEY);";
                            createTable.ExecuteNonQuery();

                            // delete all records
                            createTable.CommandText = $"DELETE FROM PersonGroup{recordID};";
                            createTable.ExecuteNonQuery();
                        }
                    }

                    // insert persons
                    using (var command = conn.CreateCommand())
                    {
                        // The command is prepared once and rebound for each person; an empty list
                        // leaves the group with no members.
                        command.CommandText =
                            $"INSERT OR IGNORE INTO PersonGroup{recordID} (ID) VALUES (@id)";
                        command.Parameters.Add("@id", DbType.Int32);

                        // A person ID listed more than once is stored once, and the remaining
                        // inserts carry on.
                        foreach (var personID in persons)
                        {
                            command.Parameters[0].Value = personID;
                            command.ExecuteNonQuery();
                        }
                    }
                });

            }
            catch (Exception)
            {
            }
            return recordID;
        }

        /// <summary>
        /// Removes one group and keeps a way back: its master row is copied into the temporary
        /// table Restore_{deletionID}, created on first use, and its member table into
        /// Restore_{deletionID}_{ID} before being dropped. For a FourColorAncestors row the four
        /// subgroup rows and their member tables go too. RestoreAllGroups with the same deletionID
        /// copies everything back.
        /// </summary>
        public void DeleteGroup(long groupID, string deletionID)
        {
            // Sanitizing lets the caller's ID be used inside the unquoted table names built below.
            // RecalculateCustomGroups passes an ID that is already sanitized, and sanitizing it
            // again leaves it unchanged.
            deletionID = SanitizeIdentifier(deletionID);
            // Each tuple is a master-row ID and whether it owns a member table to back up and
            // drop; a family parent is recorded with false, its four subgroups with true.
            var recordIDs = new List<Tuple<long, bool>>();
            try
            {
                ExecuteCommandSync(conn =>
                {
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText =
                            $"SELECT ID, Type, SubgroupFFID, SubgroupFMID, SubgroupMFID, SubgroupMMID FROM {TableName} WHERE ID = {groupID};";
                        using (var reader = command.ExecuteReader())
                        {
                            if ((reader != null) && reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    var type = (PersonGroupType)reader.GetInt32(1);
                                    recordIDs.Add(
                                        new Tuple<long, bool>(reader.GetInt32(0),
                                            type != PersonGroupType.FourColorAncestors));
                                    if (type == PersonGroupType.FourColorAncestors)
                                    {
                                        recordIDs.Add(new Tuple<long, bool>(reader.GetInt32(2), true));
                                        recordIDs.Add(new Tuple<long, bool>(reader.GetInt32(3), true));
                                        recordIDs.Add(new Tuple<long, bool>(reader.GetInt32(4), true));
                                        recordIDs.Add(new Tuple<long, bool>(reader.GetInt32(5), true));
                                    }
                                }
                            }
                        }
                    }

                    // The first row creates the backup table from the rows it selects, and every
                    // later row is appended to it. If Restore_{deletionID} already exists, every
                    // row is appended to it.
                    var needOrder = true;
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText =
                            $"SELECT count() FROM sqlite_temp_master WHERE type='table' AND name = 'Restore_{deletionID}';";
                        // sqlite_temp_master lists only temporary tables, so this detects a
                        // Restore table left by an earlier call with the same deletionID, such as
                        // one for a previous group during RecalculateCustomGroups.
                        needOrder = command.ExecuteScalar().ToInt64() == 0;
                    }

                    foreach (var tuple in recordIDs)
                    {
                        using (var command = conn.CreateCommand())
                        {
                            if (needOrder)
                            {
                                command.CommandText =
                                    $"CREATE TEMPORARY TABLE Restore_{deletionID} AS SELECT * FROM {TableName} WHERE ID = ?;";
                                needOrder = false;
                            }
                            else
                            {
                                command.CommandText =
                                    $"INSERT INTO Restore_{deletionID} SELECT * FROM {TableName} WHERE ID = ?;";
                            }
                            var param = new SQLiteParameter
                            {
                                Value = tuple.Item1
                            };
                            command.Parameters.Add(param);
                            // The row is copied before it is removed. The DELETE below reuses this
                            // command, so the parameter already bound to the same ID applies to
                            // it.
                            command.ExecuteNonQuery();

                            command.CommandText = $"DELETE FROM {TableName} WHERE ID = ?;";
                            command.ExecuteNonQuery();
                        }

                        // Item2 is false only for a family parent row, whose members live in the
                        // subgroup tables handled by the following tuples.
                        if (tuple.Item2)
                        {
                            using (var command = conn.CreateCommand())
                            {
                                // The copy must run before the DELETE and DROP, since it is the
                                // only record of the members that RestoreAllGroups can bring back.
                                command.CommandText = $"CREATE TEMPORARY TABLE Restore_{deletionID}_{tuple.Item1} AS SELECT * FROM PersonGroup{tuple.Item1};";
                                command.ExecuteNonQuery();

                                command.CommandText = $"DELETE FROM PersonGroup{tuple.Item1};";
                                command.ExecuteNonQuery();

                                command.CommandText = $"DROP TABLE IF EXISTS PersonGroup{tuple.Item1};";
                                command.ExecuteNonQuery();
                            }
                        }

                    }
                });

            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Removes every group of the given type rooted at rootPersonID, with no backup. For
        /// FourColorAncestors the four subgroup rows and their member tables are removed along with
        /// each parent row; for other types each row's member table is dropped.
        /// </summary>
        public void DeleteGroup(long rootPersonID, PersonGroupType type)
        {
            var recordIDs = new List<Tuple<long, bool>>();
            try
            {
                ExecuteCommandSync(conn =>
                {
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText =
                            $"SELECT ID, SubgroupFFID, SubgroupFMID, SubgroupMFID, SubgroupMMID FROM {TableName} WHERE Type = {(int)type} AND RootPersonID = {rootPersonID};";
                        using (var reader = command.ExecuteReader())
                        {
                            if ((reader != null) && reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    recordIDs.Add(
                                        new Tuple<long, bool>(reader.GetInt32(0),
                                            type != PersonGroupType.FourColorAncestors));
                                    if (type == PersonGroupType.FourColorAncestors)
                                    {
                                        recordIDs.Add(new Tuple<long, bool>(reader.GetInt32(1), true));
                                        recordIDs.Add(new Tuple<long, bool>(reader.GetInt32(2), true));
                                        recordIDs.Add(new Tuple<long, bool>(reader.GetInt32(3), true));
                                        recordIDs.Add(new Tuple<long, bool>(reader.GetInt32(4), true));
                                    }
                                }
                            }
                        }
                    }

                    foreach (var tuple in recordIDs)
                    {
                        using (var command = conn.CreateCommand())
                        {
                            // Family parent rows are deleted here as well, but only rows flagged
                            // true lose a member table below.
                            command.CommandText = $"DELETE FROM {TableName} WHERE ID = {tuple.Item1};";
                            command.ExecuteNonQuery();
                        }

                        if (tuple.Item2)
                        {
                            using (var command = conn.CreateCommand())
                            {
                                command.CommandText = $"DELETE FROM PersonGroup{tuple.Item1};";
                                command.ExecuteNonQuery();

                                // A plain DROP TABLE raises an error when the member table is
                                // missing, and the exception ends the remaining deletions through
                                // the outer catch.
                                command.CommandText = $"DROP TABLE PersonGroup{tuple.Item1};";
                                command.ExecuteNonQuery();
                            }
                        }
                    }
                });

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Deletes every Custom row from the master table and leaves their member tables in place.
        /// RestoreAllGroups calls it first when asked, so restored Custom rows don't meet rows with
        /// the same ID still present.
        /// </summary>
        private void ClearCustomGroupDescriptions()
        {
            try
            {
                ExecuteCommandSync(conn =>
                {
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText = $"DELETE FROM {TableName} WHERE Type = ?;";
                        var param = new SQLiteParameter
                        {
                            Value = (long)PersonGroupType.Custom
                        };
                        command.Parameters.Add(param);
                        command.ExecuteNonQuery();
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        // deleting all groups, but custom ones.
        public void DeleteAllGroups(string deletionID)
        {
            // Backs up the whole master table into Restore_{deletionID}, deletes every non-Custom
            // row, clears Custom colors to NULL, and backs up and then drops every member table
            // whose group is not Custom. Custom groups keep their rows and members, which is why
            // restoring this backup may need clearCustomGroupDescriptions.
            deletionID = SanitizeIdentifier(deletionID);
            try
            {
                ExecuteCommandSync(conn =>
                {
                    var sourceTables = new List<string>();

                    var tableName = "PersonGroup";
                    using (var cmd = conn.CreateCommand())
                    {
                        // SQLite defines the REGEXP operator only when a regexp function is
                        // registered for the connection; the pattern finds table names containing
                        // PersonGroup followed by digits.
                        cmd.CommandText =
                              $"SELECT name FROM sqlite_master WHERE type='table' and name REGEXP 'PersonGroup[0-9]+'";
                        using (var reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                do
                                {
                                    // Strips the 11-character prefix so only the ID remains:
                                    // PersonGroup42 becomes 42.
                                    sourceTables.Add(reader.GetString(0).Substring(tableName.Length));
                                }
                                while (reader.Read());
                            }
                        }
                    }

                    // backup, delete (not custom groups), clear colors
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText =
                     $"CREATE TEMPORARY TABLE Restore_{deletionID} AS SELECT * FROM {TableName};";
                        command.ExecuteNonQuery();

                        // Runs after the full backup, so Restore_{deletionID} also holds the
                        // Custom rows that stay in place.
                        command.CommandText = $"DELETE FROM {TableName}  WHERE Type != {(long)PersonGroupType.Custom};";
                        command.ExecuteNonQuery();

                        command.CommandText = $"UPDATE {TableName} SET Color=NULL WHERE Type == {(long)PersonGroupType.Custom};";
                        command.ExecuteNonQuery();

                        foreach (var str in sourceTables)
                        {
                            // The type lookup runs after the DELETE above, so only Custom rows can
                            // still be found. A table whose master row was just deleted, or never
                            // existed, keeps the SinglePerson default and is backed up and dropped
                            // like any other non-Custom group; the ID is bound as the text taken
                            // from the table name.
                            var type = PersonGroupType.SinglePerson;
                            using (var cmd = conn.CreateCommand())
                            {
                                cmd.CommandText = $"SELECT Type FROM {TableName} WHERE ID = ?;";
                                var param = new SQLiteParameter
                                {
                                    Value = str
                                };
                                cmd.Parameters.Add(param);
                                using (var reader = cmd.ExecuteReader())
                                {
                                    if (reader.Read())
                                    {
                                        type = (PersonGroupType)reader.GetInt32(0);
                                    }
                                }
                            }

                            if (type != PersonGroupType.Custom)
                            {
                                command.CommandText =
                                    $"CREATE TEMPORARY TABLE Restore_{deletionID}_{str} AS SELECT * FROM PersonGroup{str};";
                                command.ExecuteNonQuery();

                                command.CommandText = $"DROP TABLE PersonGroup{str};";
                                command.ExecuteNonQuery();
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes one master row by ID with no backup and leaves its member table in place.
        /// </summary>
        public void DeleteGroupRecord(long groupID)
        {
            try
            {
                ExecuteCommandSync(conn =>
                {
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText =
                            $"DELETE FROM {TableName} WHERE ID = ?;";
                        var param = new SQLiteParameter
                        {
                            Value = groupID
                        };
                        command.Parameters.Add(param);
                        command.ExecuteNonQuery();
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Creates a group's member table when it is missing; IF NOT EXISTS keeps an existing table
        /// and its rows.
        /// </summary>
        private void CreateTable(SQLiteConnection conn, long recordId)
        {
            var cmd = $"CREATE TABLE IF NOT EXISTS PersonGroup{recordId} (ID INTEGER PRIMARY KEY);";
            using (var command = conn.CreateCommand())
            {
                command.CommandText = cmd;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reverses the delete and update methods for one deletionID. It finds every temporary
        /// table whose name starts with Restore_{deletionID}: the exact name holds master rows,
        /// which are appended to PersonGroup, and each suffixed name holds one member table, which
        /// replaces or recreates PersonGroup{ID}. Each backup is dropped once copied, so a second
        /// call finds nothing.
        /// </summary>
        public void RestoreAllGroups(string deletionID, bool clearCustomGroupDescriptions = false)
        {
            deletionID = SanitizeIdentifier(deletionID);
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (clearCustomGroupDescriptions)
                    {
                        // ClearCustomGroupDescriptions makes its own ExecuteCommandSync call from
                        // inside this one, before any backup is read.
                        ClearCustomGroupDescriptions();
                    }

                    var restoreTables = new List<string>();
                    var restoreTablePrefix = $"Restore_{deletionID}";
                    using (var cmd = conn.CreateCommand())
                    {
                        // Backups are temporary tables, so they are listed in sqlite_temp_master
                        // and are visible only on the connection that created them.
                        cmd.CommandText = $"SELECT name FROM sqlite_temp_master WHERE type='table' and name LIKE '{restoreTablePrefix}%'";
                        using (var reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                do
                                {
                                    restoreTables.Add(reader.GetString(0));
                                }
                                while (reader.Read());
                            }
                        }
                    }

                    using (var command = conn.CreateCommand())
                    {
                        foreach (var table in restoreTables)
                        {
                            if (!table.Equals(restoreTablePrefix))
                            {
                                // Strips the prefix and the underscore after it: for deletionID
                                // abc, Restore_abc_17 has an 11-character prefix, so Substring(12)
                                // yields 17.
                                var str = table.Substring(restoreTablePrefix.Length + 1);

                                var needCreateTable = true;
                                using (var cmd = conn.CreateCommand())
                                {
                                    cmd.CommandText = $"SELECT name FROM sqlite_master WHERE type = 'table' AND name = 'PersonGroup{str}'";

                                    using (var reader = cmd.ExecuteReader())
                                    {
                                        if ((reader != null) && reader.HasRows)
                                        {
                                            if (reader.Read())
                                            {
                                                needCreateTable = false;
                                            }
                                        }
                                    }
                                }

                                // A dropped member table is recreated from the backup's columns.
                                // An existing one is emptied first, so it ends up with exactly the
                                // backed-up IDs and loses persons added after the backup.
                                if (needCreateTable)
                                {
                                    command.CommandText = $"CREATE TABLE PersonGroup{str} AS SELECT * FROM {table};";
                                }
                                else
                                {
                                    command.CommandText =
                                        $"DELETE FROM PersonGroup{str};";
                                    command.ExecuteNonQuery();

                                    command.CommandText =
                                        $"INSERT INTO PersonGroup{str} SELECT * FROM {table};";
                                }
                                command.ExecuteNonQuery();
                            }
                            else
                            {
                                // Master rows go back with their original IDs; one whose ID is
                                // still present violates the primary key, and the exception ends
                                // the restore through the outer catch.
                                command.CommandText =
                                    $"INSERT into PersonGroup select * from {table};";
                                command.ExecuteNonQuery();
                            }

                            // Dropping each backup once copied means a deletionID can be restored
                            // only once, and frees its names for a later deletion using the same
                            // ID.
                            command.CommandText = $"DROP TABLE {table};";
                            command.ExecuteNonQuery();
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Backs up and removes every group rooted at rootPersonID, whatever its type, so a family
        /// parent and its subgroups go together. IDs are read before the master rows are deleted
        /// because the loop that backs up and drops member tables needs them afterwards.
        /// </summary>
        public void DeleteGroups(long rootPersonID, string deletionID)
        {
            deletionID = SanitizeIdentifier(deletionID);
            try
            {
                ExecuteCommandSync(conn =>
                {
                    var idsToDelete = new List<long>();
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = $"SELECT ID FROM {TableName} WHERE RootPersonID = {rootPersonID};";
                        using (var reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                do
                                {
                                    idsToDelete.Add(reader.GetInt32(0));
                                }
                                while (reader.Read());
                            }
                        }
                    }

                    using (var command = conn.CreateCommand())
                    {
                        // backup 
                        command.CommandText =
                     $"CREATE TEMPORARY TABLE Restore_{deletionID} AS SELECT * FROM {TableName} WHERE RootPersonID = {rootPersonID};";
                        command.ExecuteNonQuery();

                        // delete group(s) in master table
                        command.CommandText =
                            $"DELETE FROM {TableName} WHERE RootPersonID = {rootPersonID};";
                        command.ExecuteNonQuery();

                        // Each member table is copied to Restore_{deletionID}_{id} before it is
                        // dropped; the order matters because the drop discards the only other
                        // copy.
                        foreach (var id in idsToDelete)
                        {
                            // move all person groups for certain groups to backup
                            command.CommandText =
                           $"CREATE TEMPORARY TABLE Restore_{deletionID}_{id} AS SELECT * FROM PersonGroup{id};";

                            command.ExecuteNonQuery();

                            // drop table
                            command.CommandText = $"DROP TABLE PersonGroup{id};";

                            command.ExecuteNonQuery();
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds one person to a group's member table; -1, the failure value of CreateGroup, is
        /// ignored. The INSERT has no OR IGNORE, so a person already present raises a primary-key
        /// error that is swallowed, leaving the table unchanged.
        /// </summary>
        public void AddPersonToGroup(long groupID, long personID)
        {
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (groupID != -1)
                    {
                        using (var command = conn.CreateCommand())
                        {
                            command.CommandText =
                                $"INSERT INTO PersonGroup{groupID} (ID) VALUES (@id);";
                            command.Parameters.Add("@id", DbType.Int32);
                            command.Parameters[0].Value = personID;
                            command.ExecuteNonQuery();
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Routes a person to the right member table: SinglePerson, Ancestors and Descenders use
        /// groupID itself, while the four-color types use the matching subgroup ID read from the
        /// family row groupID. Any other type, or an unknown groupID, leaves groupToAdd at -1 and
        /// adds nothing.
        /// </summary>
        public void AddPersonToGroup(long groupID, long personID, TaldaTor.Shared.Interfaces.GroupType groupType)
        {
            try
            {
                ExecuteCommandSync(conn =>
                {
                    var groupToAdd = -1L;

                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText =
                            $"SELECT SubgroupFFID, SubgroupFMID, SubgroupMFID, SubgroupMMID FROM {TableName} WHERE ID = {groupID};";
                        using (var reader = command.ExecuteReader())
                        {
                            if ((reader != null) && reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    switch (groupType)
                                    {
                                        case TaldaTor.Shared.Interfaces.GroupType.SinglePerson:
                                        case TaldaTor.Shared.Interfaces.GroupType.Ancestors:
                                        case TaldaTor.Shared.Interfaces.GroupType.Descenders:
                                            groupToAdd = groupID;
                                            break;
                                        case TaldaTor.Shared.Interfaces.GroupType.FourColorFF:
                                            groupToAdd = reader.GetInt32(0);
                                            break;
                                        case TaldaTor.Shared.Interfaces.GroupType.FourColorFM:
                                            groupToAdd = reader.GetInt32(1);
                                            break;
                                        case TaldaTor.Shared.Interfaces.GroupType.FourColorMF:
                                            groupToAdd = reader.GetInt32(2);
                                            break;
                                        case TaldaTor.Shared.Interfaces.GroupType.FourColorMM:
                                            groupToAdd = reader.GetInt32(3);
                                            break;
                                    }
                                }
                            }
                        }
                    }

                    if (groupToAdd != -1)
                    {
                        // Runs after the reader is disposed, through the two-argument overload and
                        // its own ExecuteCommandSync call.
                        AddPersonToGroup(groupToAdd, personID);
                    }
                });
            }
            catch (Exception)
            {
            }
            return;
        }

        /// <summary>
        /// Removes every group rooted at personID for the five listed types, without backup, then
        /// deletes the person from all remaining groups. FourColorSubgroups is not listed because
        /// those rows are removed with their FourColorAncestors parent.
        /// </summary>
        public void DeletePersonAllGroups(long personID)
        {
            DeleteGroup(personID, PersonGroupType.Custom);
            DeleteGroup(personID, PersonGroupType.SinglePerson);
            DeleteGroup(personID, PersonGroupType.Ancestors);
            DeleteGroup(personID, PersonGroupType.Descenders);
            DeleteGroup(personID, PersonGroupType.FourColorAncestors);
            DeletePersonFromAllGroups(personID);
        }

        public void DeletePersonFromAllGroups(long personID)
        {
            try
            {
                ExecuteCommandSync(conn =>
                {
                    var recordIDs = new List<long>();
                    using (var cmd = conn.CreateCommand())
                    {
                        // Family parents are skipped because their members live in subgroup
                        // tables, which are picked up here as ordinary rows; groups rooted at the
                        // person are skipped too, as the calls above already removed them.
                        cmd.CommandText = $"SELECT ID FROM {TableName} WHERE Type != {(long)PersonGroupType.FourColorAncestors} AND  RootPersonID != {personID};";
                        using (var reader = cmd.ExecuteReader())
                        {
                            if ((reader != null) && reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    recordIDs.Add(reader.GetInt32(0));
                                }
                            }
                        }
                    }
                    foreach (var id in recordIDs)
                    {
                        using (var cmd1 = conn.CreateCommand())
                        {
                            cmd1.CommandText =
                                $"DELETE FROM PersonGroup{id} WHERE ID={personID};";
                            cmd1.ExecuteNonQuery();
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Overwrites a group's Name and Color without checking its type and without backup; a null
        /// color clears the column to NULL.
        /// </summary>
        public void UpdateCustomGroup(long groupID, Color? color, string name)
        {
            try
            {
                ExecuteCommandSync(conn =>
                {
                    using (var cmd1 = conn.CreateCommand())
                    {
                        cmd1.CommandText = $"UPDATE {TableName} SET Name=@name, Color=@color WHERE ID=@groupID;";
                        cmd1.Parameters.Add(new SQLiteParameter("@name", name));
                        cmd1.Parameters.Add(new SQLiteParameter("@color", color?.ToArgb()));
                        cmd1.Parameters.Add(new SQLiteParameter("@groupID", groupID));
                        cmd1.ExecuteNonQuery();
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Replaces a Custom group's name, color and members after backing up its master row and
        /// member table under updateID. The stored Type integer is cast to the shared GroupType and
        /// compared with its Custom member; any other value, or a missing row that keeps the
        /// SinglePerson default, leaves the group untouched.
        /// </summary>
        public void UpdateCustomGroup(long groupID, List<long> persons, Color? color, string name, string updateID)
        {
            updateID = SanitizeIdentifier(updateID);
            try
            {
                ExecuteCommandSync(conn =>
                {
                    var type = TaldaTor.Shared.Interfaces.GroupType.SinglePerson;

                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = "SELECT Type FROM PersonGroup WHERE ID = ?;";
                        var paramId = new SQLiteParameter
                        {
                            Value = groupID
                        };
                        cmd.Parameters.Add(paramId);
                        using (var reader = cmd.ExecuteReader())
                        {
                            if ((reader != null) && reader.HasRows)
                            {
                                if (reader.Read())
                                {
                                    type = (TaldaTor.Shared.Interfaces.GroupType)reader.GetInt32(0);
                                }
                            }
                        }
                    }

                    if (type == TaldaTor.Shared.Interfaces.GroupType.Custom)
                    {
                        // backup group table
                        using (var cmd = conn.CreateCommand())
                        {
                            // There is no IF NOT EXISTS here, so a second update using the same
                            // updateID raises an error at this point, before any change is
                            // written.
                            cmd.CommandText =
                                 $"CREATE TEMPORARY TABLE Restore_{updateID} AS SELECT * FROM {TableName} WHERE ID = ?;";
                            var paramId = new SQLiteParameter
                            {
                                Value = groupID
                            };
                            cmd.Parameters.Add(paramId);
                            cmd.ExecuteNonQuery();
                        }

                        // backup person group table
                        using (var cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = $"CREATE TEMPORARY TABLE Restore_{updateID}_{groupID} AS SELECT * FROM PersonGroup{groupID};";
                            cmd.ExecuteNonQuery();
                        }

                        using (var cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = $"UPDATE {TableName} SET Name=@name, Color=@color WHERE ID=@groupID;";
                            cmd.Parameters.Add(new SQLiteParameter("@name", name));
                            cmd.Parameters.Add(new SQLiteParameter("@color", color?.ToArgb()));
                            cmd.Parameters.Add(new SQLiteParameter("@groupID", groupID));
                            cmd.ExecuteNonQuery();
                        }

                        using (var cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = $"DELETE FROM PersonGroup{groupID};";
                            cmd.ExecuteNonQuery();
                        }

                        using (var command = conn.CreateCommand())
                        {
                            command.CommandText =
                                $"INSERT OR IGNORE INTO PersonGroup{groupID} (ID) VALUES (@id)";
                            command.Parameters.Add("@id", DbType.Int32);

                            // INSERT OR IGNORE stores a repeated ID once, so the member table ends
                            // up holding the distinct IDs of persons.
                            foreach (var personID in persons)
                            {
                                command.Parameters[0].Value = personID;
                                command.ExecuteNonQuery();
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Empties one member table and refills it from personIDs through InsertBunchOfItems. No
        /// backup is made here, so callers that need one copy the table first, as UpdateGroup and
        /// UpdateFourColorGroup do.
        /// </summary>
        private void UpdateColorGroup(long tableIndex, List<long> personIDs)
        {
            try
            {
                ExecuteCommandSync(conn =>
                {
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText = $"DELETE FROM PersonGroup{tableIndex};";
                        command.ExecuteNonQuery();
                    }

                    conn.InsertBunchOfItems(personIDs, $"PersonGroup{tableIndex}", "ID");
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Replaces the four subgroup member lists of the family rooted at personID, in FF, FM, MF,
        /// MM order. When deletionID is not null each subgroup table is first copied to
        /// Restore_{deletionID}_{ID}; a null deletionID, which SanitizeIdentifier passes through,
        /// skips the backup. Nothing happens when the person roots no family.
        /// </summary>
        public void UpdateFourColorGroup(long personID, List<long> group1, List<long> group2, List<long> group3, List<long> group4, string deletionID)
        {
            deletionID = SanitizeIdentifier(deletionID);
            try
            {
                ExecuteCommandSync(conn =>
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText =
                            $"SELECT SubgroupFFID, SubgroupFMID, SubgroupMFID, SubgroupMMID FROM {TableName} WHERE RootPersonID = {personID} AND Type = {(long)PersonGroupType.FourColorAncestors};";

                        using (var reader = cmd.ExecuteReader())
                        {
                            if ((reader != null) && reader.HasRows)
                            {
                                if (reader.Read())
                                {
                                    var ffID = reader.GetInt32(0);
                                    var fmID = reader.GetInt32(1);
                                    var mfID = reader.GetInt32(2);
                                    var mmID = reader.GetInt32(3);

                                    if (deletionID != null)
                                    {
                                        using (var backupCmd = conn.CreateCommand())
                                        {
                                            backupCmd.CommandText = $"CREATE TEMPORARY TABLE Restore_{deletionID}_{ffID} AS SELECT * FROM PersonGroup{ffID};";
                                            backupCmd.ExecuteNonQuery();

                                            backupCmd.CommandText = $"CREATE TEMPORARY TABLE Restore_{deletionID}_{fmID} AS SELECT * FROM PersonGroup{fmID};";
                                            backupCmd.ExecuteNonQuery();

                                            backupCmd.CommandText = $"CREATE TEMPORARY TABLE Restore_{deletionID}_{mfID} AS SELECT * FROM PersonGroup{mfID};";
                                            backupCmd.ExecuteNonQuery();

                                            backupCmd.CommandText = $"CREATE TEMPORARY TABLE Restore_{deletionID}_{mmID} AS SELECT * FROM PersonGroup{mmID};";
                                            backupCmd.ExecuteNonQuery();
                                        }
                                    }

                                    // Each UpdateColorGroup call runs its own ExecuteCommandSync
                                    // while this reader is still open.
                                    UpdateColorGroup(ffID, group1);
                                    UpdateColorGroup(fmID, group2);
                                    UpdateColorGroup(mfID, group3);
                                    UpdateColorGroup(mmID, group4);
                                }
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Appends a member table's IDs to the caller's list; the list is not cleared first, and an
        /// empty table adds nothing.
        /// </summary>
        private void GetPersonIDs(long tableID, List<long> pesronIDs)
        {
            try
            {
                ExecuteCommandSync(conn =>
                {
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText = $"SELECT ID FROM PersonGroup{tableID};";
                        using (var reader = command.ExecuteReader())
                        {
                            if ((reader != null) && reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    pesronIDs.Add(reader.GetInt32(0));
                                }
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fills the four caller-supplied lists with the members of the FF, FM, MF and MM subgroups
        /// of the family rooted at rootPerson. Lists are appended to, and stay unchanged when no
        /// family row exists.
        /// </summary>
        public void GetGroupsForFourColor(long rootPerson, List<long> groupFFIDs, List<long> groupFMIDs,
            List<long> groupMFIDs, List<long> groupMMIDs)
        {
            try
            {
                ExecuteCommandSync(conn =>
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText =
                            $"SELECT SubgroupFFID, SubgroupFMID, SubgroupMFID, SubgroupMMID FROM {TableName} WHERE RootPersonID = {rootPerson} AND Type = {(long)PersonGroupType.FourColorAncestors};";

                        using (var reader = cmd.ExecuteReader())
                        {
                            if ((reader != null) && reader.HasRows)
                            {
                                if (reader.Read())
                                {
                                    GetPersonIDs(reader.GetInt32(0), groupFFIDs);
                                    GetPersonIDs(reader.GetInt32(1), groupFMIDs);
                                    GetPersonIDs(reader.GetInt32(2), groupMFIDs);
                                    GetPersonIDs(reader.GetInt32(3), groupMMIDs);
                                }
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// For each family that holds personID in some subgroup, returns the parent ID, its root,
        /// and the first slot that holds the person as a GroupType integer. Slots are tested in FF,
        /// FM, MF, MM order, so a person in both FM and MM is reported as FourColorFM.
        /// </summary>
        public List<Tuple<long, long, long>> GetGroupsForPersonFourColors(long personID)
        {
            var result = new List<Tuple<long, long, long>>();
            try
            {
                ExecuteCommandSync(conn =>
                {
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText =
                            $"SELECT ID, RootPersonID, SubgroupFFID, SubgroupFMID, SubgroupMFID, SubgroupMMID FROM {TableName} WHERE Type = {(int)PersonGroupType.FourColorAncestors};";

                        using (var reader = command.ExecuteReader())
                        {
                            if ((reader != null) && reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    var groupID = reader.GetInt32(0);
                                    long rootPersonID = 0;
                                    if (!reader.IsDBNull(1))
                                    {
                                        rootPersonID = reader.GetInt32(1);
                                    }

                                    // Each COUNT subquery returns one row, so joining the four
                                    // without conditions yields a single row: the total first,
                                    // then the per-slot counts. Counts of 0, 1, 0 and 1 give the
                                    // row 2, 0, 1, 0, 1.
                                    var selectCmd =
                                        $"SELECT ff.cnt + fm.cnt + mf.cnt + mm.cnt, ff.cnt, fm.cnt, mf.cnt, mm.cnt FROM (SELECT COUNT() as cnt FROM PersonGroup{reader.GetInt32(2)} WHERE ID = {personID}) ff join (SELECT COUNT() as cnt FROM PersonGroup{reader.GetInt32(3)} WHERE ID = {personID}) fm join (SELECT COUNT() as cnt FROM PersonGroup{reader.GetInt32(4)} WHERE ID = {personID}) mf join (SELECT COUNT() as cnt FROM PersonGroup{reader.GetInt32(5)} WHERE ID = {personID}) mm;";
                                    using (var selectCommand = conn.CreateCommand())
                                    {
                                        selectCommand.CommandText = selectCmd;
                                        using (var selectReader = selectCommand.ExecuteReader())
                                        {
                                            if ((selectReader != null) && selectReader.HasRows)
                                            {
                                                if ((selectReader.Read()) && (selectReader.GetInt32(0) > 0))
                                                {
                                                    // SinglePerson marks that no slot was found; since
                                                    // the total is positive and no count is negative,
                                                    // one slot always matches.
                                                    var type = TaldaTor.Shared.Interfaces.GroupType.SinglePerson;
                                                    if (selectReader.GetInt32(1) > 0)
                                                    {
                                                        type = TaldaTor.Shared.Interfaces.GroupType.FourColorFF;
                                                    }
                                                    else if (selectReader.GetInt32(2) > 0)
                                                    {
                                                        type = TaldaTor.Shared.Interfaces.GroupType.FourColorFM;
                                                    }
                                                    else if (selectReader.GetInt32(3) > 0)
                                                    {
                                                        type = TaldaTor.Shared.Interfaces.GroupType.FourColorMF;
                                                    }
                                                    else if (selectReader.GetInt32(4) > 0)
                                                    {
                                                        type = TaldaTor.Shared.Interfaces.GroupType.FourColorMM;
                                                    }
                                                    if (TaldaTor.Shared.Interfaces.GroupType.SinglePerson != type)
                                                        result.Add(new Tuple<long, long, long>(groupID, rootPersonID,
                                                            (int)type));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Returns (group ID, root) pairs for every group of the given type that contains personID.
        /// Plain groups are checked with one count on their member table; a family parent is
        /// checked by summing the counts over its four subgroup tables.
        /// </summary>
        public List<Tuple<long, long>> GetGroupsForPerson(long personID, PersonGroupType groupType)
        {
            var result = new List<Tuple<long, long>>();
            try
            {
                ExecuteCommandSync(conn =>
                {
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText =
                            $"SELECT ID, RootPersonID, SubgroupFFID, SubgroupFMID, SubgroupMFID, SubgroupMMID FROM {TableName} WHERE Type = {(int)groupType};";

                        using (var reader = command.ExecuteReader())
                        {
                            if ((reader != null) && reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    var groupID = reader.GetInt32(0);
                                    long rootPersonID = 0;
                                    if (!reader.IsDBNull(1))
                                    {
                                        rootPersonID = reader.GetInt32(1);
                                    }

                                    string selectCmd;
                                    if (groupType != PersonGroupType.FourColorAncestors)
                                    {
                                        selectCmd = $"SELECT count(*) FROM PersonGroup{groupID} WHERE ID = {personID};";
                                        using (var selectCommand = conn.CreateCommand())
                                        {
                                            long personsCount = 0;
                                            selectCommand.CommandText = selectCmd;
                                            var count = selectCommand.ExecuteScalar();
                                            if ((count != null) && !DBNull.Value.Equals(count))
                                            {
                                                personsCount = count.ToInt64();
                                            }
                                            if (personsCount > 0)
                                            {
                                                result.Add(new Tuple<long, long>(groupID, rootPersonID));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        long personsCount = 0;
                                        selectCmd =
                                            $"SELECT ff.cnt + fm.cnt + mf.cnt + mm.cnt FROM (SELECT COUNT() as cnt FROM PersonGroup{reader.GetInt32(2)} WHERE ID = {personID}) ff join (SELECT COUNT() as cnt FROM PersonGroup{reader.GetInt32(3)} WHERE ID = {personID}) fm join (SELECT COUNT() as cnt FROM PersonGroup{reader.GetInt32(4)} WHERE ID = {personID}) mf join (SELECT COUNT() as cnt FROM PersonGroup{reader.GetInt32(5)} WHERE ID = {personID}) mm;";
                                        using (var selectCommand = conn.CreateCommand())
                                        {
                                            selectCommand.CommandText = selectCmd;
                                            var count = selectCommand.ExecuteScalar();
                                            if ((count != null) && !DBNull.Value.Equals(count))
                                            {
                                                personsCount = count.ToInt64();
                                            }
                                            if (personsCount > 0)
                                            {
                                                result.Add(new Tuple<long, long>(groupID, rootPersonID));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Counts a group's members for display. A family parent counts distinct IDs across its
        /// four subgroup tables minus one; Ancestors and Descenders subtract one from a non-empty
        /// table; other types return the raw row count. A missing family row returns 0, and an
        /// empty Ancestors table stays at 0 instead of going to -1.
        /// </summary>
        protected long CountPersonsInGroup(long groupID, PersonGroupType type)
        {
            long personsCount = 0;
            try
            {
                ExecuteCommandSync(conn =>
                {
                    using (var command = conn.CreateCommand())
                    {
                        if (type == PersonGroupType.FourColorAncestors)
                        {
                            command.CommandText =
                                $"SELECT SubgroupFFID, SubgroupFMID, SubgroupMFID, SubgroupMMID FROM {TableName} WHERE ID = {groupID};";

                            using (var reader = command.ExecuteReader())
                            {
                                if ((reader != null) && reader.HasRows)
                                {
                                    if (reader.Read())
                                    {
                                        // UNION removes duplicates, so someone in several slots
                                        // counts once: tables of 4, 4, 3 and 3 IDs that share only
                                        // the root give 11, reported as 10.
                                        var queryString =
                                            $"SELECT COUNT() FROM (SELECT ID FROM PersonGroup{reader.GetInt32(0)} UNION SELECT ID FROM PersonGroup{reader.GetInt32(1)} UNION SELECT ID FROM PersonGroup{reader.GetInt32(2)} UNION SELECT ID FROM PersonGroup{reader.GetInt32(3)});";

                                        using (var countCommand = conn.CreateCommand())
                                        {
                                            countCommand.CommandText = queryString;
                                            var count = countCommand.ExecuteScalar();
                                            if ((count != null) && !DBNull.Value.Equals(count))
                                            {
                                                personsCount = count.ToInt64();
                                            }

                                            // we count root as well - we don't need to do that
                                            personsCount--;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            var queryString = $"SELECT count() FROM PersonGroup{groupID};";
                            command.CommandText = queryString;
                            var count = command.ExecuteScalar();
                            if ((count != null) && !DBNull.Value.Equals(count))
                            {
                                personsCount = count.ToInt64();
                            }
                            if (personsCount > 0)
                            {
                                switch (type)
                                {
                                    case PersonGroupType.Ancestors:
                                    case PersonGroupType.Descenders:
                                        personsCount--;
                                        break;
                                }
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
            return personsCount;
        }

        /// <summary>
        /// After persons are deleted, removes them from every Custom group and backs the changes up
        /// under deletionID. A group that would be left empty is deleted through DeleteGroup, while
        /// one that keeps other members only loses the deleted IDs through ClearDeleted. Non-custom
        /// groups are not touched here.
        /// </summary>
        public void RecalculateCustomGroups(List<long> deletedPersons, string deletionID)
        {
            deletionID = SanitizeIdentifier(deletionID);
            try
            {
                ExecuteCommandSync(conn =>
                {
                    var customGroups = new List<long>();
                    // get all custom groups (they can have no persons anymore as well, but we still have to recalculate first)
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = $"SELECT ID FROM {TableName} WHERE Type = ?";
                        var param = new SQLiteParameter
                        {
                            Value = (int)PersonGroupType.Custom
                        };
                        cmd.Parameters.Add(param);
                        using (var reader = cmd.ExecuteReader())
                        {
                            if ((reader != null) && reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    if (!reader.IsDBNull(0))
                                    {
                                        customGroups.Add((long)reader.GetInt32(0));
                                    }
                                }
                            }
                        }
                    }

                    if (customGroups.Count > 0)
                    {
                        // The deleted IDs are staged in a temporary table so the counts below, and
                        // ClearDeleted, can filter against it with IN. It is emptied at the end
                        // rather than dropped, and IF NOT EXISTS lets a later call with the same
                        // deletionID reuse it.
                        var deletedPersonTable = $"DELETED_PERSONS_{deletionID}";

                        using (var cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = $"CREATE TEMPORARY TABLE IF NOT EXISTS {deletedPersonTable} (ID integer);";
                            cmd.ExecuteNonQuery();

                            foreach (var deletedPersonID in deletedPersons)
                            {
                                cmd.CommandText = $"INSERT INTO {deletedPersonTable} (ID) VALUES ({deletedPersonID});";
                                cmd.ExecuteNonQuery();
                            }
                        }

                        // find custom groups containing deleted persons
                        var customGroupsToAffect = new List<long>();
                        // A group is affected only when at least one of its members is in the
                        // deleted set.
                        foreach (var groupID in customGroups)
                        {
                            using (var cmd = conn.CreateCommand())
                            {
                                cmd.CommandText =
                                    $"SELECT COUNT() FROM PersonGroup{groupID} WHERE ID IN (SELECT ID FROM {deletedPersonTable});";
                                long personsCount = 0;
                                var count = cmd.ExecuteScalar();
                                if ((count != null) && !DBNull.Value.Equals(count))
                                {
                                    personsCount = count.ToInt64();
                                }
                                if (personsCount > 0)
                                {
                                    customGroupsToAffect.Add(groupID);
                                }
                            }
                        }

                        if (customGroupsToAffect.Count > 0)
                        {
                            // delete groups with no persons left
                            foreach (var groupID in customGroupsToAffect)
                            {
                                using (var cmd = conn.CreateCommand())
                                {
                                    // Counts the members that survive: a group holding IDs 4, 9
                                    // and 12 with 9 deleted keeps 2 and is only cleared, while one
                                    // holding just 9 keeps 0 and is deleted.
                                    cmd.CommandText =
                                        $"SELECT COUNT() FROM PersonGroup{groupID} WHERE ID NOT IN (SELECT ID FROM {deletedPersonTable});";
                                    long personsCount = 0;
                                    var count = cmd.ExecuteScalar();
                                    if ((count != null) && !DBNull.Value.Equals(count))
                                    {
                                        personsCount = count.ToInt64();
                                    }
                                    // Each group's member table is backed up by ClearDeleted or
                                    // DeleteGroup. DeleteGroup also adds the master row to
                                    // Restore_{deletionID}, creating it the first time.
                                    if (personsCount > 0)
                                    {
                                        // clear deleted persons
                                        ClearDeleted(groupID, deletionID);
                                    }
                                    else
                                    {
                                        // delete group
                                        DeleteGroup(groupID, deletionID);
                                    }
                                }
                            }
                        }

                        using (var cmd = conn.CreateCommand())
                        {
                            // Emptying happens only inside this branch, where the staging table is
                            // known to exist; it must come after the per-group calls, which read
                            // the table.
                            cmd.CommandText = $"DELETE FROM {deletedPersonTable};";
                            cmd.ExecuteNonQuery();
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Backs up a member table under Restore_{deletionID}_{group}, then removes the IDs staged
        /// in DELETED_PERSONS_{deletionID}. It relies on RecalculateCustomGroups having filled that
        /// table first.
        /// </summary>
        private void ClearDeleted(long groupForClear, string deletionID)
        {
            deletionID = SanitizeIdentifier(deletionID);
            try
            {
                ExecuteCommandSync(conn =>
                {
                    var deletedPersonTable = $"DELETED_PERSONS_{deletionID}";
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = $"CREATE TEMPORARY TABLE Restore_{deletionID}_{groupForClear} AS SELECT * FROM PersonGroup{groupForClear};";
                        cmd.ExecuteNonQuery();

                        // clear deleted persons
                        cmd.CommandText =
                            $"DELETE FROM PersonGroup{groupForClear} WHERE ID IN (SELECT ID FROM {deletedPersonTable});";
                        cmd.ExecuteNonQuery();
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Backs up one member table under deletionID, then replaces its contents with persons
        /// through UpdateColorGroup, which runs its own ExecuteCommandSync call.
        /// </summary>
        public void UpdateGroup(long @group, List<long> persons, string deletionID)
        {
            deletionID = SanitizeIdentifier(deletionID);
            try
            {
                ExecuteCommandSync(conn =>
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = $"CREATE TEMPORARY TABLE Restore_{deletionID}_{@group} AS SELECT * FROM PersonGroup{@group};";
                        cmd.ExecuteNonQuery();
                    }
                    UpdateColorGroup(@group, persons);
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Makes sure a member table exists for groupId before other methods query or insert into
        /// it.
        /// </summary>
        public void CheckGroup(long groupId)
        {
            try
            {
                ExecuteCommandSync(conn =>
                {
                    CreateTable(conn, groupId);
                });
            }
            catch (Exception)
            {
            }
        }

        // keeps only characters that are valid in an unquoted table name
        private static string SanitizeIdentifier(string value)
        {
            // Null passes through unchanged, which UpdateFourColorGroup relies on to skip its
            // backups.
            if (value == null) { return null; }

            var builder = new StringBuilder(value.Length);
            foreach (var ch in value)
            {
                // char.IsLetterOrDigit accepts any Unicode letter or digit, not only ASCII; for
                // example, del-01 a becomes del01a.
                if (char.IsLetterOrDigit(ch) || ch == '_')
                {
                    builder.Append(ch);
                }
            }
            return builder.ToString();
        }
    }
}
