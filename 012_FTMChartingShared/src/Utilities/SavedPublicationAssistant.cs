using System;
using System.Collections.Generic;
using System.Xml;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Utilities
{
    /// <summary>
    /// The saved publications (charts, reports, books) of the tree, through its publication manager,
    /// with the name rules the save dialogs share.
    /// </summary>
    public class SavedPublicationAssistant
    {
        protected readonly PublicationManager pubManager;

        public SavedPublicationAssistant(PublicationManager pubManager)
        {
            this.pubManager = pubManager;
        }

        public bool IsReadOnly
        {
            get { return this.pubManager.IsReadOnly; }
        }

        public virtual IPublication Create(PublicationData pubData)
        {
            return this.pubManager.Create(pubData);
        }

        public virtual void Delete(IPublication publication)
        {
            this.pubManager.Delete(publication);
        }

        /// <summary>
        /// With mustBeUnique, a name another publication already has gets a number added.
        /// </summary>
        public virtual void Rename(IPublication publication, string newName, bool mustBeUnique)
        {
            if (mustBeUnique)
            {
                List<IPublication> others = new List<IPublication>(this.pubManager.GetAll());
                others.Remove(publication);
                newName = SuggestedPublicationName(newName, others);
            }

            publication.Name = newName;
        }

        public virtual void Rename(IPublication publication, string newName)
        {
            Rename(publication, newName, false);
        }

        public IPublication Get(PublicationID id)
        {
            return this.pubManager.Get(id);
        }

        public IList<IPublication> GetAll()
        {
            return this.pubManager.GetAll();
        }

        /// <summary>
        /// The first publication of the list that is no book item and has this name, or null.
        /// </summary>
        public static IPublication FindNonBookItemWithSameName(IList<IPublication> publications, string name, bool ignoreCase)
        {
            StringComparison comparison = ignoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture;
            foreach (IPublication publication in publications)
            {
                if ((publication.Attributes & PublicationAttributes.BookItem) == 0
                    && string.Equals(publication.Name, name, comparison))
                {
                    return publication;
                }
            }

            return null;
        }

        /// <summary>
        /// The publications of the given categories that carry every attribute of mustHave and,
        /// when anyOf is not None, at least one attribute of anyOf.
        /// </summary>
        public static IList<IPublication> FilterTheseItems(IList<IPublication> items, IList<PublicationCategory> categories, PublicationAttributes mustHave, PublicationAttributes anyOf)
        {
            var result = new List<IPublication>();
            foreach (IPublication item in items)
            {
                if (categories.Contains(item.Category) && (item.Attributes & mustHave) == mustHave
                    && (anyOf == PublicationAttributes.None || (item.Attributes & anyOf) != PublicationAttributes.None))
                {
                    result.Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// The suggested name when no publication of the list (book items aside) has it, else the
        /// name with the first free number: "Name (2)", "Name (3)"...
        /// </summary>
        public static string SuggestedPublicationName(string suggestedName, IList<IPublication> publications)
        {
            string name = suggestedName;
            for (int i = 2; FindNonBookItemWithSameName(publications, name, true) != null; i++)
            {
                name = string.Format("{0} ({1})", suggestedName, i);
            }

            return name;
        }

        /// <summary>
        /// A new chart of the type for the person, saved as a book's chart (a book item, its
        /// options the type's and its title the person's); without a name it is named as its
        /// options suggest.
        /// </summary>
        public static IPublication CreateChartForBook(ChartReportType type, IPerson rootPerson, string name, SavedPublicationAssistant assistant)
        {
            using (BaseChartOptions options = new BaseChartOptions())
            {
                options.ChartReportType = type;
                options.RootPerson = rootPerson;
                options.ChartTitle = options.GenerateChartTitle(rootPerson);

                PublicationData pubData = new PublicationData();
                pubData.Name = name ?? options.SuggestedChartSaveName();
                pubData.Category = PublicationCategory.Chart;
                pubData.Attributes = PublicationAttributes.BookItem;
                pubData.Type = BasePublicationType.TypeString(type);
                // Only the type, the title and whose chart it is are saved: the generic options'
                // other values would stand over the type's own settings when the book reads it back.
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(options.GetXML(ChartStateLevel.FULL_CHART));
                XmlNodeList generic = doc.SelectNodes("/ChartOptions/*[not(self::ChartReportType or self::ChartTitle or self::ChartState)]");
                for (int i = generic.Count - 1; i >= 0; i--)
                {
                    doc.DocumentElement.RemoveChild(generic[i]);
                }
                pubData.Xml = new PersistableChart(type, doc.OuterXml).GetPersistablePayload();
                return assistant.Create(pubData);
            }
        }

        /// <summary>
        /// A copy of a saved chart for a book: the name, type and XML unchanged, filed as a book item.
        /// </summary>
        public static IPublication CopyChartForBook(BaseChartReportTypeInfo source, SavedPublicationAssistant assistant)
        {
            return CopyForBook(source, PublicationCategory.Chart, assistant);
        }

        /// <summary>
        /// A copy of the saved publication for a book, filed as a book item of the category; its
        /// name is not made unique here.
        /// </summary>
        public static IPublication CopyForBook(BaseChartReportTypeInfo source, PublicationCategory category, SavedPublicationAssistant assistant)
        {
            PublicationData pubData = new PublicationData();
            pubData.Name = source.Publication.Name;
            pubData.Category = category;
            pubData.Attributes = PublicationAttributes.BookItem;
            pubData.Type = source.Publication.Type;
            pubData.Xml = source.Publication.Xml;
            return assistant.Create(pubData);
        }

        /// <summary>
        /// A publication name must hold more than blanks.
        /// </summary>
        public static bool IsValidPublicationName(string name)
        {
            return !string.IsNullOrWhiteSpace(name);
        }
    }
}
