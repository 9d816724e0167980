using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Sources.Views.Templates;

namespace FTM.Sources.Models.Templates
{
    /// <summary>
    /// Finds the view of a source template: each template view is named after its SourceType
    /// member with "View" added (G1_24_FirsthandKnowledgeSource shows in
    /// G1_24_FirsthandKnowledgeSourceView).
    /// </summary>
    public static class SourceTemplate
    {
        public static Type GetViewType(SourceType template)
        {
            return typeof(SourceView).Assembly.GetType(typeof(SourceView).Namespace + "." + template + "View");
        }

        /// <summary>
        /// The templates that have a view, in the SourceType order.
        /// </summary>
        public static IList<SourceType> Templates
        {
            get { return Enum.GetValues(typeof(SourceType)).Cast<SourceType>().Where(t => GetViewType(t) != null).ToList(); }
        }

        public static SourceView CreateView(SourceType template)
        {
            Type viewType = GetViewType(template);
            return viewType == null ? null : (SourceView)Activator.CreateInstance(viewType, true);
        }
    }
}
