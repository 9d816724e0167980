using System;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.SQLiteCustomFunctions.FactFormat
{
	// The fields of the formatting proxies and the interface members the formatters never read;
	// as in FactDateFormatFunction's proxies, those throw NotImplementedException, which the
	// functions catch.

	internal partial class FactDateFormatFunction
	{
		internal partial class FactProxy
		{
			private readonly long _id;
			private readonly long _factTypeId;
			private readonly string _text;
			private readonly IPlace _place;
			private readonly IDate _date;
		}

		internal partial class PlaceProxy
		{
			private readonly long _id;
		}
	}

	public partial class FactNameFormatFunction
	{
		internal partial class PersonNameProxy
		{
			private readonly PersonName _name;

			public string Text { get { return _name.Text; } set { throw new NotImplementedException(); } }
			public FormatInfo Formatter { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
			public string ToString(IFormatProvider formatProvider) { throw new NotImplementedException(); }
			public string ToString(string format) { throw new NotImplementedException(); }
			public string ToString(string format, IFormatProvider formatProvider) { throw new NotImplementedException(); }
		}
	}

	public partial class FactPlaceFormatFunction
	{
		internal partial class PlaceProxy
		{
			private readonly FormatInfo _formatter;
			private readonly long _id;
			private readonly string _encodedName;
			private IPlaceName _name;

			public FormatInfo Formatter { get { return _formatter; } set { } }
			public string DisplayName { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
			public float? Latitude { get { return Name?.Latitude; } }
			public float? Longitude { get { return Name?.Longitude; } }
			public int? Code { get { return Name?.Code; } }
			public int CompareTo(IPlace other) { throw new NotImplementedException(); }
		}

		internal partial class FactProxy
		{
			private readonly long _id;
			private readonly long _factTypeId;
			private readonly string _text;
			private readonly IPlace _place;
			private readonly IDate _date;

			public string Text { get { return _text; } set { throw new NotImplementedException(); } }
			public IFactType Type { get { throw new NotImplementedException(); } }
			public bool IsPrivate { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
			public bool IsPreferred { get { throw new NotImplementedException(); } }
			public bool HasAttachments { get { throw new NotImplementedException(); } }
			public FormatInfo Formatter { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
			public bool Equals(IFact other) { throw new NotImplementedException(); }
			public string ToString(IFormatProvider formatProvider) { throw new NotImplementedException(); }
			public string ToString(string format) { throw new NotImplementedException(); }
			public string ToString(string format, IFormatProvider formatProvider) { throw new NotImplementedException(); }
		}
	}

	public partial class FactPlaceShortFormatFunction
	{
		internal partial class PlaceProxy
		{
			private readonly FormatInfo _formatter;
			private readonly long _id;
			private readonly string _displayName;

			public FormatInfo Formatter { get { return _formatter; } set { } }
			public IPlaceName Name { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
			public float? Latitude { get { throw new NotImplementedException(); } }
			public float? Longitude { get { throw new NotImplementedException(); } }
			public int? Code { get { throw new NotImplementedException(); } }
			public int CompareTo(IPlace other) { throw new NotImplementedException(); }
		}
	}
}
