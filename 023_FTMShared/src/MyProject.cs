/*
 * Holds the current FTMProject in a static property that any code can replace.
 */
using FTM.Services;

namespace FTM.Shared
{
    public static class MyProject
    {
        public static FTMProject Current { get; set; }
    }
}
