/*
 * Holds the LDS ordinance report settings. Each setter ignores an unchanged value and otherwise
 * asks the base context to refresh: the two formats and the thumbnail switch only invalidate
 * layout, while IncludeMissingOnly invalidates the items themselves.
 */
using TaldaTor.Shared.Interfaces;
using System;

namespace FTM.Workspace.Publish.Reports.LDSO
{
public class LDSOrdinancesContext : BasePersonsReportContext
{
	private string _formatBMD;
	public string FactFormatBMD
	{
		get { return _formatBMD; }
		set 
		{
			// While the stored format is still null, assigning null again is not treated as
			// unchanged and still triggers InvalidateLayout.
			if (_formatBMD != null && _formatBMD.Equals(value))
				return;
			_formatBMD = value;
			InvalidateLayout();

		}
	}
	private string _formatLDS;
	public string FactFormatLDS
	{
		get { return _formatLDS; }
		set
		{
			if (_formatLDS != null && _formatLDS.Equals(value))
				return;
			_formatLDS = value;
			InvalidateLayout();
		}
	}

	private bool _includeMissingOnly;
	public bool IncludeMissingOnly
	{
		get { return _includeMissingOnly; }
		set
		{
			if (this._includeMissingOnly == value)
				return;
			this._includeMissingOnly = value;
			InvalidateItems();
}
	}

	private bool _showThumbnails;
	public bool ShowThumbnails
	{
		get { return _showThumbnails; }
		set
		{
			if (this._showThumbnails == value)
				return;
			this._showThumbnails = value;
			InvalidateLayout();
		}
	}


	public LDSOrdinancesContext(IDataService ds) : base(ds)
	{
	}
}
}
