using System;
using System.Drawing;
using System.Xml.Linq;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Views.Person
{
	/// <summary>
	/// Holds a person box's chart options and writes the box's text as an SML document: the name
	/// in the names' look, then the birth and death lines in the facts' look (facts wrap unless
	/// told not to).
	/// </summary>
	public class PersonViewPresenter : IDisposable
	{
		private const string NameFont = "name";
		private const string FactFont = "fact";
		private const string NameBrush = "nameBrush";
		private const string FactBrush = "factBrush";
		private const string NameAlign = "nameAlign";
		private const string FactAlign = "factAlign";
		private const string FactFormat = "factFormat";

		private static readonly NameStringGenerator nameGenerator = new NameStringGenerator();

		public PersonViewPresenter( BaseChartOptions chartOptions )
		{
			ChartOptions = chartOptions;
		}

		public BaseChartOptions ChartOptions { get; private set; }

		public PersonView View { get; set; }

		public SmlDocument GetSMLPerson( PersonView view, int ahnentafelNumber, bool wrapFacts, FontsBrushesPensAndStuff fontsBrushesPens )
		{
			XElement sml = new XElement( SmlConsts.SML,
				FontDescription( NameFont, fontsBrushesPens?.Names, FontStyle.Bold, 10 ),
				FontDescription( FactFont, fontsBrushesPens?.Facts, FontStyle.Regular, 8 ),
				new XElement( SmlConsts.BRUSHDESC, new XAttribute( SmlConsts.name, NameBrush ), new XAttribute( SmlConsts.color, fontsBrushesPens?.Names?.TextColor ?? "Black" ) ),
				new XElement( SmlConsts.BRUSHDESC, new XAttribute( SmlConsts.name, FactBrush ), new XAttribute( SmlConsts.color, fontsBrushesPens?.Facts?.TextColor ?? "Black" ) ),
				new XElement( SmlConsts.TEXTALIGNMENTDESC, new XAttribute( SmlConsts.name, NameAlign ),
					new XAttribute( SmlConsts.alignment, TextOptions.ConvertTextAlignment( fontsBrushesPens?.Names?.TextAlignment ?? TextAlignment.Center ) ) ),
				new XElement( SmlConsts.TEXTALIGNMENTDESC, new XAttribute( SmlConsts.name, FactAlign ),
					new XAttribute( SmlConsts.alignment, TextOptions.ConvertTextAlignment( fontsBrushesPens?.Facts?.TextAlignment ?? TextAlignment.Left ) ) ),
				new XElement( SmlConsts.TEXTFORMATDESC, new XAttribute( SmlConsts.name, FactFormat ), new XAttribute( SmlConsts.format, wrapFacts ? "Wrap" : "NoWrap" ) ) );

			IPerson person = view.Person;
			if( person != null )
			{
				sml.Add( Line( NameFont, NameBrush, NameAlign, null, nameGenerator.GetFormattedPersonName( person ) ) );
				AddFactLine( sml, "b.", person.Birth );
				AddFactLine( sml, "d.", person.Death );
			}
			return new SmlDocument( sml.ToString() );
		}

		public void Dispose()
		{
			// The chart options are shared with the chart; only the reference is dropped.
			ChartOptions = null;
			View = null;
		}

		private static void AddFactLine( XElement sml, string label, IFact fact )
		{
			if( fact == null )
			{
				return;
			}
			string date = fact.Date?.ToString();
			string place = fact.Place?.DisplayName;
			string text = label;
			if( !string.IsNullOrEmpty( date ) )
				text += " " + date;
			if( !string.IsNullOrEmpty( place ) )
				text += ( string.IsNullOrEmpty( date ) ? " " : ", " ) + place;
			if( text != label )
			{
				sml.Add( Line( FactFont, FactBrush, FactAlign, FactFormat, text ) );
			}
		}

		private static XElement Line( string font, string brush, string align, string format, string text )
		{
			XElement line = new XElement( SmlConsts.LINE,
				new XElement( SmlConsts.FONT, new XAttribute( SmlConsts.name, font ) ),
				new XElement( SmlConsts.BRUSH, new XAttribute( SmlConsts.name, brush ) ),
				new XElement( SmlConsts.TEXTALIGNMENT, new XAttribute( SmlConsts.name, align ) ) );
			if( format != null )
				line.Add( new XElement( SmlConsts.TEXTFORMAT, new XAttribute( SmlConsts.name, format ) ) );
			line.Add( new XElement( SmlConsts.TEXT, text ) );
			return line;
		}

		private static XElement FontDescription( string name, TextOptions text, FontStyle defaultStyle, float defaultSize )
		{
			Font font = text?.TextFont;
			return new XElement( SmlConsts.FONTDESC, new XAttribute( SmlConsts.name, name ),
				new XAttribute( SmlConsts.family, font?.FontFamily.Name ?? FontFamily.GenericSansSerif.Name ),
				new XAttribute( SmlConsts.size, ( font?.SizeInPoints ?? defaultSize ).ToString( System.Globalization.CultureInfo.InvariantCulture ) ),
				new XAttribute( SmlConsts.style, font?.Style ?? defaultStyle ) );
		}
	}
}
