/*
 * Registers three SQLite scalar functions, FORMAT_FACT_NAME, FORMAT_FACT_PLACE and
 * FORMAT_FACT_PLACESHORT, each accepting any number of arguments (Arguments = -1). Their nested
 * proxies wrap raw column values such as ids and encoded strings behind IPersonName, IPlace and
 * IFact, so shared formatters can render them without loading full entities.
 */
using System;
using System.Data.SQLite;
using TaldaTor.Shared;
using FTM.Data.DB;
using FTM.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.SQLiteCustomFunctions.FactFormat
{
	/// <summary>
	/// Override of the function will return a user defined Person's name
	/// </summary>
	[SQLiteFunctionAttribute(Name = "FORMAT_FACT_NAME", Arguments = -1, FuncType = FunctionType.Scalar)]
	public partial class FactNameFormatFunction : SQLiteFunction
	{
		internal partial class PersonNameProxy : IPersonName
		{
			/// <summary>
			/// The text is parsed into a PersonName once, here; each name property then reads from
			/// that parsed instance.
			/// </summary>
			public PersonNameProxy(string text) { _name = new PersonName(text); }
			public string FamilyName { get { return _name.FamilyName; } }
			public string GivenName { get { return _name.GivenName; } }
			public string NameSuffix { get { return _name.NameSuffix; } }
			public string FullNameReversed { get { return _name.FullNameReversed; } }
		}
	}

	/// <summary>
	/// Override of the function will return a user defined Place
	/// </summary>
	[SQLiteFunctionAttribute(Name = "FORMAT_FACT_PLACE", Arguments = -1, FuncType = FunctionType.Scalar)]
	public partial class FactPlaceFormatFunction : SQLiteFunction
	{
		internal partial class PlaceProxy : IPlace
		{
			/// <summary>
			/// The default place formatter is looked up once per proxy, and all three ToString
			/// overloads reuse it.
			/// </summary>
			public PlaceProxy(long id, string name) { _formatter = FormatInfo.GetDefault<IPlace, TaldaTor.Shared.PlaceFormatInfo>(); _id = id; _encodedName = name; }
			public PlaceID ID { get { return (PlaceID)(int)_id; } }
			/// <summary>
			/// Decoding is deferred until first read and then cached. If the encoded name is null,
			/// the result is null and the check repeats on each read. The setter discards its
			/// value.
			/// </summary>
			public IPlaceName Name { get { return _name ?? (_name = _encodedName?.DecodePlaceName()); } set { } }
			/// <summary>
			/// Passing a null format leaves the choice of layout to the formatter.
			/// </summary>
			public string ToString(System.IFormatProvider formatProvider) { return _formatter.Format(null, this, formatProvider); }
			public string ToString(string format) { return _formatter.Format(format, this, null); }
			public string ToString(string format, System.IFormatProvider formatProvider) { return _formatter.Format(format, this, formatProvider); }
		}

		internal partial class FactProxy : IFact
		{
			public FactProxy(long factId, long factTypeId, string text, string date, IPlace place) 
			{ 
				_id = factId;
				_factTypeId = factTypeId;
				_text = text;
				_place = place;
				// A null date skips decoding, so Date stays unassigned rather than failing.
				if(date != null)
					_date = date.DecodeDate();
			}

			/// <summary>
			/// Date and Place have empty setters, so assigning to them has no effect.
			/// </summary>
			public IDate Date { get { return _date;} set { } }
			public FactID ID { get { return (FactID)(int)_id; } }
			public IPlace Place { get { return _place; } set { } }
		}
	}

	/// <summary>
	/// Override of the function will return a user defined Place's DisplayName
	/// </summary>
	[SQLiteFunctionAttribute(Name = "FORMAT_FACT_PLACESHORT", Arguments = -1, FuncType = FunctionType.Scalar)]
	public partial class FactPlaceShortFormatFunction : SQLiteFunction
	{
		internal partial class PlaceProxy : IPlace
		{
			/// <summary>
			/// This short-form proxy holds only the id and a display name that is already rendered,
			/// with no name to decode.
			/// </summary>
			public PlaceProxy(long id, string displayName) { _formatter = FormatInfo.GetDefault<IPlace, TaldaTor.Shared.PlaceFormatInfo>(); _id = id; _displayName = displayName; }
			public string DisplayName { get { return _displayName; } set { } }
			public PlaceID ID { get { return (PlaceID)(int)_id; } }
			public string ToString(System.IFormatProvider formatProvider) { return _formatter.Format(null, this, formatProvider); }
			public string ToString(string format) { return _formatter.Format(format, this, null); }
			public string ToString(string format, System.IFormatProvider formatProvider) { return _formatter.Format(format, this, formatProvider); }
		}
	}
}
