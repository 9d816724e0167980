using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Charting.Shared.Drawing;

namespace FTM.Charting.Shared.Gadgets
{
	/// <summary>
	/// An ordered holder of gadgets (a gadget's children, or a result list such as the hit or
	/// selected gadgets). The sack owns what it holds only in the IOwnable sense: disposing or
	/// clearing it releases that ownership but never disposes the gadgets.
	/// </summary>
	public class GadgetSack : IDisposable, IEnumerable<IGadget>
	{
		protected readonly object parent;
		protected readonly List<IGadget> gadgets = new List<IGadget>();

		public GadgetSack( object parent )
		{
			this.parent = parent;
		}

		public object Parent
		{
			get { return parent; }
		}

		public int Count
		{
			get { return gadgets.Count; }
		}

		public IGadget GetGadget( int index )
		{
			return gadgets[index];
		}

		public IGadget this[int index]
		{
			get { return gadgets[index]; }
		}

		/// <summary>
		/// Adds each gadget of the other sack.
		/// </summary>
		public void Add( GadgetSack others )
		{
			foreach( IGadget gadget in others.ToList() )
			{
				Add( gadget );
			}
		}

		/// <summary>
		/// Adds the gadget unless the sack holds it already.
		/// </summary>
		public void AddIfNeeded( IGadget gadget )
		{
			if( !gadgets.Contains( gadget ) )
			{
				Add( gadget );
			}
		}

		/// <summary>
		/// A new sack of the gadgets of type T, in order.
		/// </summary>
		public GadgetSack Get<T>()
		{
			GadgetSack sack = new GadgetSack( parent );
			foreach( IGadget gadget in gadgets )
			{
				if( gadget is T )
				{
					sack.Add( gadget );
				}
			}
			return sack;
		}

		public IEnumerator<IGadget> GetEnumerator()
		{
			return gadgets.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return gadgets.GetEnumerator();
		}

		public void Add( IGadget gadget )
		{
			gadgets.Add( gadget );
			gadget.AddOwner( this );
		}

		public bool Remove( IGadget gadget )
		{
			bool removed = gadgets.Remove( gadget );
			if( removed )
			{
				gadget.RemoveOwner( this );
			}
			return removed;
		}

		public bool Contains( IGadget gadget )
		{
			return gadgets.Contains( gadget );
		}

		public void Clear()
		{
			foreach( IGadget gadget in gadgets )
			{
				gadget.RemoveOwner( this );
			}
			gadgets.Clear();
		}

		public List<IGadget> ToList()
		{
			return new List<IGadget>( gadgets );
		}

		public List<T> GetList<T>()
		{
			return gadgets.OfType<T>().ToList();
		}

		/// <summary>
		/// Lowest ZOrder first, so drawing in sack order puts higher gadgets on top; gadgets of equal
		/// ZOrder keep their order.
		/// </summary>
		public void SortGadgetsByZOrder()
		{
			List<IGadget> sorted = gadgets.OrderBy( g => g.ZOrder ).ToList();
			gadgets.Clear();
			gadgets.AddRange( sorted );
		}

		public void Dispose()
		{
			Clear();
		}
	}
}
