/*
 * Attaches evidence pointers to attributes without creating duplicates. A single attribute
 * receives a pointer only if its Evidence does not already contain it, and a sequence receives it
 * item by item. AddEvidenceToAllAttributes spreads one pointer over all six attribute lists of a
 * person.
 */
using Fenbera.PersonModel;
using System.Linq;
using System.Collections.Generic;

namespace Fenbera.PersonModel
{
    public static class EvidenceExtension
    {
        public static void AddEvidence(this AttributeBase attribute, EvidencePointer evidencePointer)
        {
            if (!attribute.Evidence.Contains(evidencePointer))
            {
                attribute.Evidence.Add(evidencePointer);
            }
        }

        public static void AddEvidence(this IEnumerable<AttributeBase> attributeList, EvidencePointer evidencePointer)
        {
            foreach (var a in attributeList)
            {
                a.AddEvidence(evidencePointer);
            }
        }

        public static void AddEvidenceToAllAttributes(this Person person, EvidencePointer evidencePointer)
        {
            // Matching on Gid reuses the instance already held in person.Evidence, so every
            // attribute then points at that same object instead of a second pointer with the same
            // Gid.
            var existingEvidencePointer = person.Evidence.FirstOrDefault(ep => ep.Gid == evidencePointer.Gid);
            if (existingEvidencePointer != null)
            {
                evidencePointer = existingEvidencePointer;
            }
            else
            {
                person.Evidence.Add(evidencePointer);
            }
            person.Names.AddEvidence(evidencePointer);
            person.Genders.AddEvidence(evidencePointer);
            person.Events.AddEvidence(evidencePointer);
            person.Family.AddEvidence(evidencePointer);
            person.Relations.AddEvidence(evidencePointer);
            person.Identifiers.AddEvidence(evidencePointer);
        }
    }
}
