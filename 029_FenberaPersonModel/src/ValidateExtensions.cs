using System.Collections.Generic;
using System.Linq;

namespace Fenbera.PersonModel
{
    /// <summary>
    /// Each check appends to a shared error list and returns true only when that list is empty, so
    /// a false result can come from errors added before the call.
    /// </summary>
    public static class ValidateExtensions
    {
        /// <summary>
        /// Validate a Citation
        /// </summary>
        /// <param name="citation">The Citation to validate</param>
        /// <param name="errors">Errors found while validating</param>
        /// <returns>True if Citation is valid, otherwise false</returns>
        public static bool IsValid(this Citation citation, ref List<string> errors)
        {
            // A caller may pass null; a new list is then created and returned through the ref
            // parameter.
            if (errors == null)
                errors = new List<string>();

            if (citation.Gid == null)
            {
                errors.Add($"Citation.Gid is null. {(citation.Title != null ? $"Citation title: {citation.Title}" : string.Empty)}");
            }
            else
            {
                //  Temporary items may not have the linked Person info
                //
                UserCitationGID userCitationGid = citation.Gid.AsUserCitationGID();
                // Only temporary user citations must carry a PersonGid; permanent ones may leave
                // it null.
                if (userCitationGid != null && userCitationGid.Detail.IsTemporary && citation.PersonGid == null)
                {
                    errors.Add($"Citation.PersonGid is null. Citation {citation.Gid.Value}");
                }
            }

            // Reflects every error collected so far, not only those found for this citation.
            return !errors.Any();
        }

        /// <summary>
        /// Validate a CitationRepository
        /// </summary>
        /// <param name="repository">The CitationRepository to validate</param>
        /// <param name="errors">Errors found while validating</param>
        /// <returns>True if CitationRepository is valid, otherwise false</returns>
        public static bool IsValid(this CitationRepository repository, ref List<string> errors)
        {
            if (errors == null)
                errors = new List<string>();

            if (repository.Gid == null)
            {
                errors.Add($"CitationRepository.Gid is null. {(repository.Name != null ? $"Repository name: {repository.Name}" : string.Empty)}");
            }

            return !errors.Any();
        }

        /// <summary>
        /// Validate a CitationSource
        /// </summary>
        /// <param name="source">The CitationSource to validate</param>
        /// <param name="errors">Errors found while validating</param>
        /// <returns>True if CitationSource is valid, otherwise false</returns>
        public static bool IsValid(this CitationSource source, ref List<string> errors)
        {
            if (errors == null)
                errors = new List<string>();

            if (source.Gid == null)
            {
                errors.Add($"CitationSource.Gid is null. {(source.Title != null ? $"Source title: {source.Title}" : string.Empty)}");
            }

            return !errors.Any();
        }
        
        /// <summary>
        /// Validate a Container
        /// </summary>
        /// <param name="container">The Container to validate</param>
        /// <param name="errors">Errors found while validating</param>
        /// <returns>True if Container is valid, otherwise false</returns>
        public static bool IsValid(this Container container, ref List<string> errors)
        {
            if (errors == null)
                errors = new List<string>();

            //  Check Trees
            //      Null Gids
            //      Null Names for Temporary Ids
            //
            foreach (var tree in container.Trees)
            {
                // Results are ignored here; each check adds to the same list, so the final return
                // covers all of them.
                tree.IsValid(ref errors);
            }

            //  Check Persons
            //      Null Gids
            //      Temporary Identifiers in Persons
            //
            foreach (var person in container.Persons)
            {
                // Passing the container lets temporary family links be resolved against
                // Container.Persons.
                person.IsValid(ref errors, container);

                //  Evidence exists in two places:
                //      1.  Person
                //      2.  Attribute, Gender, Event, etc...
                //
                //  We must validate that Evidence in the Attribute exists where ever a UserCitationGID appears
                //
                foreach (var attribute in person.Genders)
                {
                    // Gender attributes have no TypeString used here, so a fixed label names them
                    // in the messages.
                    ValidateEvidence(attribute.Evidence, container, ref errors, "Gender");
                }

                foreach (var attribute in person.Events)
                {
                    ValidateEvidence(attribute.Evidence, container, ref errors, attribute.TypeString);
                }

                foreach (var attribute in person.Names)
                {
                    ValidateEvidence(attribute.Evidence, container, ref errors, attribute.TypeString);
                }

                foreach (var attribute in person.Identifiers)
                {
                    ValidateEvidence(attribute.Evidence, container, ref errors, attribute.TypeString);
                }
            }

            //  Citations
            //
            foreach (var citation in container.Citations)
            {
                citation.IsValid(ref errors);
            }

            //  Sources
            //
            foreach (var source in container.Sources)
            {
                source.IsValid(ref errors);
            }

            //  Repositories
            //
            foreach (var repository in container.Repositories)
            {
                repository.IsValid(ref errors);
            }

            return !errors.Any();
        }

