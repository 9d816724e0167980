/*
 * Implements IFact for a free-standing fact built from a category, title, text, date and place,
 * paired with a synthetic fact type whose label is the category. The type reports ID 0, the name
 * "_HIST" and fixed Info flags, and its setters other than Label and Formatter ignore the value.
 * Each fact gets a new GUID ID, is never private, preferred or with attachments, and equals only
 * itself. It formats through FormatInfo objects, plus plain-text formats for details and
 * description.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Created lazily by HistoricalFact.Type, with the fact's category as its label.
    /// </summary>
    internal class HistoricalFactType : IFactType
    {
        string _label;
        FormatInfo _formatter = FactTypeFormatInfo.Default;

        internal HistoricalFactType(string label)
        {
            _label = label;
        }

        #region IIdentifiable<FactTypeID> Members

        /// <summary>
        /// Every historical fact type reports the same ID 0 and the same name, whatever its label.
        /// </summary>
        FactTypeID IIdentifiable<FactTypeID>.ID
        {
            get { return 0; }
        }

        #endregion

        #region IFactType Members

        /// <summary>
        /// The flags are fixed; assignments are dropped.
        /// </summary>
        FactTypeInfo IFactType.Info
        {
            get
            {
                return FactTypeInfo.Date | FactTypeInfo.Builtin | FactTypeInfo.Event;
            }
            set
            {
            }
        }

        string IFactType.Name
        {
            get { return "_HIST"; }
        }

        public string Label
        {
            get { return _label; }
            set { _label = value; }
        }

        /// <summary>
        /// Gives the first six characters of the label, or all of it when shorter: "Battles" gives
        /// "Battle", and a null label stays null. The setter ignores the value.
        /// </summary>
        public string ShortLabel
        {
            get { return _label == null ? _label : _label.Substring(0, Math.Min(_label.Length, 6)); }
            set { }
        }

        /// <summary>
        /// Same rule with two characters: "Battles" gives "Ba".
        /// </summary>
        public string AbbreviatedLabel
        {
            get { return _label == null ? _label : _label.Substring(0, Math.Min(_label.Length, 2)); }
            set { }
        }

        /// <summary>
        /// Fixed pattern handed to the formatter; the setter ignores the value.
        /// </summary>
        public string SentenceFormat
        {
            get { return "{0:lf}:[ {0:d}][ in {0:p}][ ({0:t})]"; }
            set { }
        }

        string IFormattableEx.ToString()
        {
            return _formatter.Format(null, this, null);
        }

        string IFormattableEx.ToString(string format)
        {
            return _formatter.Format(format, this, null);
        }

        string IFormattableEx.ToString(IFormatProvider formatProvider)
        {
            return _formatter.Format(null, this, formatProvider);
        }

        FormatInfo IFormattableEx.Formatter
        {
            get
            {
                return _formatter;
            }
            // A null value is ignored, so _formatter is never null.
            set
            {
                if (value != null)
                    _formatter = value;
            }
        }

        string IFormattable.ToString(string format, IFormatProvider formatProvider)
        {
            return _formatter.Format(format, this, formatProvider);
        }

        #endregion
    }

    public class HistoricalFact : IFact, IText
    {
        private HistoricalFactType _factType;
        private string _category;
        private string _title;
        private IText _text;
        private IDate _date;
        private IPlace _place;
        private FactID _id;
        private FormatInfo _formatter = FactFormatInfo.Default;

        internal HistoricalFact(string cat, string title, IText text, IDate date, IPlace place)
        {
            // A fresh GUID per instance, so two facts built from the same data still have
            // different IDs.
            _id = (FactID)Guid.NewGuid().ToString();
            _category = cat;
            _title = title;
            _text = text;
            _date = date;
            _place = place;
        }

        public string Category
        {
            get { return _category; }
            set { _category = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public bool UserEdited
        {
            get;
            set;
        }

        /// <summary>
        /// The date, place and text read straight from the fact, as when it is saved.
        /// </summary>
        public IDate Date
        {
            get { return _date; }
        }

        public IPlace Place
        {
            get { return _place; }
        }

        /// <summary>
        /// Reads through _text, so the text passed to the constructor must be non-null for this,
        /// IText.Text and the "all" and "description" formats.
        /// </summary>
        public string Text
        {
            get { return _text.Text; }
        }

        #region IText Members

        string IText.Text
        {
            get
            {
                return _text.Text;
            }
            set
            {
                _text.Text = value;
            }
        }

        #endregion

        #region IIdentifiable<FactID> Members

        FactID IIdentifiable<FactID>.ID
        {
            get { return _id; }
        }

        #endregion

        #region IFact Members

        IFactType IFact.Type
        {
            get
            {
                // Built on first access from the category at that moment; later Category changes
                // do not reach the cached type's label.
                if (_factType == null)
                    _factType = new HistoricalFactType(_category);
                return _factType;
            }
        }

        IDate IFact.Date
        {
            get
            {
                return _date;
            }
            set
            {
                _date = value;
            }
        }

        IPlace IFact.Place
        {
            get
            {
                return _place;
            }
            set
            {
                _place = value;
            }
        }

        bool IFact.IsPrivate
        {
            get
            {
                return false;
            }
            set
            {
                // Historical facts cannot be made private; any assignment throws.
                throw new InvalidOperationException();
            }
        }

        public bool IsPreferred
        {
            get
            {
                return false;
            }
        }

        bool IFact.HasAttachments
        {
            get { return false; }
        }

        #endregion

        public override string ToString()
        {
            return _formatter.Format(null, this, null);
        }

        #region IEquatable<IFact> Members

        bool IEquatable<IFact>.Equals(IFact other)
        {
            // Reference equality, so two facts with equal content are not equal.
            return this == other;
        }

        #endregion IEquatable<IFact> Members

        /// <summary>
        /// Category, title, date and place on separate lines; string.Format writes a null date or
        /// place as an empty line.
        /// </summary>
        private string getDetails()
        {
            return string.Format("{0}\n{1}\n{2}\n{3}", Category, _title, _date, _place);
        }

        /// <summary>
        /// "all", "details" and "description" are plain-text outputs built here. Any other format,
        /// including null, goes to the formatter.
        /// </summary>
        public string ToString(string format)
        {
            switch (format)
            {
                case "all":
                    return getDetails() + "\n" + _text.Text;
                case "details":
                    return getDetails();
                case "description":
                    return _text.Text;
                default:
                    return _formatter.Format(format, this, null);
            }
        }

        public string ToString(IFormatProvider formatProvider)
        {
            return _formatter.Format(null, this, formatProvider);
        }

        public FormatInfo Formatter
        {
            get { return _formatter; }
            set { _formatter = value; }
        }

        #region IFormattable Members

        public string ToString(string format, IFormatProvider formatProvider)
        {
            // The three special format names apply only with a null provider; with a provider,
            // every format goes to the formatter.
            if (formatProvider == null)
                return ToString(format);
            return _formatter.Format(format, this, formatProvider);
        }
        #endregion
    }

}
