/*
 * Base for entity translators that adds generic shortcuts over the two Type-based abstract
 * members, which derived classes supply.
 */
#region Using Directives

using System;

#endregion

namespace TaldaTor.Shared.Translators
{
    public abstract class BaseTranslator : IEntityTranslator
    {
        #region IEntityTranslator Members

        public abstract bool CanTranslate(Type targetType, Type sourceType);

        public abstract object Translate(IEntityTranslatorService service, Type targetType, object source);

        #endregion

        public bool CanTranslate<TTarget, TSource>()
        {
            return this.CanTranslate(typeof(TTarget), typeof(TSource));
        }

        public TTarget Translate<TTarget>(IEntityTranslatorService service, object source)
        {
            // The result is cast to TTarget, so a result of another type throws
            // InvalidCastException.
            return (TTarget)this.Translate(service, typeof(TTarget), source);
        }
    }
}
