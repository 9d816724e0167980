using System;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
	/// <summary>
	/// Summary description for Fact.
	/// </summary>
	public class Fact : IFact, IMediaContainer, INoteContainer, IOwned
	{
		#region Class Members

		/// <summary>
		/// Holds the clan while the fact is detached, or the manager while it is attached. Clan
		/// sets this field through Owner.
		/// </summary>
		private object _owner;
		private FactID      _id;
        private IFactType   _type;
		private string      _text;
		private IDate       _date;
		private IPlace      _place;
		private bool		_private;
		private CitationManager _citations;
		private MediaManager    _media;
		private NoteManager     _notes;

        protected FormatInfo _formatter = FactFormatInfo.Default;

		#endregion
		#region Constructors

		/// <summary>
		/// If the data has no valid ID, a new GUID string is used, so the ID is never left empty. A
		/// null text or place is kept as null.
		/// </summary>
		public Fact(object owner, FactData data)
		{
			this._owner = owner;
			this._id    = data.ID.IsValid ? data.ID : (FactID)Guid.NewGuid().ToString();
			this._type  = new FactType(data.Type);
			_text  = data.Text == null ? null : data.Text.Text;
			_date  = data.Date;
			_place = data.Place == null ? null : new Data.Place(data.Place);
		}

		#endregion
		#region IFact Members

		/// <summary>
		/// Gets the unique ID of the fact.
		/// </summary>
		public FactID ID                      { get { return _id; } }
		/// <summary>
		/// Gets the type of fact.
		/// </summary>
        public IFactType Type     { get { return _type; } }
        /// <summary>
        /// Gets the date associated with the life event.
        /// </summary>
		public IDate Date							{ get { return _date; } set { _date = (Shared.Date)value; Formatter.FlushCache(); } }
        /// <summary>
        /// Gets the place associated with the life event.
        /// </summary>
		public IPlace Place { get { return _place; } set { _place = value; Formatter.FlushCache(); } }
        /// <summary>
        /// Gets or sets whether the information should be considered privleged.
        /// </summary>
		public bool IsPrivate						{ get { return _private; } set { _private = value; Formatter.FlushCache(); } }
        /// <summary>
        /// Gets whether this information is the user's favorite.
        /// </summary>
		public bool IsPreferred						{ get { throw new NotImplementedException(); } }
        /// <summary>
        /// Gets whether this particular fact has citation, media, or note attachments.
        /// </summary>
        public bool HasAttachments                  { get { throw new Exception("The method or operation is not implemented."); } }

		public string Text                      { get { return _text; } set { _text = value; Formatter.FlushCache(); } }
        #endregion
        #region IFormattableEx Members

        /// <summary>
        /// Converts the value of the current <see cref="T:TaldaTor.Shared.Interfaces.IText"></see> object to its equivalent String representation using the formatting conventions of the current culture.
        /// </summary>
        /// <returns>
        /// A String representation of value of the current <see cref="T:TaldaTor.Shared.Interfaces.IText"></see> object.
        /// </returns>
        public override string ToString()
        {
          return this._formatter.Format(null, this, null);
        }

        /// <summary>
        /// Converts the value of the current <see cref="T:TaldaTor.Shared.Interfaces.IText"></see> object to its equivalent String representation using the provided formatting information.
        /// </summary>
        /// <param name="format">The format to use. A null reference (Nothing in Visual Basic) can be supplied. </param>
        /// <returns>
        /// A String representation of value of the current <see cref="T:TaldaTor.Shared.Interfaces.IText"></see> object.
        /// </returns>
        /// <exception cref="System.FormatException">The format specification is invalid.</exception>
        public string ToString(string format)
        {
          return this._formatter.Format(format, this, null);
        }

        /// <summary>
        /// Converts the value of the current <see cref="T:TaldaTor.Shared.Interfaces.IText"></see> object to its equivalent String representation using the specified culture-specific format information.
        /// </summary>
        /// <param name="formatProvider">The IFormatProvider to use. </param>
        /// <returns>
        /// A String representation of value of the current <see cref="T:TaldaTor.Shared.Interfaces.IText"></see> object.
        /// </returns>
        public string ToString(IFormatProvider formatProvider)
        {
          return this._formatter.Format(null, this, formatProvider);
        }

        /// <summary>
        /// Gets the formatter associated with this object.
        /// </summary>
        public FormatInfo Formatter
        {
            get { return this._formatter; }
            set { this._formatter = value; }
        }

        /// <summary>
        /// Converts the value of the current <see cref="T:TaldaTor.Shared.Interfaces.IText"></see> object to its equivalent String representation using the format and culture-specific format information that are provided. 
        /// </summary>
        /// <param name="format">The format to use. A null reference (Nothing in Visual Basic) can be supplied. </param>
        /// <param name="formatProvider">The format provider to use.</param>
        /// <returns>
        /// A String representation of value of the current <see cref="T:TaldaTor.Shared.Interfaces.IText"></see> object as specified by format and provider. 
        /// </returns>
        public string ToString(string format, IFormatProvider formatProvider)
        {
          return this._formatter.Format(format, this, formatProvider);
        }
        #endregion

		#region IEquatable<IFact> Members
		/// <summary>
		/// Two facts are equal only when the other one is also a Fact with the same ID. Type, date
		/// and text are not compared.
		/// </summary>
		public bool Equals(IFact other)
		{
			if(other == null) return false;
			return other is Fact && other.ID == this.ID;
		}
		#endregion
		#region ICitationContainer Members
		/// <summary>
		/// The citation, media and note managers are each created on first access.
		/// </summary>
		public CitationManager Citations    { get { return this._citations ?? (this._citations = new GenericCitationManager()); } }
        #endregion
        #region IMedia Members
        public object Owner { get { return this._owner; } set { this._owner = value; } }
		MediaManager IMediaContainer.Media     { get { return this._media ?? (this._media = new MyMediaManager(this)); } }
        private class MyMediaManager : GenericMediaManager
        {
			private Fact _fact;

            public MyMediaManager(Fact f) { this._fact = f; }

            /// <summary>
            /// A shallow call returns only media attached straight to this fact. A deep call also
            /// adds the media of each citation, so the same item can appear more than once.
            /// </summary>
            protected override System.Collections.Generic.IList<IMedia> InnerGetAll(bool deep)
            {
                System.Collections.Generic.List<IMedia> list = 
                    new System.Collections.Generic.List<IMedia>(base.InnerGetAll());
                if(deep)
                    foreach(IMediaContainer imc in this._fact.Citations.GetAll())
                        list.AddRange(imc.Media.GetAll(deep));
                return list;
            }
        }
		#endregion
		#region INoteContainer Members
		NoteManager  INoteContainer.Notes      { get { return this._notes ?? (this._notes = new GenericNoteManager(this)); } }
        #endregion
	}
}
