/*
 * Holds the current FTMContext in a static property that any code can replace.
 */
using FTM.Services;

namespace FTM.Shared
{
    public static class MyContext
    {
        public static FTMContext Current { get; set; }
    }
}
