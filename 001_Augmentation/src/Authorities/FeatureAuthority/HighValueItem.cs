/*
 * Describes one typed entry: a required name key, zero or more parent name keys taken from a
 * '|'-separated string, and flag bits from which male and female are read. Items order by type
 * alone, which HighValueData's sort relies on. The HasParentNameKey helpers match keys by exact,
 * case-sensitive string equality.
 */
using System;
using System.Collections.Generic;

namespace Augmentation.Authorities.FeatureAuthority
{
    public class HighValueItem : IComparable<HighValueItem>
    {
        public const char ParentNameKeyDelimiter = '|';

        private HighValueType type;
        private string nameKey;
        private string[] parentNameKeys;
        private HighValueFlags flags;
        /// <summary>
        /// Keeps the trimmed original parent-key text so HighValueData.ToBinary can write it back
        /// as one string.
        /// </summary>
        internal string parentNameKeyString;

        public HighValueItem(HighValueType type, string nameKey, string parentNameKeys, HighValueFlags flags)
        {
            this.type = type;

            if (nameKey == null)
                throw new ArgumentNullException("NameKey must not be null", "nameKey");
            this.nameKey = nameKey;

            parentNameKeyString = parentNameKeys.Trim();
            // Each split key is trimmed and must not be empty. So " a | b " gives ["a", "b"],
            // while "a||b" throws InvalidDataException.
            if (!string.IsNullOrEmpty(parentNameKeys))
            {
                this.parentNameKeys = parentNameKeys.Split(ParentNameKeyDelimiter);
                for (int i = 0; i < this.parentNameKeys.Length; i++)
                {
                    this.parentNameKeys[i] = this.parentNameKeys[i].Trim();
                    if (this.parentNameKeys[i].Length == 0)
                        throw new System.IO.InvalidDataException("Empty parent name key found for high value item, " + this.ToString());
                }
            }
            else
            {
                // An empty array rather than null lets HasParentNameKey loop without a null check.
                this.parentNameKeys = new string[0];
            }

            this.flags = flags;
        }

        public bool HasParentNameKey(string text)
        {
            foreach (string s in parentNameKeys)
            {
                if (s == text)
                    return true;
            }
            return false;
        }

        public bool HasNameKeyOrParentNameKey(string text)
        {
            return (nameKey == text || HasParentNameKey(text));
        }

        public override string ToString()
        {
            return string.Format("Type: {0}, NameKey: {1}, ParentNameKeys: {2}, Flags: {3}", type, nameKey, parentNameKeyString, flags);
        }

        #region IComparable<HighValueItem> Members

        /// <summary>
        /// Compares only the type, so two items with the same type sort as equal whatever their
        /// keys or flags.
        /// </summary>
        public int CompareTo(HighValueItem item)
        {
            return type.CompareTo(item.type);
        }

        #endregion

        #region Properties

        public HighValueType Type
        {
            get { return type; }
        }

        public string NameKey
        {
            get { return nameKey; }
        }

        public ICollection<string> ParentNameKeys
        {
            get { return parentNameKeys; }
        }

        public HighValueFlags Flags
        {
            get { return flags; }
        }

        /// <summary>
        /// True when the Male bit is set in flags, even if Female is set as well.
        /// </summary>
        public bool IsMale
        {
            get { return ((flags & HighValueFlags.Male) != HighValueFlags.None); }
        }

        public bool IsFemale
        {
            get { return ((flags & HighValueFlags.Female) != HighValueFlags.None); }
        }

        #endregion
    }
}
