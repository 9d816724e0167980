/*
 * Holds one preformatted display string and returns it from ToString("G"). Any other format, both
 * other ToString overloads and every other IPerson member throw NotImplementedException, so
 * anything that touches ids, names, facts or relationships fails at the first call.
 */
using System;
using System.Collections.Generic;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.SQLiteCustomFunctions
{
    //The purpose of this class is to obtain formatted person display name from SQL query and return it when requested
    // via its public interface as if it was a regular instance of IPerson with a complete implementation.
    // keeping this class severely skinny is the aim
    internal partial class PersonFormattedStringProviderProxy : IPerson
    {
        /// <summary>
        /// Stores the string as given; null is accepted and would be returned by ToString("G").
        /// </summary>
        public PersonFormattedStringProviderProxy(string generalFormattedString)
        {
            _generalFormattedString = generalFormattedString;
        }

        #region not implemented

        /// <summary>
        /// Every member in this region throws NotImplementedException, getters and setters alike,
        /// whatever the arguments.
        /// </summary>
        public IFact Birth
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public IFact Death
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public PersonID ExternalID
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

        public FactManager Facts
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Father, Mother and Spouse throw, so walking the tree from this proxy stops at the first
        /// step.
        /// </summary>
        public IPerson Father
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public FormatInfo Formatter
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

        public ICropShape PreferredMediaFileCrop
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

        public bool HasAttachments
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// ID, IDIntegral and PID all throw, so the proxy cannot be keyed by id.
        /// </summary>
        public PersonID ID
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public int IDIntegral
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// IsDead throws, like Birth and Death, so no life details come through the proxy.
        /// </summary>
        public bool IsDead
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public IFact Marriage
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public IPerson Mother
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Name throws even though a formatted name is held; the text is reachable only through
        /// ToString("G").
        /// </summary>
        public IPersonName Name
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

        public IMedia Photo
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

        public PersonID PID
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public Sex Sex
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

        public IPerson Spouse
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

        /// <summary>
        /// Adding children or relationships throws, so the proxy cannot be edited.
        /// </summary>
        public IChild AddChild(IPerson child)
        {
            throw new NotImplementedException();
        }

        public IChild AddChild(IRelationship relationship, IPerson child)
        {
            throw new NotImplementedException();
        }

        public IRelationship AddRelationship(string role, IPerson person)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Equals throws rather than returning false, so comparing a proxy with another IPerson
        /// fails.
        /// </summary>
        public bool Equals(IPerson other)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Filtering throws, so proxies cannot pass through person filters.
        /// </summary>
        public bool FilterMatch(PersonFilterParameters parameters)
        {
            throw new NotImplementedException();
        }

        public bool FilterMatchVital(PersonFilterParameters parameters)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// GetAutoReferenceNumber throws; no reference data is held here.
        /// </summary>
        public string GetAutoReferenceNumber()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// All child, parent and relationship queries throw, including the overload with the
        /// optional sort flag.
        /// </summary>
        public IList<IChild> GetChildren()
        {
            throw new NotImplementedException();
        }

        public IList<IChild> GetChildren(IRelationship relationship)
        {
            throw new NotImplementedException();
        }

        public IList<IRelationship> GetParents()
        {
            throw new NotImplementedException();
        }

        public IRelationship GetPreferredParents()
        {
            throw new NotImplementedException();
        }

        public IRelationship GetPreferredRelationship()
        {
            throw new NotImplementedException();
        }

        public IRelationship GetRelationship(RelationshipID id)
        {
            throw new NotImplementedException();
        }

        public IList<IRelationship> GetRelationships(bool sort = false)
        {
            throw new NotImplementedException();
        }

        public void RemoveRelationship(IRelationship relationship)
        {
            throw new NotImplementedException();
        }

        public void SetPreferredParents(IRelationship parents)
        {
            throw new NotImplementedException();
        }

        public void SetPreferredRelationship(IRelationship relationship)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Throws, even though only the provider differs from ToString(string).
        /// </summary>
        public string ToString(IFormatProvider formatProvider)
        {
            throw new NotImplementedException();
        }

        #endregion not implemented

        public string ToString(string format)
        {
            // The comparison is ordinal and case-sensitive: "G" returns the string, while "g",
            // null or "" fall through and throw.
            if (format == "G")
            {
                return _generalFormattedString;
            }

            throw new NotImplementedException();
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            // Throws for every format, "G" included, so callers must use the one-argument overload
            // to get the string.
            throw new NotImplementedException();
        }
    }
}
