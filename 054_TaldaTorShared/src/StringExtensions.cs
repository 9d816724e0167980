using System;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Определяет методы расширения для типа <see cref="String"/>.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Приводит строку в правильный регистр.
        /// </summary>
        /// <param name="s">Строка, которую необходимо привести в правильный регистр.</param>
        /// <returns>Строка в правильном регистре.</returns>
        public static string ToProper(this string s)
        {
            // A null string throws. Only the first character is upper-cased and the rest is kept
            // as is, so "iVAN" becomes "IVAN". An empty string stays empty.
            if (s.Length > 1)
                return s[0].ToString().ToUpper() + s.Substring(1);
            else
                return s.ToUpper();
        }

        /// <summary>
        /// Переводит указанный текст вида "SON$" в именительный падеж. Знак "$" должен стоять на месте усекаемых букв.
        /// </summary>
        /// <param name="s">Текст в родительном падеже усекаемый с конца (например, "GRANDFATHE$7")</param>
        /// <returns>Именительный падеж</returns>
        public static string ToKinship(this string s)
        {
            // The text is passed as the object to format, with no format and no provider.
            return KinshipFormatInfo.Default.Format(null, s, null);
        }
    }
}
