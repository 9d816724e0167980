/*
 * Translates in both directions between a business type and another type; subclasses write the two
 * conversions, and this class chooses one based on the requested target type.
 */
#region Using Directives

using System;
using System.Reflection;

#endregion

namespace TaldaTor.Shared.Translators
{
    public abstract class EntityMapperTranslator<TBusiness, TOther> : BaseTranslator
    {
        #region BaseTranslator Members

        public override bool CanTranslate(Type targetType, Type sourceType)
        {
            // True when the target is the business type or derives from it and the source fits the
            // other type, or the other way round.
            return (
                    (typeof(TBusiness).IsAssignableFrom(targetType) && typeof(TOther).IsAssignableFrom(sourceType)) ||
                    (typeof(TOther).IsAssignableFrom(targetType) && typeof(TBusiness).IsAssignableFrom(sourceType))
            );
        }

        public override object Translate(IEntityTranslatorService service, Type targetType, object source)
        {
            // Only the target type chooses the direction, and the business side is checked first,
            // so a target that fits both sides goes to OtherToBusiness. A source of the wrong type
            // makes the cast throw InvalidCastException.
            if (typeof(TBusiness).IsAssignableFrom(targetType))
            {
                return this.OtherToBusiness(service, (TOther)source);
            }
            else if(typeof(TOther).IsAssignableFrom(targetType))
            {
                return this.BusinessToOther(service, (TBusiness)source);
            }
            else
            {
                throw new EntityTranslatorException();
            }
        }

        #endregion

        protected abstract TOther BusinessToOther(IEntityTranslatorService service, TBusiness value);
        protected abstract TBusiness OtherToBusiness(IEntityTranslatorService service, TOther value);
    }
}
