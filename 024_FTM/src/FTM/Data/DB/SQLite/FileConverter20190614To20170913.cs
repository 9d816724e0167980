/*
 * Converts a SQLite file from version 20190614 down to 20170913. It runs a fixed chain of step
 * converters, in list order, on the same connection and transaction, and then runs the base
 * conversion. Each step is given this converter's SourceFilename before it runs.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using FTM.Data.DF.Utils;

namespace FTM.Data.DB.SQLite
{
    /// <summary>
    /// Конвертер базы данных с версии 20190614 на 20170913
    /// </summary>
    public class FileConverter20190614To20170913 : SqLiteSourceFileConverterBase
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public FileConverter20190614To20170913()
        {
            OldVersion = 20190614;
            NewVersion = 20170913;
        }

        /// <summary>
        /// Built once per instance; only the second step is flagged IsPartOfCompound, and the
        /// others keep their default.
        /// </summary>
        private readonly IEnumerable<SqLiteSourceFileConverterBase> _converters = new List<SqLiteSourceFileConverterBase>
            {
                new FileConverter20190614To20190522(),
                new FileConverter20190522To20180213
                    {
                        IsPartOfCompound = true
                    },
                new FileConverter20180213To20180117(),
                new FileConverter20180117To20170913()
            };

        /// <summary>
        /// Количество таблиц
        /// </summary>
        protected override int CountOfSyncTables => 15;

        /// <summary>
        /// Конвертирование
        /// </summary>
        /// <param name="transaction">транзакция</param>
        /// <param name="connection">соединение</param>
        public override void ConvertInternal(SQLiteTransaction transaction, SQLiteConnection connection)
        {
            foreach (var converter in _converters)
            {
                // Copied on every pass, so each step sees whatever file name is set on this
                // converter at call time.
                converter.SourceFilename = SourceFilename;
                // The steps share the caller's transaction, so whatever the caller commits or
                // rolls back covers all of them; an exception from one step stops the loop.
                converter.ConvertInternal(transaction, connection);
            }

            base.ConvertInternal(transaction, connection);
        }
    }
}
