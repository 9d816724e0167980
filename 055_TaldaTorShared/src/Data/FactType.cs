/*
 * Copies a fact type's ID, name, labels, info and default sentence format from FactTypeData and
 * exposes them through explicit IFactType members, so they are reachable only through interface
 * references. Name and ID are read-only, while the labels, info and sentence format can be
 * reassigned. Every ToString overload passes the format and provider to the shared FormatInfo held
 * in _formatter, which callers can swap through Formatter.
 */
#region Imports
using System;
using TaldaTor.Shared.Interfaces;
#endregion

namespace TaldaTor.Shared.Data
{
    /// <summary>
    /// Summary description for FactType.
    /// </summary>
    public class FactType : IFactType
    {
      #region Class Members

      private FactTypeID _id;
      private string _name;
      private string _label;
      private string _shortLabel;
      private string _abbLabel;
      private FactTypeInfo _info;
      /// <summary>
      /// The constructor overwrites this with data.DefaultSentence, including a null value.
      /// </summary>
      private string _sentence = "{0:lf}: {0:d} in {0:p} ({0:t})";

      /// <summary>
      /// Starts as the shared default formatter; replacing it changes how this fact type renders.
      /// </summary>
      protected FormatInfo _formatter = FactTypeFormatInfo.Default;

      #endregion
      #region Constructors

      public FactType(FactTypeData data)
      {
        this._id = data.ID;
        this._name = data.Name;
        this._label = data.Label;
        this._info = data.Info;
        this._shortLabel = data.ShortLabel;
        this._abbLabel = data.AbbreviatedLabel;
        this._sentence = data.DefaultSentence;
      }
      #endregion
      #region IFactType Members

      FactTypeID IIdentifiable<FactTypeID>.ID { get { return this._id; } }
      FactTypeInfo IFactType.Info { get { return this._info; } set { this._info = value; } }
      string IFactType.Name { get { return this._name; } }
      string IFactType.Label { get { return this._label; } set { this._label = value; } }
      string IFactType.ShortLabel { get { return this._shortLabel; } set { this._shortLabel = value; } }
      string IFactType.AbbreviatedLabel { get { return this._abbLabel; } set { this._abbLabel = value; } }
      string IFactType.SentenceFormat { get { return this._sentence; } set { this._sentence = value; } }
      #endregion
      #region IFormattableEx Members
      string IFormattableEx.ToString() { return this._formatter.Format(null, this, null); }
      string IFormattableEx.ToString(string format) { return this._formatter.Format(format, this, null); }
      string IFormattableEx.ToString(IFormatProvider formatProvider) { return this._formatter.Format(null, this, formatProvider); }
      public FormatInfo Formatter { get { return this._formatter; } set { this._formatter = value; } }
      string IFormattable.ToString(string format, IFormatProvider formatProvider) { return this._formatter.Format(format, this, formatProvider); }
      #endregion
    }
}
