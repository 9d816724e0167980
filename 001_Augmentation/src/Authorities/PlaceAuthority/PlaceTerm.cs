using Augmentation.Shared.Utility;

namespace Augmentation.Authorities.PlaceAuthority
{
	/// <summary>
	/// PlaceTerm is used to associate a place node with the word that was used
	/// to look it up.
	/// </summary>
	public class PlaceTerm
	{
		#region Member Variables
		private Word word;
		private PlaceNode node;
		#endregion

		#region Constructors
		/// <summary>
		/// Node is null when the word has not yet been looked up or did not match; AddGuesses
		/// relies on that.
		/// </summary>
		public PlaceTerm(Word word, PlaceNode node)
		{
			this.word = word;
			this.node = node;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Word are the original Word from which the terms were parsed
		/// </summary>
		public Word Word
		{
			get
			{
				return word;
			}
		}

		/// <summary>
		/// Node is the result of the lookup for that word (term)
		/// </summary>
		public PlaceNode Node
		{
			get
			{
				return node;
			}
		}
		#endregion
	}
}
