/*
 * Wraps an IPerson given at construction so it can be used as an IChild and IOrdered entry, with
 * the person exposed read-only through Person.
 */
#region Using Directives

using System;

using TaldaTor.Shared.Interfaces;

#endregion

namespace TaldaTor.Shared.Data
{
    public class Child : IChild, IOrdered
    {
        /// <summary>
        /// Set only by the constructor and never replaced; there is no null check, so Person can be
        /// null, which ChildComparer allows for.
        /// </summary>
        private IPerson _person;

        public Child(IPerson person)
        {
            _person = person;
        }

        public IPerson Person
        {
            get { return _person; }
        }

        public int Order
        {
            get { throw new Exception("The method or operation is not implemented."); }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        public RelationshipInfo RelationshipWithFather
        {
            get { throw new Exception("The method or operation is not implemented."); }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        public RelationshipInfo RelationshipWithMother
        {
            get { throw new Exception("The method or operation is not implemented."); }
            set { throw new Exception("The method or operation is not implemented."); }
        }
    }
}
