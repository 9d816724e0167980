/*
 * Pairs a zoom factor with its display text; ToString returns that text so list controls show it
 * while callers read ZoomFactor.
 */
namespace FTM.UI.Common
{
    internal class ZoomItem
    {
        private float _factor;
        private string _display;

        public float ZoomFactor { get { return _factor; } }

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
