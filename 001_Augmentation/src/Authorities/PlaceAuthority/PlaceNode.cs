using System;
using System.Collections.Generic;
using System.IO;
using Augmentation.Shared.Utility;
namespace Augmentation.Authorities.PlaceAuthority
{
	/// <summary>
	/// Represents a collection of Places. If the node's PlaceCount is greater than 15, then a dictionary is created
	/// to improve offsetOf lookups (IndexOf).
	/// </summary>
	[Serializable]
	public class PlaceNode
	{
		/// <summary>
		/// Nodes holding more than this many places build an id lookup when read from binary;
		/// smaller nodes use a linear scan.
		/// </summary>
		private const int maximumListLookupCount = 15;
		/// <summary>
		/// Bit set in the leading flags byte when an adjacency list follows the places.
		/// </summary>
		private const byte flagAdjacencies = 4;
		private Place[] places = new Place[0];
		private PlaceLevel levels;
		/// <summary>
		/// Starts at the highest byte value so the first place added always sets the lowest level.
		/// </summary>
		private byte lowestLevelIndex = 0xff;
		private byte highestLevelIndex;
		private Dictionary<int, DictionaryValue> dictionary;
		private int[] adjacencies;
		private class DictionaryValue
		{
			private int index;
			private Place place;
			public DictionaryValue(int index, Place place)
			{
				this.index = index;
				this.place = place;
			}
			public int Index
			{
				get { return index; }
			}
			public Place Place
			{
				get { return place; }
			}
		}
		public PlaceNode()
		{
		}
		public PlaceNode(BinaryReader reader)
		{
			// Read order must match ToBinary: flags, levels (ushort), lowest and highest level
			// byte, place count, places, then the optional adjacencies.
			var flags = reader.ReadByte();
			levels = (PlaceLevel)reader.ReadUInt16();
			lowestLevelIndex = reader.ReadByte();
			highestLevelIndex = reader.ReadByte();
			places = new Place[Binary.Read7BitEncodedInt(reader)];
			Place place;
			if (places.Length > maximumListLookupCount)
			{
				dictionary = new Dictionary<int, DictionaryValue>(places.Length);
				// dictionary includes key of placeId and value of index
				for (int i = 0; i < places.Length; i++)
				{
					place = new Place(reader);
					// Duplicate place ids in the stream throw here because Dictionary.Add rejects
					// repeated keys.
					dictionary.Add(place.PlaceId, new DictionaryValue(i, place));
					places[i] = place;
				}
			}
			else
			{
				for (int i = 0; i < places.Length; i++)
				{
					places[i] = new Place(reader);
				}
			}
			if ((flags & flagAdjacencies) != 0)
			{
				int count = Binary.Read7BitEncodedInt(reader);
				// A zero count leaves adjacencies null, the same as when the flag is clear.
				if (count > 0)
				{
					adjacencies = new int[count];
					for (int i = 0; i < count; i++)
					{
						adjacencies[i] = Binary.Read7BitEncodedInt(reader);
					}
				}
			}
		}
		public void ToBinary(BinaryWriter writer)
		{
			byte flags = 0;
			// The flag is set only for a non-empty list, so null and empty adjacencies both write
			// nothing.
			if (adjacencies != null && adjacencies.Length != 0)
			{
				flags |= flagAdjacencies;
			}
			writer.Write(flags);
			writer.Write((ushort)levels);
			writer.Write(lowestLevelIndex);
			writer.Write(highestLevelIndex);
			Binary.Write7BitEncodedInt(writer, places.Length);
			// Places and adjacencies are sorted in place before writing, so this call reorders
			// this node's own arrays.
			Array.Sort(places);
			foreach (var place in places)
			{
				place.ToBinary(writer);
			}
			if ((flags & flagAdjacencies) != 0)
			{
				Binary.Write7BitEncodedInt(writer, adjacencies.Length);
				Array.Sort(adjacencies);
				foreach (var pid in adjacencies)
				{
					Binary.Write7BitEncodedInt(writer, pid);
				}
			}
		}
		public PlaceNode(Place place)
		{
			Add(place);
		}
		public PlaceNode(Place place, int[] adjacencies)
		{
			Add(place);
			this.adjacencies = adjacencies;
		}
		/// <summary>
		/// Resizes the place storage of this node.
		/// </summary>
		/// <param name="capacity">Final number of places store in this node.</param>
		public void SetCapacity(int capacity)
		{
			Array.Resize(ref places, capacity);
		}
		public bool Add(Place place)
		{
			return Add(place, -1);
		}
		/// <summary>
		/// Adds a Place to this instance.
		/// </summary>
		/// <param name="place">Place to add.</param>
		/// <param name="index">Index of where to store the place, -1 to add to end of list.</param>
		/// <returns>True if Place was added, otherwise false indicating a duplicate Place (by
		/// PlaceLevel and PlaceID).</returns>
		public bool Add(Place place, int index)
		{
			// Duplicates are checked only on append; writing at an explicit index replaces that
			// slot without checking.
			if (index < 0 && Array.IndexOf(places, place) >= 0)
			{
				// already contains place
				return false;
			}
			if (index < 0)
			{
				// Growing by one each time copies the whole array on every add; SetCapacity with
				// indexed adds avoids repeated copies.
				Array.Resize(ref places, places.Length + 1);
				places[places.Length - 1] = place;
				index = places.Length - 1;
			}
			else
			{
				places[index] = place;
			}
			if (dictionary != null)
			{
				dictionary[place.PlaceId] = new DictionaryValue(index, place);
			}
			// Levels and level range only grow; a replaced or removed place does not clear them.
			levels |= place.Level;
			if (place.LevelIndex < lowestLevelIndex)
			{
				lowestLevelIndex = place.LevelIndex;
			}
			if (place.LevelIndex > highestLevelIndex)
			{
				highestLevelIndex = place.LevelIndex;
			}
			return true;
		}
		/// <summary>
		/// Determines if this instance has a parent in one of its parent levels.
		/// This however does not determine if the parent is a direct parent or just
		/// an ancestor of the passed in place, however if the Place is known
		/// to have a parent then that parent will be found in this instance
		/// or one of parents ancestors.
		/// </summary>
		/// <param name="place">Place to check if it has a parent (ancestor) in this node.</param>
		/// <returns>True if the passed in Place has an ancestor in this node, false otherwise.</returns>
		public bool ContainsParent(Place place)
		{
			for (var parent = place.Parent; parent != null; parent = parent.Parent)
			{
				// Parents are walked from nearest to farthest, and level indexes are assumed to
				// shrink on the way up, so once below the lowest level here nothing further up can
				// match.
				if (parent.LevelIndex < lowestLevelIndex)
				{
					// Spec: when the parent level index is less than all levels
					//       currently contained in this place node,
					//       exit early.
					//       For example, a country as a parent of a city, or
					//       a city as a child of a city is not being searched for, so exit.
					return false;
				}
				if (Contains(parent))
				{
					// break early, Woo hoo!
					return true;
				}
			}
			// nothing matches
			return false;
		}
		/// <summary>
		/// Determines if this instance has a parent (directly or ancestor) of 
		/// the given type. For example, if the passed in Place has a parent or ancestor
		/// that is a city, this will return true if this instance contains a city that is 
		/// a parent or ancestor of the Place.
		/// </summary>
		/// <param name="place">Place to check if it has a parent (ancestor) in this node.</param>
		/// <param name="parentLevelIndex">The PlaceLevelIndex of the parent to check for.</param>
		/// <returns>True if the passed in Place has an ancestor in this node, false otherwise.</returns>
		public bool ContainsParent(Place place, byte parentLevelIndex)
		{
			for (var parent = place.Parent; parent != null; parent = parent.Parent)
			{
				if (parent.LevelIndex < lowestLevelIndex ||
					parent.LevelIndex < parentLevelIndex)
				{
					// Spec: when the place level index is less than all levels
					//       currently contained in this place node or lower than
					//       the level index passed, exit early.
					//       For example, a country as a parent of a state is not being
					//       searched for, so exit.
					return false;
				}
				if (parent.LevelIndex == parentLevelIndex && Contains(parent))
				{
					// break early, Woo hoo!
					return true;
				}
			}
			// nothing matches
			return false;
		}
		/// <summary>
		/// Determines if this instance contains a Place with the given level.
		/// </summary>
		/// <param name="level">PlaceLevel to check for.</param>
		/// <returns>True if this instance has a Place with the matching level, false otherwise.</returns>
		public bool ContainsLevel(PlaceLevel level)
		{
			return (levels & level) != 0;
		}
		/// <summary>
		/// Finds the specified Place in this instance.
		/// </summary>
		/// <param name="place">Place to find in this instance.</param>
		/// <returns>True if the places found.</returns>
		public bool Contains(Place place)
		{
			// The level bitmask check is cheap and rules out most misses before any search by id.
			if (!ContainsLevel(place.Level))
			{
				// precheck
				return false;
			}
			return IndexOf(place.PlaceId) >= 0;
		}
		/// <summary>
		/// Finds the specified place based on its PlaceId in this instance.
		/// </summary>
		/// <param name="placeId">PlaceId of the Place to find in this instance.</param>
		/// <returns>True if the places found.</returns>
		public bool Contains(int placeId)
		{
			return IndexOf(placeId) >= 0;
		}
		/// <summary>
		/// Finds the offsetOf the specified Place in this instance.
		/// </summary>
		/// <param name="place">Place to find in this instance.</param>
		/// <returns>Zero-based offsetOf of the Place, or -1 if not found.</returns>
		public int IndexOf(Place place)
		{
			if (!ContainsLevel(place.Level))
			{
				// precheck
				return -1;
			}
			return IndexOf(place.PlaceId);
		}
		/// <summary>
		/// Finds the offsetOf of the specified Place based on its PlaceId.
		/// </summary>
		/// <param name="placeId">PlaceId of Place to find in this instance.</param>
		/// <returns>Zero-based offsetOf of the Place, or -1 if not found.</returns>
		public int IndexOf(int placeId)
		{
			// The lookup exists only for nodes read from binary; places added later are also
			// entered in it.
			if (dictionary == null)
			{
				for (int i = 0; i < places.Length; i++)
				{
					if (places[i].PlaceId == placeId)
					{
						return i;
					}
				}
			}
			else
			{
				DictionaryValue entry;
				if (dictionary.TryGetValue(placeId, out entry))
				{
					// Returns the position stored when the node was read; it does not follow
					// places that were reordered afterwards.
					return entry.Index;
				}
			}
			return -1;
		}
		/// <summary>
		/// Finds the children of the specified Place in this instance.
		/// </summary>
		/// <param name="place">Parent to check against.</param>
		/// <param name="children">Children of this node's Places and the specified parent.</param>
		public void GetChildren(Place place, List<Place> children)
		{
			// The list is cleared first, so its earlier contents are replaced rather than added
			// to.
			children.Clear();
			Place child;
			for (int i = 0; i < places.Length; i++)
			{
				child = places[i];
				if (child.HasParent(place))
				{
					children.Add(child);
				}
			}
		}
		public void Merge(PlaceNode node)
		{
			if (node == null)
			{
				return;
			}
			// Places are merged through Add, so ones already here are skipped.
			foreach (var place in node.Places)
			{
				Add(place);
			}
		}
		public override string ToString()
		{
			return string.Format(
				"Count: {0}, Levels: {1}, Lowest Level: {2}, Highest Level: {3}, Dictionary: {4}",
				places.Length, levels, lowestLevelIndex, highestLevelIndex, dictionary != null);
		}
		public Place[] Places
		{
			get { return places; }
		}
		public PlaceLevel Levels
		{
			get { return levels; }
		}
		public byte LowestLevelIndex
		{
			get { return lowestLevelIndex; }
		}
		public byte HighestLevelIndex
		{
			get { return highestLevelIndex; }
		}
		public int[] Adjacencies
		{
			get { return adjacencies; }
		}
	}
}
