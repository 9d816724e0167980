/*
 * Holds a snapshot of a data object's content, state and lazy flag, linked to its source by a weak
 * reference that does not keep that source alive.
 */
using System;
using System.Collections.Generic;

namespace FTM.Data.DF.DataObjects
{
	internal class DataObjectMemento
	{
		private Dictionary<string, object> _content;

		public DataObjectMemento(IDictionary<string, object> content, DataObjectState state
			, bool lazyMode, WeakReference originator)
		{
			// Copies the entries, so later edits to the source dictionary leave the snapshot
			// unchanged.
			Content = new Dictionary<string, object>(content);
			State = state;
			LazyMode = lazyMode;
			Originator = originator;
		}

		public Dictionary<string, object> Content
		{
			get { return _content; }
			private set { _content = value; }
		}

		public DataObjectState State { get; private set; }
		public bool LazyMode { get; private set; }
		public WeakReference Originator { get; private set; }
	}
}
