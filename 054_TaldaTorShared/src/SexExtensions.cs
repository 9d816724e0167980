using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Определяет статические (используемые в качестве процедур расширения) функции для типа <see cref="Sex"/>.
    /// </summary>
    public static class SexExtensions
    {
        /// <summary>
        /// Возвращает «обратный» пол. Если указан мужской, то возвращает женский и наоборот. Для
        /// неизвестного пола возвращает неизвестный.
        /// </summary>
        /// <param name="sex">Пол.</param>
        /// <returns>Обратный пол.</returns>
        public static Sex Reverse(this Sex sex)
        {
            // Male and Female swap; Unknown and any other value come back unchanged, so reversing
            // twice always returns the original value.
            if (sex == Sex.Male)
                return Sex.Female;
            if (sex == Sex.Female)
                return Sex.Male;
            else
                return sex;
        }
    }
}
