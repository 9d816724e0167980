/*
 * Exposes a database fact type record as a shared fact type, reading from and writing to the
 * record directly. Predefined types, with an ID below Custom, take their labels from built-in
 * defaults, while the rest use the stored names. Every setter returns early when the managers
 * provider reports read-only or the stored value already matches; otherwise it saves the record at
 * once. Formatting goes through a replaceable FormatInfo whose cache is flushed each time the
 * record is saved.
 */
using System;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;
using FormatInfo = TaldaTor.Shared.FormatInfo;
using FactTypeFormatInfo = TaldaTor.Shared.FactTypeFormatInfo;

namespace FTM.Data
{
	/// <summary>
	/// Represents a fact (e.g. birth), which has an optional description and may be linked to a repository
	/// </summary>
	class FtmFactType : BaseManaged23<DB.IDbFactType>, IFactType, IFormattableEx
	{
		private IManagersProvider _managersProvider;
		protected FormatInfo _formatter = FactTypeFormatInfo.Default;

		internal FtmFactType(IManagersProvider managersProvider, DB.IDbFactType dbFactType)
			: base(dbFactType)
		{
			_managersProvider = managersProvider;
		}

		/// <summary>
		/// The formatter cache is flushed before the base handler runs, so text formatted after a
		/// save is built from the new record values.
		/// </summary>
		internal override void OnRecordSaved(DB.DataEventArgs e)
		{
			_formatter.FlushCache();
			base.OnRecordSaved(e);
		}

		FactTypeID IIdentifiable<FactTypeID>.ID
		{
			get { return (FactTypeID)ID; }
		}

		FactTypeInfo IFactType.Info
		{
			// The Custom flag is derived from the ID, not stored. Only IDs strictly greater than
			// Custom get it, and it is OR-ed with the stored class bits.
			get { return (ID > TaldaTor.Shared.Interfaces.PredefinedFactType.Custom ? FactTypeInfo.Custom : FactTypeInfo.Standard) | (FactTypeInfo)Record.FactClass; }
			set
			{
                if (_managersProvider.CheckReadOnly())
			        return;

				if (((IFactType)this).Info == value)
					return;

				// The Custom bit is masked off before storing, because the getter derives it again
				// from the ID; for example, Custom|X is stored as X.
				Record.FactClass = ((int)value) & ~((int)FactTypeInfo.Custom);
                Record.Save();
			}
		}

		string IFactType.Name
		{
			get { return Record.Tag; }
		}

		string IFactType.Label
		{
			get
			{
				if (this.ID < TaldaTor.Shared.Interfaces.PredefinedFactType.Custom)
					return TaldaTor.Shared.Interfaces.FactTypeData.GetDefault((FactTypeID)this.ID).Label;
				else
					return Record.Name;
			}
			set
			{
                if (_managersProvider.CheckReadOnly())
                    return;

				// The comparison is against the stored name, not the getter's result, which for
				// predefined types comes from the defaults.
				if (Record.Name == value)
					return;

				// For predefined types the new label is silently dropped and the default keeps
				// being returned.
				if (this.ID >= TaldaTor.Shared.Interfaces.PredefinedFactType.Custom)
				{
					Record.Name = value;
                    Record.Save();
				}
			}
		}

		string IFactType.ShortLabel
		{
			get
			{
				if (this.ID < TaldaTor.Shared.Interfaces.PredefinedFactType.Custom)
					return TaldaTor.Shared.Interfaces.FactTypeData.GetDefault((FactTypeID)this.ID).ShortLabel;
				else
					return Record.ShortName;
			}
			set
			{
                if (_managersProvider.CheckReadOnly())
                    return;

				if (Record.ShortName == value)
					return;

				if (this.ID >= TaldaTor.Shared.Interfaces.PredefinedFactType.Custom)
				{
					Record.ShortName = value;
                    Record.Save();
				}
			}
		}

		string IFactType.AbbreviatedLabel
		{
			get
			{
				if (this.ID < TaldaTor.Shared.Interfaces.PredefinedFactType.Custom)
					return TaldaTor.Shared.Interfaces.FactTypeData.GetDefault((FactTypeID)this.ID).AbbreviatedLabel;
				else
					return Record.Abbreviation;
			}
			set
			{
                if (_managersProvider.CheckReadOnly())
                    return;

				if (Record.Abbreviation == value)
					return;

				if (this.ID >= TaldaTor.Shared.Interfaces.PredefinedFactType.Custom)
				{
					Record.Abbreviation = value;
                    Record.Save();
				}
			}
		}

		string IFactType.SentenceFormat
		{
			get
			{
				// An empty stored format falls back to the default sentence for predefined types,
				// or to a sentence built from the record's name for custom ones.
				if (String.IsNullOrEmpty(Record.SentenceFormat))
				{
					if (ID < TaldaTor.Shared.Interfaces.PredefinedFactType.Custom)
						return TaldaTor.Shared.Interfaces.FactTypeData.GetDefault((FactTypeID)Record.ID).DefaultSentence;
					else
						return TaldaTor.Shared.Interfaces.FactTypeData.GetFactSentence(Record.Name);
				}
				else
					return Record.SentenceFormat;
			}
			set
			{
                if (_managersProvider.CheckReadOnly())
                    return;

				if (Record.SentenceFormat == value)
					return;

				// Unlike the labels, the sentence format is stored for predefined types too.
				Record.SentenceFormat = value;
                Record.Save();
			}
		}

		#region IFormattableEx

		string IFormattableEx.ToString()
		{
			// A null format and a null provider are passed, leaving all choices to the formatter.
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
			get { return _formatter; } 
			// A null value is ignored, and the current formatter is kept.
			set { if (value != null) _formatter = value; } 
		}

		string IFormattable.ToString(string format, IFormatProvider formatProvider)
		{
			return _formatter.Format(format, this, formatProvider);
		}
		
		#endregion
    }
}
