using TaldaTor.Shared.Interfaces;
using System;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Определяет форматировщик событий о поле.
    /// </summary>
    public class SexFactFormatInfo : FactFormatInfo
    {
        public static readonly FactFormatInfo Default = new SexFactFormatInfo();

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
            // Only "G" and "A" go to the sex formatter; any other format, including null, is
            // handled by the fact formatter base.
            if (format == "G" || format == "A")
                return SexFormatInfo.Default.Format(format, obj, formatProvider);

            return base.InnerFormat(format, obj, formatProvider);
        }

        /// <summary>
        /// Возвращает специализированный форматтер.
        /// </summary>
        /// <param name="arg">Объект, который необходимо форматировать.</param>
        /// <returns>Специализированный форматтер.</returns>
        protected override CustomFormatter GetCustomFormatter(object arg)
        {
            // A non-null arg that is not an IFact makes this cast throw, so this formatter suits
            // fact objects only.
            return new MyCustomFormatter((IFact)arg, this);
        }

        /// <summary>
        /// Определяет форматтер для события о поле.
        /// </summary>
        protected class MyCustomFormatter : FactFormatInfo.MyCustomFormatter
        {
            /// <summary>
            /// Инициализирует новый экземпляр форматтера.
            /// </summary>
            public MyCustomFormatter(IFact fact, FactFormatInfo outer) : base(fact, outer)
            {
            }

            /// <summary>
            /// Заменяет термины в строке формата.
            /// </summary>
            /// <param name="term">Термин.</param>
            public override string ReplaceTerm(string term)
            {
                // The term "t" renders the fact itself through the shared sex formatter, with no
                // format string and no provider; every other term falls back to the base.
                if (term == "t")
                    return SexFormatInfo.Default.Format(null, _fact, null);

                return base.ReplaceTerm(term);
            }
        }
    }


}
