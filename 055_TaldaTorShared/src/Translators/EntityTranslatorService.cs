using System;
using System.Collections.Generic;

namespace TaldaTor.Shared.Translators
{
    /// <summary>
    /// Translates with the first registered translator that handles the pair of types (target and
    /// the source's own type).
    /// </summary>
    public class EntityTranslatorService : IEntityTranslatorService
    {
        private readonly List<IEntityTranslator> _translators = new List<IEntityTranslator>();

        public bool CanTranslate(Type targetType, Type sourceType)
        {
            return Find(targetType, sourceType) != null;
        }

        public bool CanTranslate<TTarget, TSource>()
        {
            return CanTranslate(typeof(TTarget), typeof(TSource));
        }

        public object Translate(Type targetType, object source)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            IEntityTranslator translator = Find(targetType, source.GetType());
            if (translator == null)
                throw new EntityTranslatorException("No translator from " + source.GetType().FullName + " to " + targetType.FullName + ".");
            return translator.Translate(this, targetType, source);
        }

        public TTarget Translate<TTarget>(object source)
        {
            return (TTarget)Translate(typeof(TTarget), source);
        }

        public void RegisterEntityTranslator(IEntityTranslator translator)
        {
            lock (_translators)
                _translators.Add(translator);
        }

        public void RemoveEntityTranslator(IEntityTranslator translator)
        {
            lock (_translators)
                _translators.Remove(translator);
        }

        private IEntityTranslator Find(Type targetType, Type sourceType)
        {
            lock (_translators)
                return _translators.Find(t => t.CanTranslate(targetType, sourceType));
        }
    }
}
