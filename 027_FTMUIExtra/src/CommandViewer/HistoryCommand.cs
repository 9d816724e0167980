/*
 * Holds one recorded command's metadata and its old and new field values, and works out which
 * values changed for display. OldValueChanges and NewValueChanges both call GetChanges with the
 * two dictionaries swapped, so each side flags its own keys against the other side.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FTM.UI.Extra.CommandViewer
{
    public class HistoryCommand
    {
        public string Name { get; set; }

        public int Id { get; set; }

        public int ChangeMacroCommandId { get; set; }

        public int TableId { get; set; }

        public int CommandType { get; set; }

        public IDictionary<string, Tuple<object, bool>> OldValueChanges
        {
            get
            {
                return GetChanges(OldValueData, NewValueData);
            }
        }

        public IDictionary<string, Tuple<object, bool>> NewValueChanges
        {
            get
            {
                return GetChanges(NewValueData, OldValueData);
            }
        }

        public bool IsOldValuesVisible => OldValueData.Count > 0;

        public bool IsNewValuesVisible => NewValueData.Count > 0;

        public string TableName { get; set; }

        public int OrderNumber { get; set; }

        public string Description { get; set; }

        public IDictionary<string, object> OldValueData { get; set; } = new Dictionary<string, object>();

        public IDictionary<string, object> NewValueData { get; set; } = new Dictionary<string, object>();

        public string Header => $"({OrderNumber}) {TableName}";

        public string Uid { get; set; }


        /// <summary>
        /// A key of dict1 is flagged true when dict2 lacks it, when exactly one side is null, or
        /// when Equals reports a difference. For example, dict1 {A:1, B:2} and dict2 {A:1} give A
        /// false and B true. Keys found only in dict2 never appear in the result.
        /// </summary>
        private IDictionary<string, Tuple<object, bool>> GetChanges(IDictionary<string, object> dict1, IDictionary<string, object> dict2)
        {
            return dict1.Keys.ToDictionary(key => key, key => new Tuple<object, bool>(dict1[key], !dict2.ContainsKey(key) || (dict2[key] == null && dict1[key] != null || (dict2[key] != null && (dict1[key] == null || !dict2[key].Equals(dict1[key]))))));
        }
    }
}
