using System;
using System.Collections.Generic;

namespace TaldaTor.Shared.Translators
{
    #region IEntityTranslator
    /// <summary>
    /// When the source type is an IEnumerable it is up to the transform to return an appropriate type. 
    /// If it returns an IEnumerable (this can be a list, a matrix, etc.) then no further attempts will be made to translate those items.
    /// </summary>
    public interface IEntityTranslator
    {
        /// <summary>
        /// Answers for a pair of types only; no conversion takes place.
        /// </summary>
        bool CanTranslate(Type targetType, Type sourceType);
        /// <summary>
        /// Generic form of the type-pair check above.
        /// </summary>
        bool CanTranslate<TTarget, TSource>();

        /// <summary>
        /// Returns the translated object.
        /// </summary>
        /// <param name="targetType"></param>
        /// <param name="source"></param>
        object Translate(IEntityTranslatorService service, Type targetType, object source);

        /// <summary>
        /// Returns the translated source.
        /// </summary>
        /// <typeparam name="TTarget"></typeparam>
        /// <param name="source"></param>
        TTarget Translate<TTarget>(IEntityTranslatorService service, object source);
    }
    #endregion

    #region IEntityTranslatorService
    /// <summary>
    /// Service for entity translation. 
    /// </summary>
    public interface IEntityTranslatorService
    {
        /// <summary>
        /// Lets callers check for a conversion before calling Translate.
        /// </summary>
        bool CanTranslate(Type targetType, Type sourceType);
        /// <summary>
        /// Generic form of the service's type-pair check.
        /// </summary>
        bool CanTranslate<TTarget, TSource>();

        /// <summary>
        /// Translates the source object into the neccessary target type.
        /// </summary>
        /// <param name="targetType"></param>
        /// <param name="source"></param>
        object Translate(Type targetType, object source);
        /// <summary>
        /// Translates the source object into the neccessary target type.
        /// </summary>
        /// <typeparam name="TTarget"></typeparam>
        /// <param name="source"></param>
        TTarget Translate<TTarget>(object source);

        /// <summary>
        /// Adds a translator that the service can choose for later Translate calls.
        /// </summary>
        void RegisterEntityTranslator(IEntityTranslator translator);
        /// <summary>
        /// Takes a registered translator out so the service no longer uses it.
        /// </summary>
        void RemoveEntityTranslator(IEntityTranslator translator);
    }
    #endregion
}
