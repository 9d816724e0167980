using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using FTM.Data.DB;
using FTM.Import.Constants;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using ImExGED;

namespace FTM.Import
{
    /// <summary>
    /// Replays the records ImportHelper.exe wrote into the tree. A persona's assertion XML (and a
    /// later data record for it) holds one element per fact, named by its GEDCOM tag (NAME, SEX,
    /// BIRT...), its value as text and its date and place as DATE/PLAC attributes or child
    /// elements. A relationship record ties two personas: "spouse" makes (or finds) their union,
    /// its XML holding the union's facts; "parent", "father" and "mother" make the second the
    /// parent of the first, "child" the reverse. Children join their parents' union at completion.
    /// </summary>
    internal class XMLWrapper : IImportGedCom
    {
        private XMLImportProvider _provider;
        private readonly List<Tuple<int, int>> _childParents = new List<Tuple<int, int>>();

        public void Initialize(XMLImportProvider provider)
        {
            _provider = provider;
            provider._indXRefs = new Dictionary<int, IndID>();
            provider._mrgXRefs = new Dictionary<string, RelationshipID>();
        }

        public void Cleanup()
        {
            _childParents.Clear();
        }

        /// <summary>
        /// The counts the helper's header reports: people, families, sources and media.
        /// </summary>
        public void UpdateCounts(int persons, int families, int sources, int media)
        {
            _provider.NotifyRecordsToProcessUpdated(persons + families + sources + media);
        }

        int IImportGedCom.GenerateIDs(string sType, int nCount)
        {
            return 1;
        }

        bool IImportGedCom.OnPersona(int nPID, int fAttributes, string sAssertionXML, string sPIDCookie)
        {
            IDbPerson person = GetOrCreatePerson(nPID);
            AddFacts(person, sAssertionXML);
            _provider.NotifyIncrementedIndividuals();
            return !_provider.IsCancelling;
        }

        bool IImportGedCom.OnRelationship(int nPID, string sRelationshipType, int nRID, int fRelationshipAttributes, string sRelationshipXML, string sCookie)
        {
            switch ((sRelationshipType ?? string.Empty).ToLowerInvariant())
            {
                case "spouse":
                    IDbRelationship union = GetOrCreateUnion(nPID, nRID);
                    AddFacts(union, sRelationshipXML);
                    break;
                case "parent":
                case "father":
                case "mother":
                    _childParents.Add(Tuple.Create(nPID, nRID));
                    break;
                case "child":
                    _childParents.Add(Tuple.Create(nRID, nPID));
                    break;
            }
            return !_provider.IsCancelling;
        }

        bool IImportGedCom.OnData(int nID, string sType, string sDataXML, string sCookie)
        {
            IndID id;
            if (_provider.GetDbPersonId(nID, out id))
            {
                AddFacts(_provider.FtmDatabase.DbPersonManager.Get(id), sDataXML);
            }
            return !_provider.IsCancelling;
        }

        bool IImportGedCom.OnObject(string pszGUID, string pszName, byte[] data, string pszType, string pszSubType, string pszMetaDataXML)
        {
            return !_provider.IsCancelling;
        }

        bool IImportGedCom.OnObjectReference(string pszGUID, int idPersona)
        {
            return !_provider.IsCancelling;
        }

        bool IImportGedCom.OnProgress(int nPercentComplete)
        {
            return !_provider.IsCancelling;
        }

        bool IImportGedCom.OnCompletion()
        {
            foreach (var child in _childParents.GroupBy(cp => cp.Item1))
            {
                var parents = child.Select(cp => cp.Item2).Distinct().Take(2).ToList();
                IDbRelationship union = parents.Count == 2 ? GetOrCreateUnion(parents[0], parents[1]) : GetOrCreateUnion(parents[0], 0);
                union.CreateChildRelationship(GetOrCreatePerson(child.Key));
            }
            _childParents.Clear();
            return true;
        }

        private IDbPerson GetOrCreatePerson(int nPID)
        {
            IndID id;
            if (_provider.GetDbPersonId(nPID, out id))
            {
                return _provider.FtmDatabase.DbPersonManager.Get(id);
            }
            IDbPerson person = _provider.FtmDatabase.DbPersonManager.CreatePerson();
            _provider._indXRefs[nPID] = person.ID;
            person.SetFactPreferred(_provider.DbWrapper.CreatePreferredFact(person, FactTypeID.Name, C.SDouble_Slash));
            person.SetFactPreferred(_provider.DbWrapper.CreatePreferredFact(person, FactTypeID.Sex, ((int)Sex.Unknown).ToString()));
            _provider.FtmDatabase.DbPersonManager.SaveObject(person);
            return person;
        }

