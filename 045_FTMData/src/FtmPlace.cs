/*
 * Wraps a database place record as an IPlace, keeping the record's encoded name string and
 * decoding it into a place name object only when first read. Latitude, longitude and code all come
 * from that decoded name. Setting the name or display name writes to the record and saves it.
 * OnRecordSaved refreshes the cached string and drops the decoded copy. Equality and hashing use
 * the record ID, while ordering compares name text.
 */
using System;
using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using PlaceID = TaldaTor.Shared.Interfaces.PlaceID;

namespace FTM.Data
{
	internal class FtmPlace : BaseManaged23<IDbPlace>, IPlace, IIdentifiable<PlaceID>, IComparable<IPlace>, IFormattableEx, IFormattable, IEquatable<FtmPlace>
	{
		private readonly IManagersProvider _managersProvider;

		internal FtmPlace(IManagersProvider managersProvider, IDbPlace dbPlace) : base(dbPlace)
		{
			_managersProvider = managersProvider;
			// The cached encoded string lets the name setter skip a save when the new encoding
			// matches.
			_encodedName=Record.Name;
		}

		private string _encodedName;
		private IPlaceName _name;

		private IPlaceName GetName()
		{
			// Decodes once, then reuses the result until OnRecordSaved or the setter replaces it.
			return _name ?? (_name = PlaceNameExtensions.DecodePlaceName(_encodedName));
		}

		private FormatInfo _formatter = FormatInfo.GetDefault<IPlace, PlaceFormatInfo>();

		internal override void OnRecordSaved(DataEventArgs e)
		{
			_encodedName = Record != null ? Record.Name : string.Empty;
			// Clearing the decoded name makes the next GetName call decode the freshly saved text.
			_name = null;
			base.OnRecordSaved(e);
		}

		public override IDbPlace Record
		{
			get { return base.Record; }
		}

		PlaceID IIdentifiable<PlaceID>.ID
		{
			get { return (PlaceID)Record.ID;}
		}

		IPlaceName IPlace.Name
		{
			get { return GetName(); }
			set
			{
				// In read-only mode the assignment is silently ignored.
				if (_managersProvider.CheckReadOnly()) return;
				var newValue = value.EncodePlaceName();
				if (_encodedName != newValue)
				{
					// Updating the cache and the record together keeps the next comparison
					// accurate, and storing value directly avoids re-decoding.
					_encodedName = Record.Name = newValue;
					_name = value;
					Record.Save();
				}
			}
		}

		string IPlace.DisplayName
		{
			get { return Record.DisplayName; }
			set
			{
				Record.DisplayName = value;
				Record.Save();
			}
		}

		float? IPlace.Latitude
		{
			get { return GetName().Latitude; }
		}

		float? IPlace.Longitude
		{
			get { return GetName().Longitude; }
		}

		int? IPlace.Code
		{
			get { return GetName().Code; }
		}

		int IComparable<IPlace>.CompareTo(IPlace other)
		{
			// Returning -1 for null sorts null places after this one.
			if (other == null) return -1;
			return ((IPlace) this).Name.ToString().CompareTo(other.Name.ToString());
		}

		public override string ToString()
		{
			return _formatter.Format(null, this, null);
		}

		public string ToString(string format)
		{
			return _formatter.Format(format, this, null);
		}

		public string ToString(IFormatProvider formatProvider)
		{
			return _formatter.Format(null, this, formatProvider);
		}

		public string ToString(string format, IFormatProvider formatProvider)
		{
			return _formatter.Format(format, this, formatProvider);
		}

		FormatInfo IFormattableEx.Formatter
		{
			get{ return _formatter; }
			set { _formatter = value; }
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as FtmPlace);
		}

		public bool Equals(FtmPlace other)
		{
			if (other == null) return false;
			// Two places with the same record ID are equal even if their names differ.
			return ((IIdentifiable<PlaceID>) this).ID==((IIdentifiable<PlaceID>) other).ID;
		}

		public override int GetHashCode()
		{
			var code = Record.ID.GetHashCode();
			return code;
		}
	}
}
