/*
 * Panel that picks an object to insert for a person and raises ItemSelected.
 */
using System;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views
{
	public interface ITextItemReportInsertObjectPanel
	{
		object ItemToInsert { get; }
		void Update(IPerson person);
		event EventHandler ItemSelected;
	}
}
