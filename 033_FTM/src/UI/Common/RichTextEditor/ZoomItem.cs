/*
 * Pairs a zoom factor with its label. ToString returns the label, so list controls that display
 * items by ToString show that label.
 */
namespace FTM.UI.Common.RichTextEditor
{
    internal class ZoomItem
    {
        private float _factor;
        private string _display;

        public float ZoomFactor
        {
            get { return _factor; }
        }

        public ZoomItem(float factor, string display)
        {
            _factor = factor;
            _display = display;
        }

        public override string ToString()
        {
            return _display;
        }
    }
}
