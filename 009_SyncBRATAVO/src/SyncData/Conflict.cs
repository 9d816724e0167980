namespace FTM.Sync.Data
{
    /// <summary>
    /// A record changed both in the tree file (Ftm) and online (Amt) since the last sync.
    /// </summary>
    public abstract class Conflict<T>
    {
        protected Conflict(T ftm, T amt)
        {
            Ftm = ftm;
            Amt = amt;
        }

        public T Ftm { get; }

        public T Amt { get; }
    }
}
