/*
 * Holds the data-errors report options: which name and date error kinds to report, whether to
 * check preferred facts only and whether individuals without errors are listed, on top of the base
 * selected-individual settings. The constructor starts from the container of all error kinds and
 * removes the source, modifier and timeline font options. GetXml folds the chosen error kinds into
 * one combined enum value for names and one for dates, and appends them with the two flags before
 * the options end tag. Set(string) turns that text back into per-kind booleans, and
 * Set(BaseReportOptions) copies another instance, which Clone relies on.
 */
using System;
using static TaldaTor.Shared.DataChecker;
using System.Collections.Generic;
using System.Linq;
using FTM.Charting.Shared.Models;
using FTM.Shared.XmlUtil;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
	public sealed class DataErrorsReportOptions : SelectedIndividualReportOptions
	{
		/// <summary>
		/// Maps each name and date error kind to whether the report includes it; both Set overloads
		/// replace its dictionaries with new ones.
		/// </summary>
		private ErrorsToIncludeContainer _errorsToInclude;
		private bool _preferredFactsOnly;
		private bool _includeIndividualsWithoutErrors;

		public DataErrorsReportOptions()
			: base()
		{
			indToInclude = IndividualsToInclude.ExtendedFamily;
			chartReportType = ChartReportType.DataErrorsChartType;
			_errorsToInclude = ErrorsToIncludeContainer.GetAllErrorsToInclude();
			_preferredFactsOnly = false;
			_includeIndividualsWithoutErrors = false;

			// remove the fact source options and modifier options
			// because they are not supported in the DataError Report
			fontOptions.RemoveSourceOptionsForReports();

			// remove the timeline options because the Data Error Report
			// doesn't include timelines by default
			fontOptions.RemoveTimelineOptionsForReports();
		}

		public ErrorsToIncludeContainer ErrorsToInclude
		{
			get
			{
				return _errorsToInclude;
			}
			set
			{
				lock (lockObject)
				{
					_errorsToInclude = value;
				}
			}
		}

		public bool PreferredFactsOnly
		{
			get
			{
				return _preferredFactsOnly;
			}
			set
			{
				lock (lockObject)
				{
					_preferredFactsOnly = value;
				}
			}
		}

		public bool IncludeIndividualsWithoutErrors
		{
			get
			{
				return _includeIndividualsWithoutErrors;
			}
			set
			{
				lock (lockObject)
				{
					_includeIndividualsWithoutErrors = value;
				}
			}
		}

		public override string GenerateReportTitle(IPerson person)
		{
            return PersonReportsResource.PersonReport_F_DataErrors;
		}

		#region ICloneable Members
		public override string GetXml()
		{
			string xml;

			lock (lockObject)
			{
				// Starting from None and ORing in each included kind gives one value per group; if
				// no kind is included, None is what gets written.
				ImprobableName flags = ImprobableName.None;
				ImprobableDate dateFlags = ImprobableDate.None;

				foreach (ImprobableName flag in _errorsToInclude.IncludedNameErrors)
				{
					flags |= flag;
				}

				foreach (ImprobableDate dateFlag in _errorsToInclude.IncludedDateErrors)
				{
					dateFlags |= dateFlag;
				}

				xml = base.GetXml();
				// The combined values are written as their enum text, which Set(string) later
				// searches for each kind's name.
				xml = xml.Insert(xml.IndexOf(reportOptionsEndTag), string.Concat("<preferredFactsOnly>", _preferredFactsOnly, "</preferredFactsOnly><includeIndividualsWithoutErrors>", _includeIndividualsWithoutErrors, "</includeIndividualsWithoutErrors><nameErrors>", flags, "</nameErrors><dateErrors>", dateFlags, "</dateErrors>"));
			}
			return xml;
		}
		
		public override void Set(BaseReportOptions source)
		{
			if (source == null)
			{
				return;
			}

			lock (lockObject)
			{
				base.Set(source);

				// Because of the as cast, a source of another report type only has its base
				// settings copied; the error kinds and both flags keep their current values.
				DataErrorsReportOptions sourceDataErrors = source as DataErrorsReportOptions;
				if (null != sourceDataErrors)
				{
					// The errors container is copied so later changes do not reach the source.
					_errorsToInclude = ErrorsToIncludeContainer.GetAllErrorsToInclude();
					_errorsToInclude.NameErrors = new Dictionary<ImprobableName, bool>(sourceDataErrors.ErrorsToInclude.NameErrors);
					_errorsToInclude.DateErrors = new Dictionary<ImprobableDate, bool>(sourceDataErrors.ErrorsToInclude.DateErrors);
					_preferredFactsOnly = sourceDataErrors.PreferredFactsOnly;
					_includeIndividualsWithoutErrors = sourceDataErrors.IncludeIndividualsWithoutErrors;
				}
			}
		}
		
		public override void Set(string xml)
		{
			if (string.IsNullOrEmpty(xml))
			{
				return;
			}

			lock (lockObject)
			{
				base.Set(xml);
				XmlDocUtil xmlDocUtil = new XmlDocUtil(xml);
				var node = xmlDocUtil.GetXMLNode("//preferredFactsOnly");
				if (null != node)
				{
					_preferredFactsOnly = bool.Parse(node.InnerText);
				}
				node = xmlDocUtil.GetXMLNode("//includeIndividualsWithoutErrors");
				if (null != node)
				{
					_includeIndividualsWithoutErrors = bool.Parse(node.InnerText);
				}
				// Each kind already in the dictionary becomes true when its name occurs in the
				// stored text and false otherwise. Kinds not in the current dictionary are never
				// added, and a missing element leaves the dictionary unchanged.
				node = xmlDocUtil.GetXMLNode("//nameErrors");
				if (null != node)
				{
					Dictionary<ImprobableName, bool> nameFlags = new Dictionary<ImprobableName, bool>();
					foreach (ImprobableName name in _errorsToInclude.NameErrors.Keys)
					{
						nameFlags.Add(name, node.InnerText.Contains(name.ToString()));
					}
					_errorsToInclude.NameErrors = nameFlags;
				}
				node = xmlDocUtil.GetXMLNode("//dateErrors");
				if (null != node)
				{
					Dictionary<ImprobableDate, bool> dateFlags = new Dictionary<ImprobableDate, bool>();
					foreach (ImprobableDate dates in _errorsToInclude.DateErrors.Keys)
					{
						dateFlags.Add(dates, node.InnerText.Contains(dates.ToString()));
					}
					_errorsToInclude.DateErrors = dateFlags;
				}
			}
		}

		#endregion

		#region ICloneable Members

		public override object Clone()
		{
			DataErrorsReportOptions newCloneObject = null;
			lock (lockObject)
			{
				newCloneObject = new DataErrorsReportOptions();
				newCloneObject.Set(this);
			}
			return newCloneObject;
		}

		#endregion
	}
}
