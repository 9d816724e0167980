using System.Threading.Tasks;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Kinship queries and the attach and detach operations that change family links.
    /// </summary>
    public interface IKinshipManager
    {
        /// <summary>
        /// Calculates the kinship (but only in one direction).
        /// </summary>
        /// <param name="ego">The ego (root) person.</param>
        /// <param name="other">The relative.</param>
        /// <returns>The <see cref="IKinship"/> object.</returns>
        IKinship CalculateKinship(PersonID ego, PersonID other);

        /// <summary>
        /// Calculates the kinship asynchronously.
        /// </summary>
        /// <param name="ego">The ego (root) person.</param>
        /// <param name="other">The relative.</param>
        /// <returns>The <see cref="IKinship"/> object.</returns>
        Task<IKinship> CalculateKinshipAsync(PersonID ego, PersonID other);

        /// <summary>
        /// Calculates the kinships in both directions.
        /// </summary>
        /// <param name="ego">The ego (root) person.</param>
        /// <param name="other">The relative.</param>
        /// <returns>An array of <see cref="IKinship"/> objects with 2 members.</returns>
        IKinship[] CalculateKinships(PersonID ego, PersonID other);

        /// <summary>
        /// Gets the "apex" of kinship, either a common ancestor or
        /// common descendant.
        /// </summary>
        /// <param name="kinship">The kinship object.</param>
        /// <returns>An <see cref="IPerson"/>, or <see cref="IRelationship"/> object.</returns>
        /// <remarks>In the future, this may be <see cref="IChild"/>.</remarks>
        object GetKinshipApex(IKinship kinship);

        /// <summary>
        /// The pivot is returned as an object, like the apex, so callers must test its runtime
        /// type.
        /// </summary>
        object GetKinshipPivot(IKinship kinship);

        object GetCommonRelative(IKinship kinship);

        /// <summary>
        /// When includeEgo is true, the ego is the first step of the returned path.
        /// </summary>
        IKinship[] GetKinshipPath(IKinship kinship, bool includeEgo);

        IKinship[] GetKinshipSteps(IKinship kinship, bool includeEgo);

        bool IsAncestor(IKinship kinship);

        bool IsDescendant(IKinship kinship);

        /// <summary>
        /// The two degree methods count the same kinship under different reckonings.
        /// </summary>
        int GetCanonDegree(IKinship kinship);

        int GetCivilDegree(IKinship kinship);

        /// <summary>
        /// Counts the number of generations above and below the specified ego.
        /// </summary>
        /// <param name="ego">The head of the tree whose generations are counted.</param>
        /// <param name="includeDescendants">if set to <see langword="true"/>
        /// include the descendants.</param>
        /// <param name="includeAncestors">if set to <see langword="true"/>
        /// include the ancestors.</param>
        /// <returns>A count of generations.</returns>
        /// <remarks>This implementation will stop counting at the first generation
        /// that contains an attachment to a parent side person found in the tree
        /// of another ego.</remarks>
        int CountGenerations(PersonID ego, bool includeDescendants, bool includeAncestors);

        /// <summary>
        /// Returns the ego's descendants as kinship objects rather than as people.
        /// </summary>
        IKinship[] GetDescendants(PersonID ego);

        IKinship[] GetAncestors(PersonID ego);

        /// <summary>
        /// Returns the new child link. DetachChild returns the person that was removed.
        /// </summary>
        IChild AttachChild(IPerson child, IRelationship family);

        IPerson DetachChild(IChild child, IRelationship family);

        /// <summary>
        /// The role selects which spouse slot of the family is set.
        /// </summary>
        IPerson AttachSpouse(string role, IPerson spouse, IRelationship family);

        IPerson DetachSpouse(string role, IRelationship family);
    }
}
