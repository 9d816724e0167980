namespace FTM.UI.PublishModule
{
	/// <summary>
	/// Delegate that defines UpdatePrintDocument event as used by the Preview view
	/// </summary>
	public delegate void UpdatePublishPrintDocumentEventDelegate(ChartPrintDocumentEventArgs args);
}
