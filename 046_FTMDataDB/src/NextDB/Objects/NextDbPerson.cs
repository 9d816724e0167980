using System;
using System.Linq;
using System.Xml;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Objects
{
    /// <summary>
    /// A person of the tree file. The row is laid out in the column order of DbPerson.Table (the
    /// tree schema's Person columns); the name columns, which the older record refuses, are kept
    /// here: they hold the parts of the preferred Name fact, whose text is "given /family/ suffix".
    /// </summary>
    public class NextDbPerson : DbPerson, IDbPerson
    {
        internal static readonly NextDbPerson Prototype = new NextDbPerson(null, NewRow(0, Guid.Empty));

        public static IDbDataObjectMetaData MetaData { get { return DbUtil.Person; } }

        public NextDbPerson(IFtmDatabase db, object[] data) : base(db, data) { }

        /// <summary>
        /// Whether someone born then (and with no death known) counts as living: born within the
        /// last hundred years; without a birth year, as the caller says.
        /// </summary>
        public static bool IsLiving(IDate birthDate, bool unknownIsLiving)
        {
            if (birthDate?.Year == null)
            {
                return unknownIsLiving;
            }
            return birthDate.Year.Value > DateTime.Now.Year - 100;
        }

        public NextDbPerson(IFtmDatabase db, XmlNode node) : base(db, node) { }

        /// <summary>
        /// A new person's row: unknown sex, no counts, created now; an empty pid gets a fresh one.
        /// </summary>
        internal static object[] NewRow(int id, Guid pid)
        {
            var row = new object[Table.Columns.Length];
            row[ColumnId] = id;
            row[ColumnGUID] = pid == Guid.Empty ? Guid.NewGuid() : pid;
            row[ColumnPrivate] = false;
            row[ColumnSex] = Sex.Unknown.ToString("D");
            row[ColumnMediaLinkedCounts] = 0;
            row[ColumnLinkedCounts] = 0;
            row[ColumnSequence] = 0;
            row[ColumnCreateDate] = row[ColumnUpdateDate] = DateTime.Now;
            return row;
        }

        public override IDbDataObject NewInstance(IFtmDatabase db, object[] data) { return new NextDbPerson(db, data); }
        public override IDbDataObject NewInstance(IFtmDatabase db, XmlNode node) { return new NextDbPerson(db, node); }
        public override IDbDataObject NewInstance(IFtmDatabase db, int id) { return new NextDbPerson(db, NewRow(id, Guid.Empty)); }

        /// <summary>
        /// Whether two rows of a person (before and after a save) hold the same name: title, given
        /// name, family name, suffix and full name compared as text. A missing row counts as
        /// different.
        /// </summary>
        public static bool ArePersonNamesSame(object[] oldValues, object[] newValues)
        {
            if (oldValues == null || newValues == null)
                return false;
            return new[] { ColumnTitle, ColumnGivenName, ColumnFamilyName, ColumnNameSuffix, ColumnFullName }
                .All(c => string.Equals(oldValues[c] as string, newValues[c] as string, StringComparison.Ordinal));
        }

        private string Column(int column) { return (string)_data[column]; }
        private void SetColumn(int column, string value) { _data[column] = value; Modified = true; }

        string IDbPerson.Name { get { return ((IDbPerson)this).GetFactPreferred((int)FactType.Name)?.Text; } }
        string IDbPerson.FamilyName { get { return Column(ColumnFamilyName); } set { SetColumn(ColumnFamilyName, value); } }
        string IDbPerson.GivenName { get { return Column(ColumnGivenName); } set { SetColumn(ColumnGivenName, value); } }
        string IDbPerson.NameSuffix { get { return Column(ColumnNameSuffix); } set { SetColumn(ColumnNameSuffix, value); } }
        string IDbPerson.FullName { get { return Column(ColumnFullName); } set { SetColumn(ColumnFullName, value); } }
        string IDbPerson.FullNameReversed { get { return Column(ColumnFullNameReversed); } set { SetColumn(ColumnFullNameReversed, value); } }
        string IDbPerson.Title { get { return Column(ColumnTitle); } set { SetColumn(ColumnTitle, value); } }

        /// <summary>
        /// The year of the preferred birth fact's date, as set with the birth date column; SDNDate.MaxYear when there is none.
        /// </summary>
        int? IDbPerson.BirthDateYear { get { return _data[ColumnBirthDateYear] == null ? (int?)null : Convert.ToInt32(_data[ColumnBirthDateYear]); } }

        /// <summary>
        /// Copies the name fact's parts onto the row ("A /B/ C": given A, family B, suffix C, full
        /// name "A B C", reversed "B, A C"); a text without the slashes is the whole full name. A
        /// null fact clears them. The row is saved at once, as for the other preferred facts.
        /// </summary>
        protected override void SetPreferredNameFact(IDbFact fact)
        {
            FollowName(fact);
            Modified = true;
            Save();
        }

        private void FollowName(IDbFact fact)
        {
            string text = fact == null ? null : fact.Text;
            string[] parts = text == null ? new string[0] : text.Split('/').Select(p => p.Trim()).ToArray();
            bool split = parts.Length == 3;
            _data[ColumnNameFactID] = fact == null ? null : (object)fact.ID;
            _data[ColumnGivenName] = parts.Length >= 2 ? parts[0] : null;
            _data[ColumnFamilyName] = split ? parts[1] : null;
            _data[ColumnNameSuffix] = split ? parts[2] : null;
            _data[ColumnFullName] = split ? Join(parts[0], parts[1], parts[2]) : text;
            _data[ColumnFullNameReversed] = split ? Join(parts[1].Length > 0 && (parts[0].Length > 0 || parts[2].Length > 0) ? parts[1] + "," : parts[1], parts[0], parts[2]) : text;
        }

        /// <summary>
        /// Copies the preferred name's parts and the preferred birth's and death's date and place, as
        /// the file holds them, onto the row (the columns SetPreferredNameFact, SetPreferredBirthFact
        /// and SetPreferredDeathFact set), so the row follows an edit of any of these facts, whoever
        /// writes it. The tree file calls this on each save of the row.
        /// </summary>
        internal void FollowPreferredFacts()
        {
            var name = _data[ColumnNameFactID] == null ? null : Db.GetFact((int)_data[ColumnNameFactID]);
            if (name != null)
                FollowName(name);
            var birth = _data[ColumnBirthFactID] == null ? null : Db.GetFact((int)_data[ColumnBirthFactID]);
            if (birth != null)
            {
                _data[ColumnBirthDateYear] = (long)(Managers.NextDbQueries.Year(birth.Date) ?? SDNDate.MaxYear);
                Follow(birth, ColumnBirthDate, ColumnBirthPlace, ColumnBirthPlaceID);
            }
            var death = _data[ColumnDeathFactID] == null ? null : Db.GetFact((int)_data[ColumnDeathFactID]);
            if (death != null)
                Follow(death, ColumnDeathDate, ColumnDeathPlace, ColumnDeathPlaceID);
        }

        private void Follow(IDbFact fact, int date, int place, int placeId)
        {
            var p = fact.Place;
            _data[date] = fact.Date;
            _data[place] = p?.Name;
            _data[placeId] = p?.ID;
        }

        private static string Join(params string[] parts)
        {
            return string.Join(" ", parts.Where(p => p.Length > 0));
        }
    }
}
