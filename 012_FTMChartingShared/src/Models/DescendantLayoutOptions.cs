namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// Layout options of the chart type of the same name (its chart options put them in through
    /// InternalFactory); the chart type's fixed values are pinned by its chart options.
    /// </summary>
    public class DescendantLayoutOptions : BasicLayoutOptions
    {
        public DescendantLayoutOptions()
        {
        }

        public DescendantLayoutOptions(BasicLayoutOptions src)
            : base(src)
        {
        }

        public override object Clone()
        {
            object clone = null;
            lock (lockObj)
            {
                clone = new DescendantLayoutOptions(this);
            }
            return clone;
        }
    }
}
