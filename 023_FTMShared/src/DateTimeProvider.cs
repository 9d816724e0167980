using System;

namespace FTM.Shared
{
	public class DateTimeProvider: IDateTimeProvider
	{
        private static DateTimeProvider _instance;
        
        static DateTimeProvider()
        {
            // Created once in the static constructor, so Instance is never null.
            _instance = new DateTimeProvider();    
        }
        
        // Make the constructor private to prevent direct instantiation.
        private DateTimeProvider()
        {
        }
        
        // Static property to provide access to the singleton instance.
        public static DateTimeProvider Instance
        {
            get 
            {
                return _instance; 
            }
        }
        
        // Optional date and time that overrides the actual current UTC date and time
        private DateTime? _customDateTime = null;

        /// <summary>
        /// The override is held on the shared instance. It therefore affects every caller of
        /// Instance until ResetCustomCurrentDateTime is called.
        /// </summary>
        public void SetCustomCurrentDateTime(DateTime dateTime)
        {
            _customDateTime = dateTime;
        }
        
        public void ResetCustomCurrentDateTime()
        {
            _customDateTime = null;
        }

        public DateTime CurrentUTC
        {
            get
            {
                // The custom value is returned exactly as set, with no conversion of its Kind to
                // UTC.
                if (_customDateTime == null)
                {
                    // return the actual Utc date
                    return DateTime.UtcNow;
                }
                else{
                    // return the custom date
                    return _customDateTime.GetValueOrDefault();
                }
            }
        }
        
    }
}
