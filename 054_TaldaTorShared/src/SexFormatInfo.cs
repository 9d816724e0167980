using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Properties;
using System;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Определяет форматировщик пола.
    /// </summary>
    public class SexFormatInfo : FormatInfo
    {
        public static readonly SexFormatInfo Default = FormatInfo.GetDefault<Sex, SexFormatInfo>();

        public const string Abbreviated = "A";

        /// <summary>
        /// Возвращает ключ кэша для объекта <paramref name="obj"/>.
        /// </summary>
        /// <param name="obj">Объект.</param>
        protected override string GetCacheKey(object obj)
        {
            // The key is the numeric value ("D"), so a Sex gets the same cache key whatever its
            // member name or the culture.
            if (obj is Sex)
                return ((Sex)obj).ToString("D");

            return base.GetCacheKey(obj);
        }

        /// <summary>
        /// Форматирует значение объекта <paramref name="obj"/> в соответствии со строкой формата 
        /// <paramref name="format"/> и учетом региональных установок
        /// <paramref name="formatProvider"/>. При неудачной попытке <see cref="InnerFormat"/> 
        /// обращается к <see cref="FormatInfo.InnerFormat"/> базового класса.
        /// </summary>
        /// <param name="format">Формат.</param>
        /// <param name="obj">Объект, который необходимо форматировать.</param>
        protected override string InnerFormat(string format, object obj, IFormatProvider formatProvider)
        {
            // Sex is tested before IText. An IText is first turned into a Sex, so both paths end
            // in FormatSex.
            if (obj is Sex)                
                return FormatSex(format, (Sex)obj, formatProvider);
            else
            if (obj is IText)
                return FormatText(format, (IText)obj, formatProvider);
            
            return base.InnerFormat(format, obj, formatProvider);
        }

        /// <summary>
        /// Форматирует текст.
        /// </summary>
        string FormatText(string format, IText arg, IFormatProvider formatProvider)
        {
            Sex sex = Sex.Unknown;
            try
            {
                // Null or empty text parses as "2". Otherwise Enum.Parse accepts a member name or
                // a number, case-sensitively. A number that is not a defined member parses without
                // error.
                sex = (Sex)Enum.Parse(typeof(Sex), String.IsNullOrEmpty(arg.Text) ? "2" : arg.Text);
            }
            catch (Exception)
            {
                // When parsing fails, only the single letters m/M and f/F are recognised; anything
                // else becomes Unknown.
                switch (arg.Text)
                {
                    case "m":
                    case "M":
                        sex = Sex.Male;
                        break;
                    case "f":
                    case "F":
                        sex = Sex.Female;
                        break;
                    default:
                        sex = Sex.Unknown;
                        break;
                }
            }

            return FormatSex(format, sex, formatProvider);
        }

        /// <summary>
        /// Форматирует пол.
        /// </summary>
        private string FormatSex(string format, Sex arg, IFormatProvider formatProvider)
        {
            string result = string.Empty;
            // Only "G" and Abbreviated have resource texts. Any other format, including null, is
            // sent to the base with the Sex value.
            switch (format)
            {
                case "G":
                    switch (arg)
                    {
                        case Sex.Female:
                            result = Resources.SexFemale;
                            break;
                        case Sex.Male:
                            result = Resources.SexMale;
                            break;
                        case Sex.Unknown:
                            result = Resources.SexUnknown;
                            break;
                    }
                    break;
                case Abbreviated:
                    switch (arg)
                    {
                        case Sex.Female:
                            result = Resources.SexFemaleAbbreviated;
                            break;
                        case Sex.Male:
                            result = Resources.SexMaleAbbreviated;
                            break;
                        case Sex.Unknown:
                            result = Resources.SexUnknownAbbreviated;
                            break;
                    }
                    break;
                default:
                    return base.InnerFormat(format, arg, formatProvider);
            }

            // An undefined Sex value under "G" or "A" matches no case, so an empty string is
            // returned.
            return result;
        }

        /// <summary>
        /// Форматирует значение объекта <paramref name="arg"/> в соответствии со строкой формата 
        /// <paramref name="format"/>.
        /// </summary>
        /// <param name="format">Формат.</param>
        /// <param name="arg">Объект. Например, может быть экземпляром <see cref="DateTime"/> или
        /// <see cref="Decimal"/>.</param>
        /// <returns>Строковое представление объекта <paramref name="arg"/>.</returns>
        public static string Format(string format, object arg)
        {
            return Default.Format(format, arg, null);
        }

        /// <summary>
        /// Форматирует значение объекта <paramref name="arg"/> в соответствии со строкой формата 
        /// «G».
        /// </summary>
        /// <param name="arg">Объект. Например, может быть экземпляром <see cref="DateTime"/> или
        /// <see cref="Decimal"/>.</param>
        /// <returns>Строковое представление объекта <paramref name="arg"/>.</returns>
        public static string Format(object arg)
        {
            return Default.Format("G", arg, null);
        }
    }
}
