namespace Augmentation.Authorities.FeatureAuthority
{
    //Interface to any object that can perform a high value search
    public interface IHighValueLookup
    {
        /// <summary>
        /// Takes the raw text to look up and returns its matching entry.
        /// </summary>
        HighValueData FindHighValueData(string text);
    }
}
