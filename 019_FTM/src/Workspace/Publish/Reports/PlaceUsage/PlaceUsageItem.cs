using System;
using System.Windows;
using FTM.Reports;
using FTM.Shared.PersonFormatUtilities;
using FTM.UI.PublishModule.ReportsWPF.Common;
using TaldaTor.Shared.Interfaces;
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;

namespace FTM.Workspace.Publish.Reports.PlaceUsage
{
   /// <summary>
   /// One entry per place and person pair. Facts for that pair accumulate here before items are
   /// created.
   /// </summary>
   internal class PlaceUsageItemPrototype : IComparable
   {
      private readonly IPlace _place;
      protected IPerson _person;
      private readonly int _placeId, _personId;
      private readonly bool _reversePlaceName;

      private System.Collections.Generic.List<IFact> _facts;
      private string _placeName;

      public string PlaceName
      {
         get
         {
            if (_placeName != null)
               return _placeName;
            // Double-checked lock, so the name is formatted once. "R" gives the reversed form, "G"
            // the normal one. A null or non-IFormattableEx place falls back to NoPlaceName.
            lock (this)
            {
               if (_placeName == null)
                  _placeName = (_place as IFormattableEx)?.ToString(_reversePlaceName ? "R" : "G") ?? GlobalStrings.NoPlaceName;
               return _placeName;
            }
         }
      }
      public string PersonName { get; private set; }

      internal string HeaderID { get; private set; }
      internal bool IsLastInTable { get; set; }

      internal PlaceUsageItemPrototype(IPlace place, IPerson person, IFormatProvider nameFormat, bool reversePlaceName)
      {
         _place = place;
         _person = person;
         _reversePlaceName = reversePlaceName;
         // A null place or person counts as ID 0, so all placeless entries share header "place_0".
         _placeId = (int)(place?.ID ?? 0);
         _personId = (int)(_person?.ID ?? 0);
         PersonName = person?.ToString("R", nameFormat);
         // Items with the same place share this table id, giving each place its own table.
         HeaderID = "place_" + _placeId;
      }

      public override bool Equals(object obj)
      {
         PlaceUsageItemPrototype other = obj as PlaceUsageItemPrototype;
         if (other == null)
            return false;
         return _placeId == other._placeId && _personId == other._personId;
      }

      public override int GetHashCode()
      {
         // Equal pairs give equal hashes, as Equals requires.
         return (_placeId.GetHashCode() | _personId.GetHashCode());
      }

      public int CompareTo(object obj)
      {
         PlaceUsageItemPrototype other = obj as PlaceUsageItemPrototype;
         if (other == null)
            return 1;
         // Entries without a place sort after all others. The rest sort by place name, then person
         // name, in current-culture string order.
         if (_placeId == 0 && other._placeId != 0)
            return 1;
         if (_placeId != 0 && other._placeId == 0)
            return -1;
         int result = PlaceName.CompareTo(other.PlaceName);
         if (result == 0)
            result = PersonName.CompareTo(other.PersonName);
         // Normalised to -1, 0 or 1.
         return result < 0 ? -1 : (result > 0 ? 1 : 0);
      }

      internal void AppendFact(IFact fact)
      {
         if (_facts == null)
            _facts = new System.Collections.Generic.List<IFact>();
         _facts.Add(fact);
      }

      internal virtual ReportDataItem CreateItem(int idx, PlaceUsageContext ctx)
      {
         PlaceUsageItem item = new PlaceUsageItem(HeaderID, IsLastInTable, idx, ctx)
         {
            PersonName = this.PersonName
         };
         item.PersonExtras = PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(this._person);
         // Facts stay on the prototype whatever ShowFacts says and go into the item only when it
         // is on.
         if (ctx.ShowFacts)
         {
            if (_facts != null)
               foreach (IFact fact in _facts)
               {
                  FactInfoWithContext factInfo = new FactInfoWithContext(fact, _person, ctx);
                  item.AppendFactInfo(factInfo);
               }
         }
         return item;
      }
   }

   public class PlaceUsageItem : ReportDataItemGeneric<PlaceUsageContext>
   {
      private string _headerId;
      private System.Collections.Generic.List<FactInfoWithContext> _facts;

      public override string DataTemplateKey => "PlaceUsageItem";

      public override string TableId => _headerId;

      bool _factsAreSorted;
      public System.Collections.Generic.List<FactInfoWithContext> Facts
      { // sorted
         get
         {
            // Sorted lazily on first read. AppendFactInfo clears the flag, so later additions are
            // sorted on the next read.
            if (!_factsAreSorted)
            {
               _factsAreSorted = true;
               _facts?.Sort();
            }
            return _facts;
         }
      }

      public Visibility FactsVisibility
      {
         get
         {
            // Reads only the count, so it never triggers the sort.
            return (_facts?.Count ?? 0) > 0 ? Visibility.Visible : Visibility.Collapsed;
         }
      }

      public string PersonName { get; set; }
      public PersonFormatUtilities.FormatExtras PersonExtras { get; set; }

      public PlaceUsageItem(string headerId, bool isLastInTable, int idx, PlaceUsageContext ctx) : base(idx, ctx)
      {
         _headerId = headerId;
         // The last item of a place table shows a separator.
         DisplaySeparator = isLastInTable;
      }

      private PlaceUsageItem(int idx, PlaceUsageContext ctx) : base(idx, ctx) { }

      /// <summary>
      /// Item with no table id and no person data.
      /// </summary>
      public static ReportDataItem CreateItemWithoutData(int idx, PlaceUsageContext ctx)
      {
         return new PlaceUsageItem(idx, ctx);
      }

      internal void AppendFactInfo(FactInfoWithContext factInfo)
      {
         if (_facts == null)
            _facts = new System.Collections.Generic.List<FactInfoWithContext>();
         _facts.Add(factInfo);
         _factsAreSorted = false;
      }
   }
}