        /// <summary>
        /// Validate a Tree
        /// </summary>
        /// <param name="tree">The Tree to validate</param>
        /// <param name="errors">Errors found while validating</param>
        /// <returns>True if Tree is valid, otherwise false</returns>
        public static bool IsValid(this Tree tree, ref List<string> errors)
        {
            if (errors == null)
                errors = new List<string>();

            if (tree.Gid == null)
            {
                errors.Add($"Tree.Gid is null. {(tree.Name != null ? $"Name: {tree.Name}" : string.Empty)}");
            }
            else
            {
                //  Temporary 'Ids' may not have a Tree.Name
                //
                MemberTreeGID memberTreeGid = tree.Gid.AsMemberTreeGID();
                BigTreeGID bigTreeGid = tree.Gid.AsBigTreeGID();
                // && binds tighter than ||, so this holds when either the member-tree or the
                // big-tree form of the Gid is temporary.
                if (memberTreeGid != null && memberTreeGid.Detail.IsTemporary || bigTreeGid != null && bigTreeGid.Detail.IsTemporary)
                {
                    if (tree.Name == null)
                    {
                        errors.Add($"Tree.Name is null. Tree.Gid: {tree.Gid.Value}");
                    }
                }
            }

            return !errors.Any();
        }

        /// <summary>
        /// Validate a Person
        /// </summary>
        /// <param name="person">The Person to validate</param>
        /// <param name="errors">Errors found while validating</param>
        /// <param name="container">Person's container</param>
        /// <returns>True if Person is valid, otherwise false</returns>
        public static bool IsValid(this Person person, ref List<string> errors, Container container = null)
        {
            if (errors == null)
                errors = new List<string>();

            if (person.Gid == null)
            {
                errors.Add($"Person.Gid is null. {(person.Names.Count>0 ? $"Name: {person.Names[0].Given} {person.Names[0].Surname}" : string.Empty)}");
            }
            else
            {
                //  Family members of a temporary Person that have Temporary Ids must be present in the Container
                //
                MemberTreePersonGID memberTreePersonGid = person.Gid.AsMemberTreePersonGID();
                BigTreePersonGID bigTreePersonGid = person.Gid.AsBigTreePersonGID();
                // Family links are checked only for temporary persons, and among those links only
                // targets that are themselves temporary must be in the container.
                if (memberTreePersonGid != null && memberTreePersonGid.Detail.IsTemporary || bigTreePersonGid != null && bigTreePersonGid.Detail.IsTemporary)
                {
                    foreach (FamilyRelation relation in person.Family)
                    {
                        MemberTreePersonGID memberTreePersonGidRelation = relation.TargetGid.AsMemberTreePersonGID();
                        BigTreePersonGID bigTreePersonGidRelation = relation.TargetGid.AsBigTreePersonGID();
                        if ((memberTreePersonGidRelation != null && memberTreePersonGidRelation.Detail.IsTemporary) ||
                            (bigTreePersonGidRelation != null && bigTreePersonGidRelation.Detail.IsTemporary))
                        {
                            // Without a container the link cannot be resolved, so each temporary
                            // link is reported as an error rather than skipped.
                            if (container == null)
                            {
                                errors.Add($"Container is null. A Container is required for family member {relation.TargetGid.Value}, a {relation.Type} of Person {person.Gid}");
                            }
                            else
                            {
                                // All is true on an empty Persons list, so any temporary link then
                                // reports as missing.
                                if (container.Persons.All(p => p.Gid != relation.TargetGid))
                                {
                                    errors.Add($"Family member {relation.TargetGid.Value}, a {relation.Type} of Person {person.Gid} is not found in Container.Persons");
                                }
                            }
                        }
                    }
                }
            }

            return !errors.Any();
        }

        /// <summary>
        /// Reports null Gids and temporary user citations that are not in Container.Citations;
        /// non-temporary citations are not looked up. The container must not be null.
        /// </summary>
        private static void ValidateEvidence(IEnumerable<EvidencePointer> evidencePointers, Container container, ref List<string> errors, string type)
        {
            foreach (EvidencePointer ep in evidencePointers)
            {
                if (ep.Gid == null)
                {
                    errors.Add($"EvidencePointer.Gid is null in {type} attribute");
                }
                else
                {
                    UserCitationGID userCitationGid = ep.Gid.AsUserCitationGID();
                    if (userCitationGid != null && userCitationGid.Detail.IsTemporary && container.Citations.All(c => c.Gid != userCitationGid))
                    {
                        errors.Add($"UserCitation {userCitationGid.Value} in {type} attribute is not found in Container.Citations");
                    }
                }
            }
        }
    }
}
