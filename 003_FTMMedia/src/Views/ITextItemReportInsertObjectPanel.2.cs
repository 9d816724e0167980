/*
 * Contract for a panel that is updated from a person, raises ItemSelected and exposes the object
 * to insert.
 */
using System;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views
{
    public interface ITextItemReportInsertObjectPanel
    {
        void Update(IPerson person);

        event EventHandler ItemSelected;

        object ItemToInsert { get; }
    }
}
