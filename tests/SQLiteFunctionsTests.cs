using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using FTM.Data.DB.SQLite;
using FTM.Data.DF.SQLiteImpl.DataObjectProvider.CustomFunctions;
using FTM.Data.DF.Utils;
using FTM.Data.DF.Utils.CustomFunctions;
using FTM.SQLiteCustomFunctions;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The custom SQLite functions of the data parts, registered as FTMApplication.RegisterCustomSQLiteFunctions
    /// does (SQLiteFunction.RegisterFunction) and called from SQL on an in-memory database.
    /// </summary>
    public class SQLiteFunctionsTests
    {
        static SQLiteFunctionsTests()
        {
            foreach (var type in new[]
            {
                typeof(GenerateUID), typeof(TrimFunction),
                typeof(SyncCitationOwnderIdFromFtmId), typeof(SyncRelationshipOwnerIdFromFtmId),
                typeof(SyncRelationshipPersonIdFromFtmId), typeof(SyncFactOwnerIdFromFtmId),
                typeof(IsFileExistFunction), typeof(ProcessCompactOperation), typeof(AddOperationInJournal),
                typeof(IsFileNotEmptyAndExistFunction), typeof(SearchBytesFunction), typeof(GroupFactsForPrivacyTable),
                typeof(AreFileNamesEqualFunction), typeof(CalculateAgeFunction),
                // FTMApplication.RegisterCustomSQLiteFunctions: the program's own and FTM.Data.DB's.
                typeof(RegexpFunction), typeof(NocaseStartsWithFunction), typeof(PartialEquality), typeof(ToLowerFunction),
                typeof(FTMArrayAddFunction), typeof(FTMArrayContainsFunction), typeof(FTMArrayDropFunction),
                typeof(PersonFullNameFromAka), typeof(PersonFullNameReversedFromAka), typeof(FactTypeLocalizeFunction),
                typeof(PlaceNameFormattingSimpleFunction), typeof(IsByteSequenceValidForUTF8Decoding), typeof(PredicateIntFunction),
                typeof(RegexpFunction).Assembly.GetType("FTM.SQLiteCustomFunctions.FactFormat.FactDateFormatFunction"),
                typeof(Modifier1FromDateConverter), typeof(Sort1FromDateConverter), typeof(YearFromDate), typeof(PlaceNameMaker),
                typeof(FTM.SQLiteCustomFunctions.FactFormat.FactNameFormatFunction), typeof(FTM.SQLiteCustomFunctions.FactFormat.FactPlaceFormatFunction),
                typeof(FTM.SQLiteCustomFunctions.FactFormat.FactPlaceShortFormatFunction), typeof(FTM.SQLiteCustomFunctions.FactFormat.FactTextFormatFunction),
                typeof(FTM.SQLiteCustomFunctions.FactFormat.FactDateFormatSimpleFunction), typeof(PersonNameFormattingFunction),
                typeof(PlaceNameFormattingFunction), typeof(RelationshipFormattingFunction), typeof(SourceFormattingFunction),
                typeof(SourceTitleFormattingFunction), typeof(GetTextFromRtfFunction),
            })
            {
                SQLiteFunction.RegisterFunction(type);
            }
        }

        private static SQLiteConnection Open()
        {
            var conn = new SQLiteConnection("Data Source=:memory:");
            conn.Open();
            return conn;
        }

        private static object Scalar(SQLiteConnection conn, string sql, params object[] values)
        {
            using (var cmd = new SQLiteCommand(sql, conn))
            {
                foreach (var value in values)
                {
                    cmd.Parameters.Add(new SQLiteParameter { Value = value });
                }
                var result = cmd.ExecuteScalar();
                return result is DBNull ? null : result;
            }
        }

        [Fact]
        public void GenerateUidAndTrimUnicode()
        {
            using (var conn = Open())
            {
                var first = (string)Scalar(conn, "SELECT GENERATE_UID()");
                var second = (string)Scalar(conn, "SELECT GENERATE_UID()");
                Assert.True(Guid.TryParse(first, out _));
                Assert.NotEqual(first, second);

                Assert.Equal("name", Scalar(conn, "SELECT TRIM_UNICODE(?)", "\u00A0\tname\u2003"));
                Assert.Null(Scalar(conn, "SELECT TRIM_UNICODE(NULL)"));
            }
        }

        [Fact]
        public void SyncIdsAreTakenFromCompositeFtmIds()
        {
            using (var conn = Open())
            {
                Assert.Equal(7L, Scalar(conn, "SELECT SYNC_RELATIONSHIP_PERSONID_FROM_FTMID('7_8_9_10')"));
                Assert.Equal(8L, Scalar(conn, "SELECT SYNC_CITATION_OWNERID_FROM_FTMID('7_8_9_10')"));
                Assert.Equal(9L, Scalar(conn, "SELECT SYNC_FACT_OWNERID_FROM_FTMID('7_8_9_10')"));
                Assert.Equal(10L, Scalar(conn, "SELECT SYNC_RELATIONSHIP_OWNERID_FROM_FTMID('7_8_9_10')"));
                // A missing item gives 0, except for the relationship owner, which stays NULL.
                Assert.Equal(0L, Scalar(conn, "SELECT SYNC_FACT_OWNERID_FROM_FTMID('7_8')"));
                Assert.Null(Scalar(conn, "SELECT SYNC_RELATIONSHIP_OWNERID_FROM_FTMID('7_8_9')"));
                Assert.Null(Scalar(conn, "SELECT SYNC_FACT_OWNERID_FROM_FTMID(NULL)"));
            }
        }

        [Fact]
        public void FileFunctionsCheckTheDisk()
        {
            var empty = Path.GetTempFileName();
            var full = Path.GetTempFileName();
            File.WriteAllText(full, "x");
            try
            {
                using (var conn = Open())
                {
                    Assert.Equal(1L, Scalar(conn, "SELECT IS_FILE_EXIST(?)", empty));
                    Assert.Equal(0L, Scalar(conn, "SELECT IS_FILE_EXIST(?)", empty + ".missing"));
                    Assert.Equal(0L, Scalar(conn, "SELECT IS_FILE_EXIST(NULL)"));

                    Assert.Equal(1L, Scalar(conn, "SELECT IS_FILE_NOT_EMPTY_AND_EXIST(?)", full));
                    Assert.Equal(0L, Scalar(conn, "SELECT IS_FILE_NOT_EMPTY_AND_EXIST(?)", empty));

                    Assert.Equal(1L, Scalar(conn, "SELECT ARE_FILE_NAMES_EQUAL('C:\\Media\\Photo.JPG', 'c:/media/photo.jpg ')"));
                    Assert.Equal(0L, Scalar(conn, "SELECT ARE_FILE_NAMES_EQUAL('C:\\Media\\a.jpg', 'C:\\Media\\b.jpg')"));
                    Assert.Equal(0L, Scalar(conn, "SELECT ARE_FILE_NAMES_EQUAL(NULL, 'a')"));
                }
            }
            finally
            {
                File.Delete(empty);
                File.Delete(full);
            }
        }

        [Fact]
        public void SearchBytesFindsAPatternInABlob()
        {
            using (var conn = Open())
            {
                Assert.Equal(1L, Scalar(conn, "SELECT SEARCH_BYTES(?, ?)", new byte[] { 1, 2, 3, 4 }, new byte[] { 3, 4 }));
                Assert.Equal(0L, Scalar(conn, "SELECT SEARCH_BYTES(?, ?)", new byte[] { 1, 2, 3, 4 }, new byte[] { 4, 5 }));
                Assert.Equal(1L, Scalar(conn, "SELECT SEARCH_BYTES(?, 'PNG')", new byte[] { 0x89, 0x50, 0x4E, 0x47 }));
                Assert.Equal(0L, Scalar(conn, "SELECT SEARCH_BYTES(NULL, 'a')"));
            }
        }

        [Fact]
        public void JournalOperationsCombineAndCompact()
        {
            const long insert = 0, delete = 1, update = 2;
            using (var conn = Open())
            {
                Assert.Equal(insert, Scalar(conn, "SELECT ADD_OPERATION_IN_JOURNAL(?, ?)", insert, update));
                Assert.Null(Scalar(conn, "SELECT ADD_OPERATION_IN_JOURNAL(?, ?)", insert, delete));
                Assert.Equal(update, Scalar(conn, "SELECT ADD_OPERATION_IN_JOURNAL(?, ?)", delete, insert));
                Assert.Equal(delete, Scalar(conn, "SELECT ADD_OPERATION_IN_JOURNAL(?, ?)", update, delete));
                Assert.Equal(update, Scalar(conn, "SELECT ADD_OPERATION_IN_JOURNAL(NULL, ?)", update));

                using (var cmd = new SQLiteCommand("CREATE TABLE Ops (UID TEXT, Seq INTEGER, Type INTEGER);" +
                    "INSERT INTO Ops VALUES ('a',1,0),('a',2,2),('a',3,2),('b',1,0),('b',2,1),('c',1,2),('c',2,1),('c',3,0)", conn))
                {
                    cmd.ExecuteNonQuery();
                }
                const string compact = "SELECT PROCESS_COMPACT_OPERATION(Type) FROM (SELECT * FROM Ops WHERE UID = ? ORDER BY Seq)";
                Assert.Equal(insert, Scalar(conn, compact, "a"));
                Assert.Null(Scalar(conn, compact, "b"));
                Assert.Equal(update, Scalar(conn, compact, "c"));
            }
        }

        [Fact]
        public void GroupFactsForPrivacyTableListsPrivateFacts()
        {
            using (var conn = Open())
            {
                using (var cmd = new SQLiteCommand("CREATE TABLE F (ID INTEGER, PersonID INTEGER, Private INTEGER);" +
                    "INSERT INTO F VALUES (5,1,1),(3,1,1),(4,1,0),(3,1,1),(9,2,0)", conn))
                {
                    cmd.ExecuteNonQuery();
                }
                Assert.Equal("3,5", Scalar(conn, "SELECT GROUP_FACTS_FOR_PRIVACY_TABLE(ID, Private) FROM F WHERE PersonID = 1"));
                Assert.Null(Scalar(conn, "SELECT GROUP_FACTS_FOR_PRIVACY_TABLE(ID, Private) FROM F WHERE PersonID = 2"));
            }
        }

        [Fact]
        public void CalculateAgeCountsWholeYears()
        {
            var birth = SDNDate.Encode(1900, 3, 12).ToString();
            using (var conn = Open())
            {
                Assert.Equal(49L, Scalar(conn, "SELECT CALCULATE_AGE(?, ?)", birth, SDNDate.Encode(1950, 3, 11).ToString()));
                Assert.Equal(50L, Scalar(conn, "SELECT CALCULATE_AGE(?, ?)", birth, SDNDate.Encode(1950, 3, 12).ToString()));
                Assert.Equal(50L, Scalar(conn, "SELECT CALCULATE_AGE(?, ?)", birth, SDNDate.Encode(1950, null, null).ToString()));
                Assert.Null(Scalar(conn, "SELECT CALCULATE_AGE(?, ?)", birth, SDNDate.Encode(1899, 1, 1).ToString()));
                Assert.Null(Scalar(conn, "SELECT CALCULATE_AGE(NULL, ?)", birth));
            }
        }

        // The program's start registers these (FTMApplication.RegisterCustomSQLiteFunctions).
        [Fact]
        public void StartFunctionsMatchAndCompareText()
        {
            using (var conn = Open())
            {
                Assert.Equal(1L, Scalar(conn, "SELECT 'Smith' REGEXP '^sm'"));
                Assert.Equal(0L, Scalar(conn, "SELECT 'Smith' REGEXP '^x'"));
                Assert.Equal(1L, Scalar(conn, "SELECT STARTSWITH('sm', 'Smith')"));
                Assert.Equal(1L, Scalar(conn, "SELECT STARTSWITH(NULL, 'Smith')"));
                Assert.Equal(1L, Scalar(conn, "SELECT PARTIAL_EQUALITY('Smith', 'Smithson')"));
                Assert.Equal(0L, Scalar(conn, "SELECT PARTIAL_EQUALITY('Smith', 'smithson')"));
                Assert.Equal(0L, Scalar(conn, "SELECT PARTIAL_EQUALITY(NULL, 'Smith')"));
                Assert.Equal("smith", Scalar(conn, "SELECT TO_LOWER('SMITH')"));
            }
        }

        [Fact]
        public void StartFunctionsKeepIdSetsUntilDropped()
        {
            using (var conn = Open())
            {
                Assert.Equal(1L, Scalar(conn, "SELECT FTM_ArrayAdd('start-set', 5)"));
                Assert.Equal(1L, Scalar(conn, "SELECT FTM_ArrayContains('start-set', 5)"));
                Assert.Equal(0L, Scalar(conn, "SELECT FTM_ArrayContains('start-set', 6)"));
                Assert.Null(Scalar(conn, "SELECT FTM_ArrayAdd('', 5)"));
                Assert.Equal(1L, Scalar(conn, "SELECT FTM_ArrayDrop('start-set')"));
                Assert.Equal(0L, Scalar(conn, "SELECT FTM_ArrayDrop('start-set')"));
                Assert.Equal(0L, Scalar(conn, "SELECT FTM_ArrayContains('start-set', 5)"));
            }
        }

        [Fact]
        public void StartFunctionsFormatNamesPlacesAndFactTypes()
        {
            using (var conn = Open())
            {
                Assert.Equal("John Smith", Scalar(conn, "SELECT PERSON_FULL_NAME_FROM_AKA('John Smith')"));
                Assert.Equal("Smith, John", Scalar(conn, "SELECT PERSON_FULL_NAME_REVERSED_FROM_AKA('John Smith')"));
                Assert.Equal(" ", Scalar(conn, "SELECT PERSON_FULL_NAME_FROM_AKA(' ')"));
                // Built-in types (below 1000) take their label; others keep the given text.
                Assert.Equal(FactTypeData.GetDefault((FactTypeID)1).Label, Scalar(conn, "SELECT FACT_TYPE_LOCALIZE(1, 'ignored')"));
                Assert.Equal("Custom", Scalar(conn, "SELECT FACT_TYPE_LOCALIZE(1001, 'Custom')"));
                Assert.Equal("Paris", Scalar(conn, "SELECT FORMAT_PLACE_NAME_SIMPLE('/Paris|5//')"));
                Assert.Equal(1L, Scalar(conn, "SELECT IsByteSequenceValidForUTF8Decoding(X'C3A9')"));
                Assert.Equal(0L, Scalar(conn, "SELECT IsByteSequenceValidForUTF8Decoding(X'C328')"));
            }
        }

        [Fact]
        public void PredicateIntIsCachedForTheSameRowId()
        {
            int calls = 0;
            Predicate<int> even = i => { calls++; return i % 2 == 0; };
            var parameter = (FormattingFunctionParameter)Activator.CreateInstance(typeof(FormattingFunctionParameter),
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null,
                new object[] { new List<string> { "ID" }, even }, null);
            var guid = Guid.NewGuid();
            CustomFunctionParameterProvider.Instance.AddParameter(guid, parameter);
            try
            {
                using (var conn = Open())
                {
                    Assert.Equal(1L, Scalar(conn, "SELECT PREDICATE_INT(?, 4)", guid.ToString()));
                    Assert.Equal(1L, Scalar(conn, "SELECT PREDICATE_INT(?, 4)", guid.ToString()));
                    Assert.Equal(1, calls);
                    Assert.Equal(0L, Scalar(conn, "SELECT PREDICATE_INT(?, 3)", guid.ToString()));
                    Assert.Null(Scalar(conn, "SELECT PREDICATE_INT(?, 4)", Guid.NewGuid().ToString()));
                }
            }
            finally
            {
                CustomFunctionParameterProvider.Instance.RemoveParameter(guid);
            }
        }

        [Fact]
        public void FactDateIsFormattedOncePerFactId()
        {
            var parameter = (FormattingFunctionParameterBase)Activator.CreateInstance(typeof(FormattingFunctionParameterBase),
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new object[] { null }, null);
            var guid = Guid.NewGuid();
            CustomFunctionParameterProvider.Instance.AddParameter(guid, parameter);
            try
            {
                using (var conn = Open())
                {
                    const string sql = "SELECT FORMAT_FACT_DATE(?, ?, ?, 'text', NULL, ?)";
                    string date = SDNDate.Encode(1900, 3, 12).ToString();
                    var formatted = (string)Scalar(conn, sql, guid.ToString(), 7, 0, date);
                    Assert.Contains("1900", formatted);
                    // The same fact id gives the cached text; date type 1 gives no text.
                    Assert.Equal(formatted, Scalar(conn, sql, guid.ToString(), 7, 0, SDNDate.Encode(1950, 1, 1).ToString()));
                    Assert.Null(Scalar(conn, sql, guid.ToString(), 8, 1, date));
                    Assert.Contains("1950", (string)Scalar(conn, sql, guid.ToString(), 9, 0, SDNDate.Encode(1950, 1, 1).ToString()));
                }
            }
            finally
            {
                CustomFunctionParameterProvider.Instance.RemoveParameter(guid);
            }
        }

        [Fact]
        public void DateAndPlaceKeyFunctions()
        {
            string birth = SDNDate.Encode(1900, 3, 12).ToString();
            using (var conn = Open())
            {
                Assert.Equal(1900L, Scalar(conn, "SELECT YEAR_FROM_DATE(?)", birth));
                Assert.Equal((long)SDNDate.MaxYear, Scalar(conn, "SELECT YEAR_FROM_DATE(NULL)"));
                Assert.True((long)Scalar(conn, "SELECT SORT1_FROM_DATE(?)", birth)
                    < (long)Scalar(conn, "SELECT SORT1_FROM_DATE(?)", SDNDate.Encode(1900, 3, 13).ToString()));
                Assert.Equal((long)SDNDate.Encode(SDNDate.MaxYear, 12, 31, DateModifier.SpaceNone), Scalar(conn, "SELECT SORT1_FROM_DATE(NULL)"));
                Assert.Equal((long)DateModifier.SpaceNone, Scalar(conn, "SELECT MODIFIER1_FROM_DATE(NULL)"));
                Assert.Equal(Scalar(conn, "SELECT FTM_PLACENAMEKEY('/Paris|7//')"), Scalar(conn, "SELECT FTM_PLACENAMEKEY('/Paris|5/1.5/2')"));
                Assert.NotEqual(Scalar(conn, "SELECT FTM_PLACENAMEKEY('/Paris|5//')"), Scalar(conn, "SELECT FTM_PLACENAMEKEY('/Lyon|5//')"));
            }
        }

        // The formatting functions FTMApplication.RegisterCustomSQLiteFunctions names, called from SQL over a tree file
        // made by the provider factory, each with its formatting parameter registered under the GUID it is given.
        [Fact]
        public void FormatFunctionsFormatTheRowsOfATreeFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "FormatFunctions_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "tree.ftm");
            var added = new List<Guid>();
            Func<FormattingFunctionParameterBase, string> add = p => { var g = Guid.NewGuid(); CustomFunctionParameterProvider.Instance.AddParameter(g, p); added.Add(g); return g.ToString(); };
            Func<object, FormattingFunctionParameterBase> plain = p => new FormattingFunctionParameterBase(p);
            Func<object, string[], FormattingFunctionParameterBase> listed = (p, cols) => new FormattingFunctionParameter(new List<string>(cols), p);
            try
            {
                var factory = new SQLiteProviderFactory();
                var storage = factory.CreateStorageProvider(file);
                Assert.True(storage.Create());
                factory.CreateDataProvider(storage, true).Close();
                using (var conn = new SQLiteConnection("Data Source=" + file + ";Pooling=False"))
                {
                    conn.Open();
                    using (var cmd = new SQLiteCommand("INSERT INTO Place (ID, Name, DisplayName) VALUES (1, @place, 'Paris');" +
                        "INSERT INTO Person (ID, GivenName, FamilyName, NameSuffix, FullName, FullNameReversed) VALUES (1, 'Ann Mary', 'Lee', 'Jr', 'Ann Mary Lee Jr', 'Lee, Ann Mary Jr');" +
                        "INSERT INTO Fact (ID, LinkID, LinkTableID, FactTypeID, Text) VALUES (1, 1, 5, 1, 'Ann Mary /Lee/ Jr');" +
                        "INSERT INTO Fact (ID, LinkID, LinkTableID, FactTypeID, Date, PlaceID, Text) VALUES (2, 1, 5, 2, @date, 1, 'at home');" +
                        "INSERT INTO Note (ID, NoteText) VALUES (1, @rtf);" +
                        "INSERT INTO Repository (ID, Name, Address) VALUES (1, 'City Archive', 'Main St');" +
                        "INSERT INTO MasterSource (ID, Title, Author, RepositoryID, CallNumber, SourceType) VALUES (1, 'Parish Register', 'St Paul', 1, 'PR-7', 0);" +
                        "INSERT INTO Source (ID, MasterSourceID, PageNumber, Comment, IncludeComment, Footnote) VALUES (1, 1, 'p. 12', 'entry 4', 1, 'Register, p. 12.')", conn))
                    {
                        cmd.Parameters.AddWithValue("@place", "/Paris|5/Ile-de-France|3/France|1//");
                        cmd.Parameters.AddWithValue("@date", SDNDate.Encode(1901, 5, 12).ToString());
                        cmd.Parameters.AddWithValue("@rtf", @"{\rtf1\ansi Born {\b here}.\par}");
                        cmd.ExecuteNonQuery();
                    }

                    string factArgs = "ID, FactTypeID, Text, PlaceID, Date";
                    Func<string, object> row = sql => Scalar(conn, sql);
                    Assert.Equal("Ann Mary Lee Jr", row("SELECT FORMAT_FACT_NAME('" + add(plain(null)) + "', " + factArgs + ") FROM Fact WHERE ID = 1"));
                    Assert.Null(row("SELECT FORMAT_FACT_NAME('" + add(plain(null)) + "', " + factArgs + ") FROM Fact WHERE ID = 2"));
                    string place = (string)row("SELECT FORMAT_FACT_PLACE('" + add(plain(null)) + "', " + factArgs + ", (SELECT Name FROM Place WHERE Place.ID = Fact.PlaceID)) FROM Fact WHERE ID = 2");
                    Assert.StartsWith("Paris", place);
                    Assert.Contains("France", place);
                    Assert.Equal("Paris", row("SELECT FORMAT_FACT_PLACESHORT('" + add(plain(null)) + "', " + factArgs + ", (SELECT DisplayName FROM Place WHERE Place.ID = Fact.PlaceID)) FROM Fact WHERE ID = 2"));
                    Assert.Equal("at home", row("SELECT FORMAT_FACT_TEXT('" + add(plain(null)) + "', " + factArgs + ") FROM Fact WHERE ID = 2"));
                    Assert.Contains("1901", (string)row("SELECT FORMAT_FACT_DATE_SIMPLE(Date) FROM Fact WHERE ID = 2"));
                    Assert.Equal("", row("SELECT FORMAT_FACT_DATE_SIMPLE(NULL)"));

                    var person = add(listed(Tuple.Create(PersonFormatInfo.Default, "G"), new[] { "ID", "FullName", "GivenName", "FamilyName", "NameSuffix" }));
                    Assert.Equal("Ann Mary Lee Jr", row("SELECT FORMAT_PERSON_NAME('" + person + "', ID, FullName, GivenName, FamilyName, NameSuffix, NULL, NULL, NULL) FROM Person"));
                    var placeName = add(listed(null, new[] { "ID", "Name" }));
                    Assert.StartsWith("Paris", (string)row("SELECT FORMAT_PLACE_NAME('" + placeName + "', ID, Name) FROM Place"));
                    Assert.Equal("Born here.", ((string)row("SELECT GetTextFromRtf(NoteText) FROM Note")).Trim());

                    var couple = add(listed(RelationshipFormatInfo.Default, new[] { "ID", "Person1FormattedString", "Person2FormattedString" }));
                    Assert.Equal(string.Format(TaldaTor.Shared.Properties.Resources.RelationshipPersonFormat, "Ann Lee", "John Smith"),
                        row("SELECT FORMAT_RELATIONSHIP('" + couple + "', 1, 'Ann Lee', 'John Smith')"));

                    var title = add(listed(TaldaTor.Shared.Data.TemplatizedSourceFormatInfo.Default, new[] { "ID", "Title", "SourceType", "TemplateData", "Author", "PublisherLocation", "PublisherName", "PublishDate", "RepositoryID" }));
                    string sourceTitle = (string)row("SELECT FORMAT_SOURCE_TITLE('" + title + "', m.ID, m.Title, m.SourceType, m.TemplateData, m.Author, m.PublisherLocation, m.PublisherName, m.PublishDate, m.RepositoryID, r.Name, r.Address) FROM MasterSource m JOIN Repository r ON r.ID = m.RepositoryID");
                    // Source type 0 (a legacy source) is laid out by its title template: its title and author.
                    Assert.Equal("Parish Register, St Paul", sourceTitle);
                    var citation = add(listed(TaldaTor.Shared.Data.CitationFormatInfo.Default, new[] { "ID", "Footnote", "IncludeComment", "Abbreviated", "Comment", "PageNumber", "Title" }));
                    string note = (string)row("SELECT FORMAT_SOURCE('" + citation + "', s.ID, s.Footnote, s.IncludeComment, s.Abbreviated, s.Comment, s.PageNumber, m.Title, m.SourceType, m.TemplateData, m.CallNumber) FROM Source s JOIN MasterSource m ON m.ID = s.MasterSourceID");
                    Assert.Contains("Register, p. 12.", note);
                }
            }
            finally
            {
                added.ForEach(CustomFunctionParameterProvider.Instance.RemoveParameter);
                try { Directory.Delete(dir, true); } catch (IOException) { }
            }
        }
    }
}
