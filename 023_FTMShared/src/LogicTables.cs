/*
 * Evaluates a decision table held as one boolean per rule column. Start gives an empty list, each
 * Condition narrows it, and each Action runs its delegate if any column marked 'X' is still true.
 * Every pattern string must match the table's length.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace FTM.Shared
{
    public class LogicTable
    {
        public static List<bool> Start()
        {
            return new List<bool>();
        }
    }

    public static class LogicTableExtensions
    {
        /// <summary>
        /// An empty table is first filled with true, one per character, so the first pattern fixes
        /// the column count. '-' keeps a column, 'T' needs test true, 'F' needs it false and any
        /// other character clears it: test true with "TF-" on [true,true,true] gives
        /// [true,false,true]. The result is a new list.
        /// </summary>
        public static List<bool> Condition(this List<bool> table, bool test, string tableValues)
        {
            if (table.Count == 0)
            {
                table.AddRange(tableValues.ToCharArray().Select(i => true));
            }

            if (table.Count != tableValues.Length)
            {
                throw new Exception();
            }
            var pTest = test;
            var condTable = new List<bool>();
            for (var i = 0; i < tableValues.Length; ++i)
            {
                switch (tableValues[i])
                {
                    case '-':
                        condTable.Add(table[i]);
                        break;
                    case 'T':
                        condTable.Add(table[i] && pTest);
                        break;
                    case 'F':
                        condTable.Add(table[i] && !(pTest));
                        break;
                    default:
                        condTable.Add(false);
                        break;

                }
            }

            return condTable;
        }

        /// <summary>
        /// These overloads evaluate the Func once, at once, or only reorder arguments.
        /// </summary>
        public static List<bool> Condition(this List<bool> table, Func<bool> test, string tableValues)
        {
            return Condition(table, test.Invoke(), tableValues);
        }
        public static List<bool> Condition(this List<bool> table, string tableValues, Func<bool> test)
        {
            return Condition(table, test.Invoke(), tableValues);
        }
        public static List<bool> Condition(this List<bool> table, string tableValues, bool test)
        {
            return Condition(table, test, tableValues);
        }

        /// <summary>
        /// Runs the action at most once however many columns match, and returns the same list so
        /// more actions can be chained; a length mismatch throws.
        /// </summary>
        public static List<bool> Action(this List<bool> table, Action action, string tableValues)
        {
            if (table.Count != tableValues.Length)
            {
                throw new Exception();
            }
            var anyAction = false;

            for (var i = 0; i < tableValues.Length; ++i)
            {
                if (tableValues[i] == 'X' && table[i])
                {
                    anyAction = true;
                }
            }
            if (anyAction)
            {
                action.Invoke();
            }
            return table;
        }

        public static List<bool> Action(this List<bool> table, string tableValues, Action action)
        {
            return Action(table, action, tableValues);
        }
    }
}
