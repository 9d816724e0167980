using TaldaTor.Shared.Interfaces;
using System;

namespace TaldaTor.Shared
{
	/// <summary>
	/// Определяет класс для текста.
	/// </summary>
	public class Text : IText, IFormattableEx
	{
		string _text;
		/// <summary>
		/// Each Text has its own formatter, which can be replaced through Formatter. The static
		/// Default instance is not used here.
		/// </summary>
		FormatInfo _formatter = new TextFormatInfo();

		/// <summary>
		/// Инициализирует новый экземпляр с указанным текстом.
		/// </summary>
		/// <param name="text">Текст.</param>
		public Text(string text)
		{
			_text = text;
		}

		#region Члены IText
		/// <summary>
		/// This is an explicit implementation, so the text is reached only through an IText
		/// reference. The setter allows the text to change after construction.
		/// </summary>
		string IText.Text
		{
			get { return _text; }
            set { _text = value; }
		}
		#endregion

		#region Члены IFormattable
		/// <summary>
		/// Возвращает строковое представление текущего объекта, используя заданный формат.
		/// </summary>
		/// <param name="format">Строка формата, которая определяет формат возвращаемой строки. Это может быть, например,
		/// «G» или «A».</param>
		/// <returns>Строковое представление текущего объекта в указанном формате.</returns>
		public string ToString(string format)
		{
			return _formatter.Format(format, this, null);
		}

		/// <summary>
		/// Возвращает строковое представление текущего объекта с применением указанного поставщика формата.
		/// </summary>
		/// <param name="formatProvider">Объект типа <see cref="IFormatProvider"/>. </param>
		/// <returns>Строковое представление текущего объекта, представленное с помощью указанного поставщика <paramref name="formatProvider"/>.</returns>
		public string ToString(IFormatProvider formatProvider)
		{
			// With the default TextFormatInfo, a null format is treated as "G" and the raw text is
			// returned.
			return _formatter.Format(null, this, formatProvider);
		}

        /// <summary>
        /// Возвращает/задает форматтер.
        /// </summary>
        public FormatInfo Formatter
        {
            get { return _formatter; }
            // Setting null makes every ToString overload throw.
            set { _formatter = value; }
        }
		#endregion

		#region Члены IFormattableEx
		/// <summary>
		/// Возвращает строковое представление текущего объекта, используя указанный формат и сведения о форматировании,
		/// зависящие от языка.
		/// </summary>
		/// <param name="format">Строка формата, которая определяет формат возвращаемого значения. Это может быть, например,
		/// «G» или «A».</param>
		/// <param name="formatProvider">Объект, предоставляющий информацию о формате для текущего объекта. Если указано null,
		/// информация берется из свойства <see cref="FormatInfo.CurrentInfo"/>.</param>
		/// <returns>Представление текущего объекта в формате, заданном параметром <paramref name="format"/> и сведениями о форматировании <paramref name="formatProvider"/>.</returns>
		public string ToString(string format, IFormatProvider formatProvider)
		{
			return _formatter.Format(format, this, formatProvider);
		}
		#endregion
	}

	/// <summary>
	/// Определяет дату события, определенную текстом.
	/// </summary>
	public class TextDate : Date
	{
		string _text;

		/// <summary>
		/// No date parts are given to the base; the whole date is held in the text.
		/// </summary>
		internal TextDate(string text) : base(null)
		{
			_text = text;
		}

		/// <summary>
		/// Возвращает детали даты, используемые для сортировки.
		/// </summary>
		public override uint SortDate
		{
			// MaxValue sorts text dates at or after every other date.
			get { return UInt32.MaxValue; }
		}

		/// <summary>
		/// Возвращает текст даты.
		/// </summary>
		public string Text
		{
			get { return _text; }
		}

		/// <summary>
		/// Определяет, равен ли текущий объект <see cref="TextDate"/> заданному объекту.
		/// </summary>
		/// <param name="date">Дата, с которой сравнивается текущий объект.</param>
		/// <returns>Значение true, если текущий объект равен другому объекту; в противном случае — значение false.</returns>
		public override bool Equals(Date date)
		{
			// Only another TextDate with the same text is equal, compared ordinally and
			// case-sensitively. A null date returns false.
			if (!(date is TextDate))
				return false;

			TextDate td = (TextDate)date;
			return this._text == td._text;
		}
	}

    /// <summary>
    /// Определяет форматировщик текста.
    /// </summary>
    public class TextFormatInfo : FormatInfo
    {
        /// <summary>
        /// Экземпляр класса <see cref="TextFormatInfo"/> с настройками по умолчанию.
        /// </summary>
        public static readonly TextFormatInfo Default = new TextFormatInfo();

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
            if (obj is IText)
                return FormatText(format, (IText)obj, formatProvider);

            return base.InnerFormat(format, obj, formatProvider);
        }

        /// <summary>
        /// Форматирует текст.
        /// </summary>
        string FormatText(string format, IText arg, IFormatProvider formatProvider)
        {
            // A null format defaults to "G", which returns the text unchanged, possibly null.
            if (format == null)
                format = "G";

            string result = string.Empty;
            if (format == "G")
                result = arg.Text;
            else
                result = base.InnerFormat(format, arg, formatProvider);

            return result;
        }

        /// <summary>
        /// Возвращает форматтер для объекта <paramref name="arg"/>.
        /// </summary>
        /// <param name="arg">Объект, который необходимо форматировать.</param>
        /// <returns>Форматтер.</returns>
        protected override CustomFormatter GetCustomFormatter(object arg)
        {
            // A plain CustomFormatter is returned whatever arg is, with no type-specific
            // formatter.
            return new CustomFormatter();
        }
    }
}
