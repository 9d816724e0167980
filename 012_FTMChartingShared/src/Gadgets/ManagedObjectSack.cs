/*
 * Holds a set of disposable objects and keeps any IOwnable member told that this sack owns it. Add
 * registers ownership, while Remove, Remove<T>, Clear and Dispose each withdraw it for the items
 * they drop. Only Dispose also disposes the items. GetList, ToArray and ToList return fresh
 * snapshots of the values, so callers may change the sack while walking them.
 */
using System;
using System.Collections.Generic;
using FTM.Shared.Logging;

namespace FTM.Charting.Shared.Gadgets
{
    public class ManagedObjectSack : IDisposable
    {
        protected object parent;
        /// <summary>
        /// Each key is the same object as its value, so the dictionary acts as an identity set with
        /// constant-time Contains and Remove.
        /// </summary>
        protected Dictionary<IDisposable, IDisposable> objectContainer;

        protected ManagedObjectSack()
        {
            this.objectContainer = new Dictionary<IDisposable, IDisposable>();
        }

        public ManagedObjectSack(Object parent) : this()
        {
            this.parent = parent;
        }

        public void Add(IDisposable disposableObject)
        {
            // Dictionary.Add throws on a null or already-held object, so a duplicate never reaches
            // AddOwner a second time.
            this.objectContainer.Add(disposableObject, disposableObject);

            FTM.Charting.Shared.Drawing.IOwnable ownable_object = disposableObject as FTM.Charting.Shared.Drawing.IOwnable;

            if (ownable_object != null)
            {
                ownable_object.AddOwner(this);
            }
        }

        public bool Remove(IDisposable disposableObject)
        {
            // RemoveOwner runs only when the object was actually held; removing an unknown object
            // returns false and leaves it untouched.
            bool success = this.objectContainer.Remove(disposableObject);

            if (success)
            {
                FTM.Charting.Shared.Drawing.IOwnable ownable_object = disposableObject as FTM.Charting.Shared.Drawing.IOwnable;
                if (ownable_object != null)
                {
                    ownable_object.RemoveOwner(this);
                }
            }

            return success;
        }

        public void Clear()
        {
            // Ownership is dropped without disposing, so the objects stay alive for whoever else
            // holds them.
            foreach (IDisposable disposable in this.objectContainer.Values)
            {
                FTM.Charting.Shared.Drawing.IOwnable ownable_object = disposable as FTM.Charting.Shared.Drawing.IOwnable;

                if (ownable_object != null)
                {
                    ownable_object.RemoveOwner(this);
                }
            }

            this.objectContainer.Clear();

        }

        public virtual void Dispose()
        {
            foreach (IDisposable disposable in this.objectContainer.Values)
            {
                FTM.Charting.Shared.Drawing.IOwnable ownable_object = disposable as FTM.Charting.Shared.Drawing.IOwnable;

                if (ownable_object != null)
                {
                    ownable_object.RemoveOwner(this);
                }

                // Ownership is released before disposing, so the object no longer names this sack
                // as an owner while it tears down.
                disposable.Dispose();
            }

            this.objectContainer.Clear();

        }

        public void Remove<T>()
        {
            // Matches are gathered first because removing from the dictionary while enumerating
            // its values would throw.
            List<IDisposable> objects_to_remove = new List<IDisposable>();
            foreach (IDisposable d in this.objectContainer.Values)
            {
                if (d is T)
                {
                    objects_to_remove.Add(d);
                }
            }

            foreach (IDisposable d in objects_to_remove)
            {
                this.Remove(d);
            }
        }

        public IList<T> GetList<T>()
        {
            IList<T> list = new List<T>();

            foreach (IDisposable d in this.objectContainer.Values)
            {
                if (d is T)
                {
                    // The cast goes through object because T is unconstrained and cannot be cast
                    // directly from IDisposable.
                    list.Add((T)(object)d);
                }
            }

            return list;
        }

        public int Count
        {
            get { return this.objectContainer.Count; }
        }

        public bool Contains(IDisposable disposableObject)
        {
            return this.objectContainer.ContainsKey(disposableObject);
        }

        public IDisposable[] ToArray()
        {
            IDisposable[] results = new IDisposable[this.objectContainer.Count];
            int i = 0;
            foreach (IDisposable d in this.objectContainer.Values)
            {
                results[i++] = d;
            }

            return results;
        }

        public List<IDisposable> ToList()
        {
            List<IDisposable> list = new List<IDisposable>();

            foreach (IDisposable d in this.objectContainer.Values)
            {
                list.Add(d);
            }

            return list;
        }
    }
}
