using System;
using System.Collections.Generic;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Defines a relationship between two people.
    /// </summary>
    public interface IRelationship : IIdentifiable<RelationshipID>, IFactContainer, IEquatable<IRelationship>
    {
        /// <summary>
        /// The two people of the relationship. Which one is Primary is given by the roles used in
        /// AddPerson.
        /// </summary>
        IPerson Primary { get; set; }

        IPerson Secondary { get; set; }

        RelationshipNature Nature { get; set; }

        RelationshipStatus Status { get; set; }

        /// <summary>
        /// True when at least one person in the relationship is living.
        /// </summary>
        bool IsLivingPersonInRelationship { get; }

        /// <summary>
        /// Provides the Preferfred Reference Number of the Primary Person
        /// </summary>
        /// <returns>Reference Number</returns>
        string GetAutoReferenceNumber();

        /// <summary>
        /// AddChild returns the new child link. RemoveChild takes the person.
        /// </summary>
        IChild AddChild(IPerson child);

        void AddPerson(string role, IPerson person);

        void RemoveChild(IPerson child);

        /// <summary>
        /// Sorted by default, unlike IPerson.GetRelationships.
        /// </summary>
        IList<IChild> GetChildren(bool sort = true);
    }
}
