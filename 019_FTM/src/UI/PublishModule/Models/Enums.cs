/*
 * Combinable publish message flags, with RELOAD_ALL_DATA set apart at 0x8000, and an internal list
 * of fact attribute combinations.
 */
using System;

namespace FTM.UI.PublishModule.Models
{
    
    [Flags]
    public enum PublishMessageFlags
    {
        NONE = 0x00,
        GENERATE_TITLE = 0x01,
        REGENERATE_CHART = 0x02,
        RELOAD_CHART_DATA = 0x04,
        RELOAD_ALL_DATA = 0x8000
    };


    internal enum FactAttributeType
    {
        Date, DatePlace, DatePlaceDescription, DateDescription, Place, PlaceDescription, Description
    }

}