        /// <summary>
        /// The union of two personas; a second id of 0 is a union with one partner.
        /// </summary>
        private IDbRelationship GetOrCreateUnion(int nPID, int nRID)
        {
            string xref = _provider.GenerateUnionXref(nPID, nRID);
            RelationshipID id;
            if (_provider.GetDbRelationshipId(xref, out id))
            {
                return _provider.FtmDatabase.DbRelationshipManager.Get(id);
            }
            var manager = _provider.FtmDatabase.DbRelationshipManager;
            IDbRelationship union = manager.CreateRelationship(GetOrCreatePerson(nPID), nRID != 0 ? GetOrCreatePerson(nRID) : null);
            union.Nature = (int)RelationshipNature.Spouse;
            union.Status = (int)RelationshipStatus.Ongoing;
            manager.SaveObject(union);
            _provider._mrgXRefs[xref] = union.ID;
            _provider.NotifyIncrementedFamilies();
            return union;
        }

        private void AddFacts(IDbPerson person, string xml)
        {
            foreach (XElement element in Elements(xml))
            {
                string tag = element.Name.LocalName.ToUpperInvariant();
                string text = element.Nodes().OfType<XText>().Aggregate(string.Empty, (s, t) => s + t.Value).Trim();
                FactTypeID type = _provider._factTypes.Get(tag, true);
                IDbFact fact;
                if (type == FactTypeID.Name)
                {
                    fact = person.GetFacts(FactTypeID.Name).FirstOrDefault(f => f.Text == C.SDouble_Slash)
                        ?? _provider.DbWrapper.CreateFact(person, FactTypeID.Name);
                    fact.Text = new PersonName(text).Text;
                }
                else if (type == FactTypeID.Sex)
                {
                    fact = person.GetFacts(FactTypeID.Sex).First();
                    fact.Text = ((int)(text.StartsWith("M", StringComparison.OrdinalIgnoreCase) ? Sex.Male
                        : text.StartsWith("F", StringComparison.OrdinalIgnoreCase) ? Sex.Female : Sex.Unknown)).ToString();
                }
                else
                {
                    fact = _provider.DbWrapper.CreateFact(person, type, text.Length > 0 ? text : null);
                }
                SetDatePlace(fact, element);
                if (!person.GetFacts(type).Any(f => f.IsPreferred && f.ID != fact.ID))
                {
                    person.SetFactPreferred(fact);
                }
            }
            _provider.FtmDatabase.DbPersonManager.SaveObject(person);
        }

        private void AddFacts(IDbRelationship union, string xml)
        {
            foreach (XElement element in Elements(xml))
            {
                string text = element.Nodes().OfType<XText>().Aggregate(string.Empty, (s, t) => s + t.Value).Trim();
                IDbFact fact = _provider.DbWrapper.CreateFact(union, _provider._factTypes.Get(element.Name.LocalName.ToUpperInvariant(), false), text.Length > 0 ? text : null);
                SetDatePlace(fact, element);
            }
        }

        private void SetDatePlace(IDbFact fact, XElement element)
        {
            string date = Value(element, "DATE");
            if (!string.IsNullOrEmpty(date))
            {
                bool failed = false;
                var dateAuth = new DateAuthority();
                dateAuth.ParseFailure += (s, e) => failed = true;
                var parsed = (Date)dateAuth.ParseDate(date);
                fact.Date = failed ? date : parsed.EncodeDate();
            }
            string place = Value(element, "PLAC");
            if (!string.IsNullOrEmpty(place))
            {
                _provider.DbWrapper.CreateOrGetPlace(fact, place);
            }
            _provider.DbWrapper.Save(fact);
        }

        private static string Value(XElement element, string name)
        {
            XAttribute attribute = element.Attributes().FirstOrDefault(a => string.Equals(a.Name.LocalName, name, StringComparison.OrdinalIgnoreCase));
            XElement child = element.Elements().FirstOrDefault(e => string.Equals(e.Name.LocalName, name, StringComparison.OrdinalIgnoreCase));
            return attribute?.Value ?? child?.Value;
        }

        private static IEnumerable<XElement> Elements(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
            {
                return Enumerable.Empty<XElement>();
            }
            return XElement.Parse(xml).Elements().ToList();
        }
    }
}
