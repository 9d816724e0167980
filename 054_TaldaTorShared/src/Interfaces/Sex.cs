/*
 * A person's sex values, shown through a localized type converter.
 */
using System.ComponentModel;

namespace TaldaTor.Shared.Interfaces
{
    [TypeConverter(typeof(LocalizedSexConverter))]
    public enum Sex 
    { 
        Male, 
        Female, 
        Unknown 
    }
}
