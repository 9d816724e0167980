/*
 * A strongly typed task id around an int, convertible implicitly to and from int.
 */
using System;

namespace TaldaTor.Shared.Interfaces
{
	public struct TaskID : IEquatable<TaskID>, IEquatable<int>
	{
		private int _id;

		/// <summary>
		/// Private, so a value comes only from the int conversion or from default, which gives 0.
		/// </summary>
		private TaskID( int id ) { _id = id; }
		public static implicit operator int( TaskID id ) { return id._id; }
		public static implicit operator TaskID( int id ) { return new TaskID( id ); }
		public override string ToString() { return _id.ToString(); }
        /// <summary>
        /// Equal to a boxed TaskID or int holding the same number; null and other types give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is TaskID)
                return Equals((TaskID)obj);
            else
                return obj is int && Equals((int)obj);
        }

        /// <summary>
        /// Uses the number as the hash, agreeing with Equals and with int's hash.
        /// </summary>
        public override int GetHashCode()
        {
            return _id;
        }

        public bool Equals(TaskID other)
        {
            return _id == other._id;
        }

        public bool Equals(int other)
        {
            return _id == other;
        }
	}
}
