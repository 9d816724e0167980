/*
 * Holds the page setup for printing a report: margins, orientation, printer name and paper size.
 * The margin, landscape and paper values are written to and read from a small XML fragment. The
 * constructor picks a paper size from whether the current region is metric and sets fixed default
 * margins. GetXml writes the margins, landscape and paper size but not the printer name. Set
 * rebuilds margins and paper size from such a fragment and overwrites landscape only when its
 * element is present.
 */
using System;
using System.Drawing.Printing;
using System.Text;
using System.Globalization;
using FTM.Shared.XmlUtil;
using FTM.Charting.Shared.Utilities;

namespace FTM.UI.PublishModule.Models
{
   /// <summary>
   /// ReportPrintOptions contains the values required for printing.
   /// </summary>
   public sealed class ReportPrintOptions
   {
      /// <summary>
      /// Taken by the Margins, Landscape and PrinterName setters, so concurrent writes to those
      /// properties are serialized.
      /// </summary>
      private readonly object lockObject = new object();

      private Margins margins;

      public Margins Margins
      {
         set
         {
            lock( lockObject )
            {
               margins = value;
            }
         }
         get
         {
            return margins;
         }
      }

      private bool landscape;

      public bool Landscape
      {
         set
         {
            lock( lockObject )
            {
               landscape = value;
            }
         }
         get
         {
            return landscape;
         }
      }

      public ReportPrintOptions()
      {
         paperSize = new PaperSize();
         
         // PaperSize measures in hundredths of an inch, so the metric default is 8.27 by 11.69
         // inches and the other is 8.5 by 11 inches.
         if (RegionInfo.CurrentRegion.IsMetric)
         { 
            paperSize.Width = 827;
            paperSize.Height = 1169;
         }
         else
         {
            paperSize.Width = 850;
            paperSize.Height = 1100;
         }

         // Margins takes left, right, top and bottom in hundredths of an inch, giving 1 inch at
         // the sides and half an inch at the top and bottom.
         margins = new Margins( 100, 100, 50, 50 );
         landscape = false;
         printerName = String.Empty;
      }

      private string printerName;

      public string PrinterName
      {
         set
         {
            lock( lockObject )
            {
               printerName = value;
            }
         }
         get
         {
            return printerName;
         }
      }


      private PaperSize paperSize;

      public PaperSize PaperSize
      {
         get
         {
            return paperSize;
         }
         set
         {
            paperSize = value;
         }
      }

      public string GetXml()
      {
         StringBuilder sb = new StringBuilder();

         // Values are written as plain element text with no enclosing root. bool.ToString writes
         // "True" or "False", which bool.Parse in Set reads back.
         sb.Append( "<leftMargin>" + margins.Left + "</leftMargin>" );
         sb.Append( "<rightMargin>" + margins.Right + "</rightMargin>" );
         sb.Append( "<topMargin>" + margins.Top + "</topMargin>" );
         sb.Append( "<bottomMargin>" + margins.Bottom + "</bottomMargin>" );
         sb.Append( "<landscape>" + landscape.ToString() + "</landscape>" );
         sb.Append( ChartPrintDocument.PaperSizeXML( paperSize ) );

         return sb.ToString();
      }

      public void Set( string xml )
      {
         // Margins reset to the defaults first, so any margin element missing from the XML keeps
         // its default value.
         margins = new Margins( 100, 100, 50, 50 );

         XmlDocUtil doc = new XmlDocUtil( xml );
         // The "//" path finds the element at any depth. int.Parse throws FormatException on
         // non-numeric text, which aborts Set partway through.
         System.Xml.XmlNode node = doc.GetXMLNode( "//leftMargin" );
         if( node != null )
         {
            margins.Left = int.Parse( node.InnerText );
         }
         node = doc.GetXMLNode( "//rightMargin" );
         if( node != null )
         {
            margins.Right = int.Parse( node.InnerText );
         }
         node = doc.GetXMLNode( "//topMargin" );
         if( node != null )
         {
            margins.Top = int.Parse( node.InnerText );
         }
         node = doc.GetXMLNode( "//bottomMargin" );
         if( node != null )
         {
            margins.Bottom = int.Parse( node.InnerText );
         }
         node = doc.GetXMLNode( "//landscape" );
         if( node != null )
         {
            landscape = bool.Parse( node.InnerText );
         }

         // Paper size is read from the whole string by the same helper class that wrote it in
         // GetXml, so the two formats stay matched.
         paperSize = ChartPrintDocument.PaperSizeFromXML( xml );
      }
   }
}
