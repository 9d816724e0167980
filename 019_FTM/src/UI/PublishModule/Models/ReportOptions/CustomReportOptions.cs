using System;
using System.Collections.Generic;
using System.Linq;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using FTM.Shared;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    /// <summary>
    /// Options for the custom list report, which sorts by person and then by the start date of a
    /// parent relationship.
    /// </summary>
    public sealed class CustomReportOptions : SelectedIndividualReportOptions
	{
		public CustomReportOptions()
		{
			indToInclude = IndividualsToInclude.ExtendedFamily;
			chartReportType = ChartReportType.CustomReportChartType;

			// remove the timeline options because the Custom List Report doesn't include timelines
			fontOptions.RemoveTimelineOptionsForReports();
		}

		/// <summary>
		/// Sets the formats and the sort fields of the included items for this report.
		/// </summary>
		public override void InitItemsToInclude()
		{
			base.InitItemsToInclude();

			foreach (IncludedItemOptions o in itemsToIncludeOptions.IncludedItemsList)
			{
                if (FactTypeID.Name == o.FactTypeID)
				{
					// for name facts
					o.NameFormatString = "FML";
				}
                else if (FactTypeID.MediaAlias == o.FactTypeID)
				{
					// for media alias facts
					o.FactFormatString = "G";
				}
				else
				{
					// for Person and Relationship facts
					o.FactFormatString = "d " + GlobalStrings.In + " p; t";
				}

				// for all Facts
				o.FactLabelCase = FactLabelCase.Capitalized;
				o.FactLabelFormat = FactLabelFormat.Full;
			}

			// sort primarily by Person > infodata > indURName
			itemsToIncludeOptions.PrimarySortField = new FactSortField { SortFieldFactTypeId = FactTypeID.Name };

			// sort secondarily by RelationshipFact (Start Date Fact) > focus on Start Date property
			itemsToIncludeOptions.SecondarySortField = new FactSortField { SortFieldFactTypeId = FactTypeID.Marriage };
			itemsToIncludeOptions.SecondarySortField.SortFactProperty = SortFactProperty.PropertyStart;
		}

		#region IFactTypeDeleter Members

		/// <summary>
		/// When a deleted fact type was a sort field, that field falls back to the first included
		/// item. If no items remain, the old sort field is kept unchanged.
		/// </summary>
		public override void FactTypeDeleted(IFactType factType)
		{
			base.FactTypeDeleted(factType);

			if (null != factType)
			{
				// if the deleted factType is the same as the 
				// primary sort field's factType and the includedItemsList Count is not 0
				// then initialize the field to the first includedItem
				if (itemsToIncludeOptions.PrimarySortField.SortFieldFactTypeId == factType.ID &&
					0 != itemsToIncludeOptions.IncludedItemsList.Count)
				{
					itemsToIncludeOptions.PrimarySortField = InitializeSortFieldToFirstIncludedItem();
				}

				// if the deleted factType is the same as the 
				// secondary sort field's factType and the includedItemsList Count is not 0
				// then initialize the the field to the first includedItem
				if (0 != itemsToIncludeOptions.IncludedItemsList.Count &&
					itemsToIncludeOptions.SecondarySortField.SortFieldFactTypeId == factType.ID)
				{
					itemsToIncludeOptions.SecondarySortField = InitializeSortFieldToFirstIncludedItem();
				}
			}
		}

		/// <summary>
		/// This method returns a new FactSortField intilized to the first includedItem's FactTypeId.
		/// NOTE: this should only be called when the itemsToIncludeOptions list contains at least 1 item.
		/// </summary>
		/// <returns></returns>
		private FactSortField InitializeSortFieldToFirstIncludedItem()
		{
			FactSortField sortField = new FactSortField();

			// Assumes at least one included item. With an empty list, indexing here throws.
			sortField.SortFieldFactTypeId = itemsToIncludeOptions.IncludedItemsList[0].FactTypeID;

			var factType = dataService.FactTypes.Get(sortField.SortFieldFactTypeId);

            // Tests a single bit of the info flags, so a type that also has other flags still
            // matches.
            if ((int)FactTypeInfo.HasDate == ((int)factType.Info & (int)FactTypeInfo.HasDate))
			{
				sortField.SortFactProperty = SortFactProperty.PropertyStart;
			}
            else if ((int)FactTypeInfo.Person == ((int)factType.Info & (int)FactTypeInfo.Person))
			{
				sortField.SortFactProperty = SortFactProperty.PersonNameFull;
			}
            else if ((int)FactTypeInfo.HasPlace == ((int)factType.Info & (int)FactTypeInfo.HasPlace))
			{
				sortField.SortFactProperty = SortFactProperty.PlacePlaceName;
			}
			else
			{
				sortField.SortFactProperty = SortFactProperty.None;
			}

			return sortField;
		}

		#endregion

		#region ICloneable Members

		public override object Clone()
		{
			CustomReportOptions newCloneObject = null;
		    lock (lockObject)
		    {
		        newCloneObject = new CustomReportOptions();
		        newCloneObject.Set(this);
		    }
		    return newCloneObject;
		}

		#endregion
	}
}
