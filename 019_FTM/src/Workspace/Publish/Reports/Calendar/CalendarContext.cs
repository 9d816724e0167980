/*
 * Holds the calendar report's settings on top of the shared persons-report context. Each setting
 * change becomes either a layout refresh or a full rebuild of the items, and separators are
 * switched off at construction.
 */
using System.Globalization;
using FTM.Charting.Shared.Models;
using FTM.Data;
using FTM.Reports;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.Calendar {
	public class CalendarContext : BasePersonsReportContext {
        private int _fontSizeIndex;
        private CalendarOptions _calendarOptions;

        public int FontSizeIndex {
			get { return _fontSizeIndex; }

			set {
				if (_fontSizeIndex == value) return;
				_fontSizeIndex = value;
				InvalidateLayout();
			}
		}

		public CalendarOptions CalendarOptions {
			get { return _calendarOptions; }

			set {
                if (_calendarOptions == null && value == null) return;

                // With no stored options the result counts as NotEqual, so the first non-null
                // assignment rebuilds the items. Any result other than Equal or NotEqual only
                // refreshes the layout. What gets stored is the result of Clone, not the caller's
                // instance.
                var cmp = _calendarOptions?.Compare(value) ?? CalendarOptions.CompareResult.NotEqual;
                if (cmp == CalendarOptions.CompareResult.Equal) return;

                _calendarOptions = (CalendarOptions)value?.Clone();
                if (cmp == CalendarOptions.CompareResult.NotEqual) InvalidateItems();
                else InvalidateLayout();
			}
		}

        public CalendarContext(IDataService ds) : base(ds) {
			DisplaySeparators = false;
        }
    }
}
