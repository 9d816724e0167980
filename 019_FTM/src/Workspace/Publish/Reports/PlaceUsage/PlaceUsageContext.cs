/*
 * Holds the option state for the place usage report on top of the shared persons report context.
 * Each setter ignores a value equal to the current one, so assigning the same value again triggers
 * no refresh. The three display flags call InvalidateItems, while the selected place calls
 * InvalidateLayout instead.
 */
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.PlaceUsage
{
   public class PlaceUsageContext : BasePersonsReportContext
   {
      private bool _showPlacesIndirect;
      private bool _showFacts;
      private bool _isReversePlaceOrder;

      /// <summary>
      /// Compared by reference in the setter, so a different object for the same place still counts
      /// as a change.
      /// </summary>
      private IPlace _selectedPlace;

      public bool ShowPlacesIndirect
      {
         get => _showPlacesIndirect;
         set
         {
            if (_showPlacesIndirect == value)
               return;
            _showPlacesIndirect = value;
            InvalidateItems();
         }
      }

      public bool ShowFacts
      {
         get => _showFacts;
         set
         {
            if (_showFacts == value)
               return;
            _showFacts = value;
            InvalidateItems();
         }
      }

      public bool IsReversePlaceOrder
      {
         get => _isReversePlaceOrder;
         set
         {
            if (_isReversePlaceOrder == value)
               return;
            _isReversePlaceOrder = value;
            InvalidateItems();
         }
      }

      public IPlace SelectedPlace
      {
         get => _selectedPlace;
         set
         {
            if (_selectedPlace == value)
               return;
            _selectedPlace = value;
            InvalidateLayout();
         }
      }
      
      public PlaceUsageContext(IDataService ds) : base(ds) { }
   }
}
