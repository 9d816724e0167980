/*
 * Holds one set of person-filter settings: criteria, match mode, depth, part, fact type, a union
 * flag and either a text or a numeric match value. Instances come from a text value, a numeric
 * value or a copy of another instance. Equals and GetHashCode both use all eight fields, so two
 * instances with the same settings compare and hash alike.
 */
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public class PersonFilterParameters
    {
        #region Fields

        FilterCriteria _filterExpression;
        FilterMatch _filterMatch;
        FilterDepth _filterDepth;
        FilterPart _filterPart;
        int _factType;
        bool _isUnionFact;
        /// <summary>
        /// Only the text constructor, the copy constructor or the setter fills this; the numeric
        /// constructor leaves it null.
        /// </summary>
        string _matchString;
        /// <summary>
        /// Only the numeric constructor, the copy constructor or the setter fills this; the text
        /// constructor leaves it 0.
        /// </summary>
        int _matchDateOrValue;
        
        #endregion

        #region Properties

        public FilterCriteria FilterExpression
        {
            get { return _filterExpression; }
            set { _filterExpression = value; }
        }

        public FilterMatch FilterMatch
        {
            get { return _filterMatch; }
            set { _filterMatch = value; }
        }

        public FilterDepth FilterDepth
        {
            get { return _filterDepth; }
            set { _filterDepth = value; }
        }

        public FilterPart FilterPart
        {
            get { return _filterPart; }
            set { _filterPart = value; }
        }

        public int FactType
        {
            get { return _factType; }
            set { _factType = value; }
        }

        public bool IsUnionFact
        {
            get { return _isUnionFact; }
            set { _isUnionFact = value; }
        }

        public string MatchString
        {
            get { return _matchString; }
            set { _matchString = value; }
        }

        public int MatchDateOrValue
        {
            get { return _matchDateOrValue; }
            set { _matchDateOrValue = value; }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Copies all eight fields, so the new instance equals the source.
        /// </summary>
        public PersonFilterParameters(PersonFilterParameters parameters)
        {
            _matchString = parameters._matchString;
            _factType = parameters._factType;
            _isUnionFact = parameters._isUnionFact;
            _filterPart = parameters._filterPart;
            _filterExpression = parameters._filterExpression;
            _filterMatch = parameters._filterMatch;
            _matchDateOrValue = parameters._matchDateOrValue;
            _filterDepth = parameters._filterDepth;
        }

        /// <summary>
        /// Text-match form. MatchDateOrValue stays 0, so two text filters differ only in the fields
        /// given here.
        /// </summary>
        public PersonFilterParameters(string matchString, int factType, bool isUnionFact, FilterPart filterPart, FilterCriteria filterExpression, FilterMatch filterMatch, FilterDepth filterDepth)
        {
            _matchString = matchString;
            _factType = factType;
            _isUnionFact = isUnionFact;
            _filterPart = filterPart;
            _filterExpression = filterExpression;
            _filterMatch = filterMatch;
            _filterDepth = filterDepth;
        }

        /// <summary>
        /// Numeric-match form. MatchString stays null, so a numeric filter never equals a text
        /// filter of the same string, whose MatchString is not null.
        /// </summary>
        public PersonFilterParameters(int matchDateOrValue, int factType, bool isUnionFact, FilterPart filterPart, FilterCriteria filterExpression, FilterMatch filterMatch, FilterDepth filterDepth)
        {
            _matchDateOrValue = matchDateOrValue;
            _factType = factType;
            _isUnionFact = isUnionFact;
            _filterPart = filterPart;
            _filterExpression = filterExpression;
            _filterMatch = filterMatch;
            _filterDepth = filterDepth;
        }

        /// <summary>
        /// Any other type, or null, gives false. Strings compare by value through ==, and two null
        /// MatchStrings count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            PersonFilterParameters other = obj as PersonFilterParameters;

            return other != null && _matchString == other._matchString
                && _factType == other._factType
                && _isUnionFact == other._isUnionFact
                && _filterPart == other._filterPart
                && _filterExpression == other._filterExpression
                && _filterMatch == other._filterMatch
                && _matchDateOrValue == other._matchDateOrValue
                && _filterDepth == other._filterDepth;
        }

        /// <summary>
        /// XORs the hash of every field that Equals compares, so equal instances always hash alike;
        /// a null MatchString adds 0. Values can cancel out: a FactType of 3 and a MatchDateOrValue
        /// of 3 give 3 ^ 3 = 0, the same as both being 0, so collisions are expected.
        /// </summary>
        public override int GetHashCode() // Doesn't have to be unique
        {
            return
                (_matchString == null ? 0 : _matchString.GetHashCode())
                ^ _factType
                ^ (_isUnionFact.GetHashCode())
                ^ (_filterPart.GetHashCode())
                ^ (_filterExpression.GetHashCode())
                ^ (_filterMatch.GetHashCode())
                ^ _matchDateOrValue
                ^ (_filterDepth.GetHashCode());
        }
        #endregion
    }
}
