/*
 * Implements FORMAT_RELATIONSHIP, a scalar SQLite function that formats a relationship from two
 * preformatted person strings in one query row. The first argument is a GUID string naming a
 * FormattingFunctionParameter in CustomFunctionParameterProvider. Its ordered column list maps
 * index i to args[i + 1], its Parameter supplies the FormatInfo, and its last ID and result form a
 * one-row cache. Invoke wraps both strings in a RelationshipProxy, whose other members throw
 * NotImplementedException; Invoke catches that and returns null.
 */
using System;
using System.Data.SQLite;
using FTM.Data.DF.Utils;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.SQLiteCustomFunctions
{
    #region Relationship formatting custom function

    /// <summary>
    /// A user defined FORMAT_RELATIONSHIP function.
    /// </summary>
    [SQLiteFunction(Name = "FORMAT_RELATIONSHIP", Arguments = -1, FuncType = FunctionType.Scalar)]
    public class RelationshipFormattingFunction : SQLiteFunction
    {
        /// <summary>
        /// Returns null in four cases: fewer than two arguments, an unparsable GUID, an unknown or
        /// wrongly typed parameter, or fewer than Count + 1 arguments. None of these early returns
        /// are cached.
        /// </summary>
        public override object Invoke(object[] args)
        {
            if ((args == null) || (args.Length < 2))
            {
                return (null);
            }
            Guid guid;
            if (!Guid.TryParse(args[0] as string, out guid))
            {
                return (null); //internal error
            }
            FormattingFunctionParameter paramDescription = CustomFunctionParameterProvider.Instance[guid] as FormattingFunctionParameter;
            if (paramDescription == null)
            {
                return (null); //internal error
            }

            if (args.Length < (paramDescription.SentColumnsOrderedList.Count + 1))
            {
                return (null);
            }

            var index = paramDescription.SentColumnsOrderedList.FindIndex(val => val.Equals("ID", StringComparison.OrdinalIgnoreCase)); //ensure exists
            long? id = null;
            try
            {
                // A null, DBNull or unconvertible ID leaves id null: the row is still formatted,
                // but its result is neither looked up in nor stored in the cache.
                id = Convert.ToInt64(args[index + 1]);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException)
            {
                //intentionally ignored
            }


            if (id.HasValue)
            {
                //same row as last time, reuse the cached result
                if (id.Value == paramDescription.LastProccessedID)
                {
                    return (paramDescription.LastProccessedResult);
                }
            }

            string result = null;

            // With no FormatInfo parameter, result stays null and that null is cached for the ID.
            if (paramDescription.Parameter != null)
            {
                var info = paramDescription.Parameter as FormatInfo;
                if (info != null)
                {
                    string person1FormattedString;
                    // Both person columns must be listed or the call returns null; a listed column
                    // holding NULL just gives a null string.
                    if (!TryGetValue(paramDescription, args, "Person1FormattedString", out person1FormattedString)) { return (null); }

                    string person2FormattedString;
                    if (!TryGetValue(paramDescription, args, "Person2FormattedString", out person2FormattedString)) { return (null); }
                    
                    var relationship = new RelationshipProxy(person1FormattedString, person2FormattedString);
                    try
                    {
                        // The format string is null, so the FormatInfo picks the layout. A
                        // NotImplementedException leaves result null, which is still cached, while
                        // other exceptions are rethrown unchanged.
                        result = info.Format(null, relationship, null);
                    }
                    catch (NotImplementedException)
                    {
                        //ignore
                    }
                    catch
                    {
                        throw;
                    }

                }
            }

            // A successful or null result replaces the single cached entry whenever the row had a
            // usable ID.
            if (id.HasValue)
            {
                paramDescription.LastProccessedID = id.Value;
                paramDescription.LastProccessedResult = result; //BOX
            }

            return (result);
        }

        /// <summary>
        /// Returns false only when columnTitle is not listed (case-insensitive). NULL, DBNull or a
        /// value not castable to T gives default(T) but still returns true; for example, an integer
        /// in a string column yields null.
        /// </summary>
        private static bool TryGetValue<T>(FormattingFunctionParameter paramDescription, object[] args, string columnTitle, out T value)
        {
            var index = paramDescription.SentColumnsOrderedList.FindIndex(val => val.Equals(columnTitle, StringComparison.OrdinalIgnoreCase)); 
            if (index < 0) { value = default(T); return (false); }

            //NOTE: No need to convert to strings because we are accessing primitives anyway in this particular implemenation for performance reasons.
            if ((args[index + 1] != null) && !DBNull.Value.Equals(args[index + 1]))
            {
                try
                {
                    value = (T)args[index + 1];
                }
                catch
                {
                    value = default(T);
                }
            }
            else
            {
                value = default(T);
            }

            return (true);
        }
    }

    #endregion

    #region Internal type to enable formatting without needing back refs.

    /// <summary>
    /// Adapter that lets the FormatInfo read a relationship from two strings alone. Only Primary
    /// and Secondary return values; every other member throws NotImplementedException.
    /// </summary>
    internal class RelationshipProxy : IRelationship
    {
        private string _person1FormattedString;
        private string _person2FormattedString;

        public RelationshipProxy(string person1FormattedString, string person2FormattedString)
        {
            _person1FormattedString = person1FormattedString;
            _person2FormattedString = person2FormattedString;
        }

        #region IRelationship Members

        public FactManager Facts
        {
            get { throw new NotImplementedException(); }
        }

        public RelationshipID ID
        {
            get { throw new NotImplementedException(); }
        }

        public IChild AddChild(IPerson child)
        {
            throw new NotImplementedException();
        }

        public void AddPerson(string role, IPerson person)
        {
            throw new NotImplementedException();
        }

        public bool Equals(IRelationship other)
        {
            throw new NotImplementedException();
        }

        public string GetAutoReferenceNumber()
        {
            throw new NotImplementedException();
        }

        public System.Collections.Generic.IList<IChild> GetChildren(bool sort = true)
        {
            throw new NotImplementedException();
        }

        public bool IsLivingPersonInRelationship
        {
            get { throw new NotImplementedException(); }
        }

        public RelationshipNature Nature
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public IPerson Primary
        {
            get
            {
                IPerson person = null;
                // A null string gives a null Primary. Each read builds a new
                // PersonFormattedStringProviderProxy, so two reads return different objects.
                if (_person1FormattedString != null)
                {

                    person = new PersonFormattedStringProviderProxy(_person1FormattedString);
                }
                return (person);
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public void RemoveChild(IPerson child)
        {
            throw new NotImplementedException();
        }

        public IPerson Secondary
        {
            get
            {
                IPerson person = null;
                // Mirrors Primary: a null second string gives a null Secondary, and each read
                // returns a fresh proxy.
                if (_person2FormattedString != null)
                {
                    person = new PersonFormattedStringProviderProxy(_person2FormattedString);
                }
                return (person);
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public RelationshipStatus Status
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        #endregion
    }

    #endregion
}
