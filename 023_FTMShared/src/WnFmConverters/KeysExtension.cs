/*
 * Formats a WinForms key combination as text such as "CTRL+SHIFT+5". Modifiers are written in a
 * fixed order, CTRL, SHIFT, ALT, each followed by "+". They are then cleared from the value, D0 to
 * D9 become bare digits, and every other key is written by its enum name, so Control plus A gives
 * "CTRL+A".
 */
using System.Windows.Forms;

namespace FTM.Shared.WnFmConverters
{
    public static class KeysExtension
    {
        public static string ConvertKeysToString(this Keys keys)
        {
            string retVal = string.Empty;

            if (keys.HasFlag(Keys.Control))
            {
                retVal += "CTRL+";
            }

            if (keys.HasFlag(Keys.Shift))
            {
                retVal += "SHIFT+";
            }

            if (keys.HasFlag(Keys.Alt))
            {
                retVal += "ALT+";
            }

            // Clears the three modifier bits so only the key code remains; Keys.Control alone
            // leaves Keys.None and yields "CTRL+None".
            Keys key = keys & ~Keys.Alt & ~Keys.Shift & ~Keys.Control;

            switch (key)
            {
                case Keys.D0:
                    retVal += "0"; break;
                case Keys.D1:
                    retVal += "1"; break;
                case Keys.D2:
                    retVal += "2"; break;
                case Keys.D3:
                    retVal += "3"; break;
                case Keys.D4:
                    retVal += "4"; break;
                case Keys.D5:
                    retVal += "5"; break;
                case Keys.D6:
                    retVal += "6"; break;
                case Keys.D7:
                    retVal += "7"; break;
                case Keys.D8:
                    retVal += "8"; break;
                case Keys.D9:
                    retVal += "9"; break;
                default:
                    retVal += $"{key.ToString()}";
                    break;
            }
            return retVal;
        }
    }
}
