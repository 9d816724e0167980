using Augmentation.Shared.Utility;

namespace Augmentation.Authorities.PlaceAuthority
{
    /// <summary>
    /// Represents an educated guess about a part of a place string
    /// </summary>
    public class PlaceGuess
    {
        #region Member Variables
        private Word word;
        private PlaceLevel level;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="PlaceGuess"/> class.
        /// </summary>
        /// <param name="word">The word.</param>
        /// <param name="level">The level.</param>
        public PlaceGuess(Word word, PlaceLevel level)
        {
            // Level is the level this unmatched word is assumed to name, not a matched place
            // level.
            this.word = word;
            this.level = level;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the word.
        /// </summary>
        /// <value>The word.</value>
        public Word Word
        {
            get
            {
                return word;
            }
        }

        /// <summary>
        /// Gets the level.
        /// </summary>
        /// <value>The level.</value>
        public PlaceLevel Level
        {
            get
            {
                return level;
            }
        }
        #endregion
    }
}
