using System;
using System.Linq;
using FTM.Data.DB;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.NextDB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Import
{
    /// <summary>
    /// Writes imported records into a tree: facts (plain or preferred), places found by name or
    /// made new, custom fact types and tasks.
    /// </summary>
    public class ImportDbWrapper
    {
        private readonly IFtmDatabaseNext _db;

        public ImportDbWrapper(IFtmDatabaseNext db)
        {
            _db = db;
            UsePlaceAuthorityForMatchingPlace = true;
        }

        public ImportSource ImportSource { get; set; }

        /// <summary>
        /// When false, a place is matched by its exact name only.
        /// </summary>
        public bool UsePlaceAuthorityForMatchingPlace { get; set; }

        public IDbFact CreateFact(IDbPerson person, FactTypeID factType, string text = null, bool preferred = false)
        {
            IDbFact fact = person.CreateFact(0, (int)factType);
            return Fill(fact, text, preferred);
        }

        public IDbFact CreateFact(IDbRelationship relationship, FactTypeID factType, string text = null, bool preferred = false)
        {
            IDbFact fact = relationship.CreateFact(0, (int)factType);
            return Fill(fact, text, preferred);
        }

        public IDbFact CreatePreferredFact(IDbPerson person, FactTypeID factType, string text = null)
        {
            return CreateFact(person, factType, text, true);
        }

        private static IDbFact Fill(IDbFact fact, string text, bool preferred)
        {
            if (text != null)
            {
                fact.Text = text;
            }
            fact.IsPreferred = preferred;
            fact.Save();
            return fact;
        }

        public bool Save(IDbFact fact)
        {
            return fact.Save();
        }

        /// <summary>
        /// Sets the fact's place to the place of that name, made when the tree has none. A temple
        /// name is kept as the fact's text instead of a place.
        /// </summary>
        public IDbPlace CreateOrGetPlace(IDbFact fact, string placeText, IPlaceName placeName = null, bool isTemple = false)
        {
            if (string.IsNullOrWhiteSpace(placeText))
            {
                return null;
            }
            if (isTemple)
            {
                fact.Text = placeText;
                fact.Save();
                return null;
            }

            var name = placeName != null ? new PlaceName(placeName) : new PlaceName(placeText.Trim());
            IDbPlace place = null;
            try
            {
                long id = _db.DbPlaceManager.PlaceProvider.GetIdByPlaceName(name.EncodePlaceName());
                place = _db.DbPlaceManager.Get((int)id);
            }
            catch (ObjectNotFoundException)
            {
            }
            if (place == null)
            {
                place = _db.DbPlaceManager.CreatePlace(name);
                place.Save();
            }
            fact.Place = place;
            fact.Save();
            return place;
        }

        public IDbFactType GetFactType(Func<IDbFactType, bool> match)
        {
            return _db.DbFactTypeManager.GetAll().FirstOrDefault(match);
        }

        public IDbFactType CreateFactType(string tag, string name, bool forPerson, bool forUnion)
        {
            IDbFactType factType = _db.DbFactTypeManager.CreateFactType();
            factType.Tag = tag;
            factType.Name = name;
            factType.ShortName = name;
            factType.FactClass = (int)(FactTypeInfo.HasText | FactTypeInfo.HasDate | FactTypeInfo.HasPlace
                | (forPerson ? FactTypeInfo.Person : FactTypeInfo.None)
                | (forUnion ? FactTypeInfo.Union : FactTypeInfo.None));
            factType.Save();
            return factType;
        }

        public IDbTask CreateTask(IDbPerson person, string text, TaskPriority priority)
        {
            IDbTask task = person.CreateTask();
            task.Text = text;
            task.Priority = (int)priority;
            task.CreateDate = DateTime.Now;
            task.SystemTask = true;
            task.Save();
            return task;
        }

        /// <summary>
        /// Holds no open resources.
        /// </summary>
        public void Cleanup()
        {
        }
    }
}
