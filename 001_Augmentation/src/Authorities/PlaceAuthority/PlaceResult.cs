using System;

using Augmentation.Shared.Utility;

namespace Augmentation.Authorities.PlaceAuthority
{
	/// <summary>
	/// PlaceResult is used to associate a place with the term that resulted in that place
	/// being list in the list of possible places.
	/// </summary>
	public class PlaceResult
	{
		#region Member Variables
		private Place place;
		private Word word;
		private byte levelsInHierarchy;
		private UInt16 lowestLevelInHierarchy;

        /// <summary>
        /// Refers to the parent result. Don't use the Place.Parent
        /// property, because that can go pretty far up the
        /// hierarchy for very specific places
        /// </summary>
		internal PlaceResult parent;
		#endregion
		/// <summary>
		/// Initializes a new instance of the <see cref="PlaceResult"/> class.
		/// </summary>
		/// <param name="place">The place.</param>
		/// <param name="word">The word.</param>
		/// <param name="parent">The parent.</param>

		#region Constructors
		public PlaceResult(Place place, Word word, PlaceResult parent)
		{
			// Word is null for ancestors added by AddHierarchy, which came from no word in the
			// text.
			this.place = place;
			this.word = word;
			this.parent = parent;

			// The parser will mark the first instance off a place found in the authority with 1 level.
			// This will be used to further adjust the score for a place later on.
			levelsInHierarchy = 1;

			// The lowest level in the hierarchy is set to the same as the place level
			lowestLevelInHierarchy = place.LevelIndex;
		}
		#endregion

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return String.Format("Word: {0}, Place: {1}", word, place);
        }

		#region Properties
		/// <summary>
		/// Gets the place that matched the word.
		/// </summary>
		/// <value></value>
		public Place Place
		{
			get
			{
				return place;
			}
		}

		/// <summary>
		/// Sets and gets the word that resulted in this place
		/// </summary>
		/// <value></value>
		public Word Word
		{
			get
			{
				return word;
			}
			set
			{
				word = value;
			}
		}

		/// <summary>
		/// Gets the parent place.
		/// </summary>
		/// <value>The parent.</value>
		public PlaceResult Parent
		{
			get
			{
				return parent;
			}
		}

		/// <summary>
		/// Gets or sets the levels in hierarchy.
		/// </summary>
		/// <value>The levels in hierarchy.</value>
		public byte LevelsInHierarchy
		{
			get
			{
				return levelsInHierarchy;
			}
			set
			{
				levelsInHierarchy = value;
			}
		}

		/// <summary>
		/// Gets or sets the lowest level in the hierarchy (lower numbers are a higher level)
		/// </summary>
		/// <value>The lowest level in hierarchy.</value>
		public UInt16 LowestLevelInHierarchy
		{
			get
			{
				return lowestLevelInHierarchy;
			}
			set
			{
				lowestLevelInHierarchy = value;
			}
		}
		#endregion
	}
}
