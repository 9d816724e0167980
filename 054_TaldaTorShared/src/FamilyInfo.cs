/*
 * Holds a movable window onto a family tree: a focus person, the union they belong to, a child of
 * that union and the focus person's own parents. ShiftLeft climbs one generation, so the focus
 * becomes the child and a parent becomes the focus. ShiftRight descends one generation, so the
 * child becomes the focus. SwapSpouse moves the focus to the other partner of the union. Each Try
 * variant catches any exception and hands back a shallow copy of the current window instead.
 * SuggestSurname reads the same fields to propose a family name for a new person in a given
 * kinship role.
 */
using System;
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public class FamilyInfo : ICloneable
    {
        private IPerson _child;

        /// <summary>
        /// Flag values 1 and 2 can be combined; ShiftLeft treats anything other than exactly one of
        /// them as "either parent".
        /// </summary>
        public enum Branch { PATERNAL = 0x001, MATERNAL = 0x002 };

        public IPerson FocusPerson { get; set; }
        public IRelationship Union { get; set; }
        public IFact Fact { get; set; }
        public IPerson Child 
        { 
            get 
            {
                return _child;
            }
            set
            {
                _child = value;
            }
        }
        public IRelationship Parents { get; set; }

        #region Equals(object), GetHashCode()

        /// <summary>
        /// Two windows are equal when all five members match under their default comparers; any
        /// object that is not a FamilyInfo, including null, falls back to Object.Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null && obj is FamilyInfo)
            {
                FamilyInfo f = (FamilyInfo)obj;
                if (EqualityComparer<IPerson>.Default.Equals(FocusPerson, f.FocusPerson) &&
                    EqualityComparer<IRelationship>.Default.Equals(Union, f.Union) &&
                    EqualityComparer<IFact>.Default.Equals(Fact, f.Fact) &&
                    EqualityComparer<IPerson>.Default.Equals(Child, f.Child) &&
                    EqualityComparer<IRelationship>.Default.Equals(Parents, f.Parents))
                {
                    return true;
                }
                else
                    return false;
            }
            else
                return base.Equals(obj);
        }

        public override int GetHashCode()
        {
           // XORs the members' IDs cast to int, with a null member counting as 0.
           return 
               (FocusPerson != null ? (int)FocusPerson.ID : 0) ^
               (Union != null ? (int)Union.ID : 0) ^
               (Fact != null ? (int)Fact.ID : 0) ^
               (Child != null ? (int)Child.ID : 0) ^
               (Parents != null ? (int)Parents.ID : 0);
        }

        #endregion

        /// <summary>
        /// Father takes the focus person's family name, and only the exact "F" code matches. Child
        /// roles ("C", "S" or "D" via Match) take the name of the union's primary partner, or, with
        /// no union, the focus person's name unless that person is female. Anything else gets an
        /// empty string.
        /// </summary>
        public string SuggestSurname(string role)
        {
            if (role == KinshipRole.Father)
            {
                return FocusPerson.Name.FamilyName;
            }

            if (KinshipRole.Match(role, KinshipRole.Child))
            {
                if (Union != null)
                {
                    // A union without a primary partner yields an empty string; it does not fall
                    // back to the focus person.
                    if (null != Union.Primary)
                    {
                        return Union.Primary.Name.FamilyName;
                    }
                }
                else
                {
                    if (FocusPerson.Sex != Sex.Female)
                    {
                        return FocusPerson.Name.FamilyName;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Moves up one generation: the current focus becomes the child, the parents' union becomes
        /// the union, and the chosen parent becomes the focus.
        /// </summary>
        public FamilyInfo ShiftLeft(Branch branch)
        {
            System.Diagnostics.Debug.Assert((branch == Branch.PATERNAL) ||
                                            (branch == Branch.MATERNAL) ||
                                            (0 != (branch & (Branch.PATERNAL | Branch.MATERNAL))));
            FamilyInfo f = new FamilyInfo();
            f.Child = FocusPerson;
            if (Parents == null)
            {
                // Side effect: missing parents are looked up and stored on this object, not only
                // on the result.
                Parents = FocusPerson.GetPreferredParents();
            }
            if (Parents == null)
            {
                // No parents found: the result carries only Child, with no focus, union or
                // parents.
                return f;
            }
            f.Union = Parents;
            if (branch == Branch.PATERNAL)
            {
                f.FocusPerson = Parents.Primary;
            }
            else if (branch == Branch.MATERNAL)
            {
                f.FocusPerson = Parents.Secondary;
            }
            else
            {
                // A combined or unrecognised branch takes the primary parent, or the secondary one
                // when there is no primary.
                f.FocusPerson = Parents.Primary != null ? Parents.Primary : Parents.Secondary;
            }

            // If the chosen parent is null, for example MATERNAL with no secondary partner, this
            // throws NullReferenceException, which TryShiftLeft turns into false.
            f.Parents = f.FocusPerson.GetPreferredParents();
            return f;
        }

        public bool TryShiftLeft(Branch branch, out FamilyInfo family)
        {
            try
            {
                family = ShiftLeft(branch);
                return true;
            }
            catch
            {
                // The copy is of this object, which ShiftLeft may already have given a Parents
                // value before it failed.
                family = (FamilyInfo)Clone();
                return false;
            }
        }

        /// <summary>
        /// Moves down one generation: the old child becomes the focus, newChild becomes the child,
        /// and the old child's preferred relationship becomes the union. A null Child throws here.
        /// </summary>
        public FamilyInfo ShiftRight(IPerson newChild)
        {
            FamilyInfo f = new FamilyInfo();
            f.Child = newChild;
            f.FocusPerson = Child;
            f.Union = Child.GetPreferredRelationship();
            // The current union is the new focus person's parents; with no union, Parents stays
            // null.
            if (null != Union)
            {
                f.Parents = Union;
            }
            return f;
        }

        public bool TryShiftRight(IPerson newChild, out FamilyInfo family)
        {
            try
            {
                family = ShiftRight(newChild);
                return true;
            }
            catch
            {
                family = (FamilyInfo)Clone();
                return false;
            }
        }

        public FamilyInfo SwapSpouse()
        {
            FamilyInfo f = new FamilyInfo();
            f.Child = Child;
            f.Union = Union;
            // A focus person who is not the primary partner switches to the primary. A null Union
            // throws NullReferenceException.
            f.FocusPerson = FocusPerson.Equals(Union.Primary) ? Union.Secondary : Union.Primary;
            if (f.FocusPerson == null)
            {
                // A union with no other partner cannot be swapped into.
                throw new InvalidOperationException();
            }
            f.Parents = f.FocusPerson.GetPreferredParents();
            return f;
        }

        public bool TrySwapSpouse(out FamilyInfo family)
        {
            try
            {
                family = SwapSpouse();
                return true;
            }
            catch
            {
                family = (FamilyInfo)Clone();
                return false;
            }
        }

        #region ICloneable Members

        public object Clone()
        {
            // Shallow copy: the five references are shared with the original.
            return MemberwiseClone();
        }

        #endregion
    }
}
