using System;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// The online tree to download has no people.
    /// </summary>
    public class EmptyTreeException : Exception
    {
        public EmptyTreeException()
            : base("The online tree has no people.")
        {
        }
    }
}
