namespace SharedFTMSecure
{
    /// <summary>
    /// Protects and unprotects the program's private strings. The scheme and keys of these
    /// strings are not part of this code, so nothing is protected or decoded here: every call
    /// answers null, which callers treat as "no value stored".
    /// </summary>
    public static class SecureUtils
    {
        public static string PrivatizeSMK(string value, bool useMachineIndependentKey = true, bool onlyUseDes = false)
        {
            return null;
        }

        public static string UnPrivatizeSMK(string value, bool useMachineIndependentKey = true, bool onlyUseDes = false)
        {
            return null;
        }

        public static string UnPrivatizeJALTALOR(string value, bool useMachineIndependentKey = true, bool onlyUseDes = false)
        {
            return null;
        }

        public static string UnPrivatize(string value)
        {
            return null;
        }
    }
}
