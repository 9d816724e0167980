namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// Layout options of the chart type of the same name (its chart options put them in through
    /// InternalFactory); the chart type's fixed values are pinned by its chart options.
    /// </summary>
    public class HourglassLayoutOptions : BasicLayoutOptions
    {
        public HourglassLayoutOptions()
        {
        }

        public HourglassLayoutOptions(BasicLayoutOptions src)
            : base(src)
        {
        }

        public override object Clone()
        {
            object clone = null;
            lock (lockObj)
            {
                clone = new HourglassLayoutOptions(this);
            }
            return clone;
        }
    }
}
