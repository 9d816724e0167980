namespace Sync.BRATAVO
{
    using System;
    using System.Text;

    /// <summary>
    /// REST service data object
    /// </summary>
    public class BaseRestData : IRestData
    {
        protected string _content;
        private readonly Encoding _encoding;

        /// <summary>
        /// К-тор
        /// </summary>
        /// <param name="value">Данные в виде строки</param>
        /// <summary>
        /// No body: HasValue is false and nothing is sent.
        /// </summary>
        public BaseRestData() : this(null)
        {
        }

        public BaseRestData(string value)
        {
            _encoding = Encoding.UTF8;
            _content = value;
        }

        /// <summary>
        /// Возвращает данные в виде массива байтов
        /// </summary>
        public byte[] GetBytes()
        {
            if (HasValue)
            {
                return this._encoding.GetBytes(_content);
            }

            return null;
        }

        /// <summary>
        /// Проверяет - содержат ли данные информацию
        /// </summary>
        public bool HasValue
        {
            get { return !String.IsNullOrEmpty(_content); }
        }

        /// <summary>
        /// Возвращает данные в виде строки
        /// </summary>
        public string Content
        {
            get { return _content;}
        }
    }
}
