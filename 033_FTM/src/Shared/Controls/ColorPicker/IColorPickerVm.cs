/*
 * A color picker's model exposes its brushes as a sequence and by index.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace FTM.Shared.Controls.ColorPicker
{
    public interface IColorPickerVm : IEnumerable<Brush>
    {
        Brush this[int index] { get; set; }
    }
}
