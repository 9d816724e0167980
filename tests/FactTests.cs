using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using Xunit;
using SharedDate = TaldaTor.Shared.Date;

namespace FTM.Tests
{
    public class DateAuthorityTests
    {
        // Job: a typed date with a modifier becomes a date with its parts and modifier.
        [Fact]
        public void ModifiedDateParsesIntoPartsAndModifier()
        {
            IDate date = new DateAuthority().ParseDate("Abt. 5 March 1850");

            Assert.IsType<SDNDate>(date);
            Assert.Equal(DateModifier.About, date.Modifier);
            Assert.Equal(1850, date.Year);
            Assert.Equal(3, date.Month);
            Assert.Equal(5, date.Day);
        }

        // Job: a typed range keeps both ends; every range form gives the same range.
        [Theory]
        [InlineData("Bet 1850 and Jun 1860")]
        [InlineData("from 1850 to June 1860")]
        [InlineData("1850 - Jun 1860")]
        public void RangeParsesIntoBothEnds(string text)
        {
            DateRange range = Assert.IsType<DateRange>(new DateAuthority().ParseDate(text));

            Assert.Equal(1850, range.Begin.Year);
            Assert.Null(range.Begin.Month);
            Assert.Equal(1860, range.End.Year);
            Assert.Equal(6, range.End.Month);
        }

        // A double date keeps the new-style year and reads back as the formatter wrote it.
        [Fact]
        public void DoubleDateRoundTripsThroughTheFormatter()
        {
            IDate date = new DateAuthority().ParseDate("Bef 10 Feb 1750/51");

            Assert.Equal(1751, date.Year);
            Assert.Equal(DateModifier.Before | DateModifier.DoubleDate, date.Modifier);
            Assert.Equal("10 Feb 1750/51", ((SharedDate)date).ToString("dd Mmm yyyy", new DateFormatInfo()));
        }

        // Error path: text that gives no date raises the parser's own error.
        [Theory]
        [InlineData("sometime last spring", DateParseErrorType.UnknownContent)]
        [InlineData("31 Apr 1850", DateParseErrorType.DayOutOfRange)]
        [InlineData("29 Feb 1900", DateParseErrorType.NotLeapYear)]
        [InlineData("Bet 1860 and 1850", DateParseErrorType.RangeError)]
        [InlineData("1750/52", DateParseErrorType.InvalidDoubleDate)]
        public void UnreadableDateThrowsItsReason(string text, DateParseErrorType reason)
        {
            DateParseException ex = Assert.Throws<DateParseException>(() => new DateAuthority().ParseDate(text));

            Assert.Equal(reason, ex.Error.Reason);
            Assert.Equal(text, ex.Error.Text);
        }

        // With a listener the error goes to it and the text is kept as a text date.
        [Fact]
        public void ListenerGetsTheErrorAndTheTextIsKept()
        {
            DateAuthority auth = new DateAuthority();
            DateParseError error = null;
            auth.ParseFailure += (s, e) => error = e.Error;

            IDate date = auth.ParseDate("sometime last spring");

            Assert.Equal("sometime last spring", Assert.IsType<TextDate>(date).Text);
            Assert.Equal(DateParseErrorType.UnknownContent, error.Reason);
        }
    }

    public class FactRuleTests
    {
        // Job: historical facts are saved and read back; one whose date text gives no date
        // (the parser's error path) is kept as text.
        [Fact]
        public void HistoricalFactWithATextDateIsSavedAndReadBack()
        {
            string path = FactServiceAgent._historicalFactsPath;
            string backup = path + ".testbak";
            string company = Path.GetDirectoryName(Path.GetDirectoryName(path));
            bool companyExisted = Directory.Exists(company);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            if (File.Exists(path))
                File.Copy(path, backup, true);
            try
            {
                File.WriteAllText(path,
                    "<historicalFacts xmlns=\"urn:schemas-fenbera-com/FTM\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">" +
                    "<facts><fact xsi:type=\"tHistoricalFact\"><text>Great storm</text><date><text>sometime last spring</text></date>" +
                    "<category>Weather</category><title>Storm</title><userEdited>false</userEdited></fact></facts>" +
                    "<categories /></historicalFacts>");

                new FactServiceAgent().SaveDocument();
                IFact fact = new FactServiceAgent().GetHistoricalFacts().Single();

                Assert.Equal("Storm", ((HistoricalFact)fact).Title);
                Assert.Equal("sometime last spring", Assert.IsType<TextDate>(fact.Date).Text);

                // A fact without a date is saved again and still has no date.
                File.WriteAllText(path,
                    "<historicalFacts xmlns=\"urn:schemas-fenbera-com/FTM\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">" +
                    "<facts><fact xsi:type=\"tHistoricalFact\"><text>Great storm</text>" +
                    "<category>Weather</category><title>Storm</title><userEdited>false</userEdited></fact></facts>" +
                    "<categories /></historicalFacts>");
                new FactServiceAgent().SaveDocument();
                Assert.Null(new FactServiceAgent().GetHistoricalFacts().Single().Date);
            }
            finally
            {
                File.Delete(path);
                if (File.Exists(backup))
                    File.Move(backup, path);
                if (!companyExisted)
                    Directory.Delete(company, true);
            }
        }

        // Job: the citation note is built from its fields; the flags decide whether the text and
        // the link are included.
        [Fact]
        public void CitationNoteIsBuiltFromItsFields()
        {
            CitationData data = new CitationData
            {
                Location = "fol. 3",
                CitationText = "entry",
                Url = "http://example.org/reg",
                Info = CitationInfo.IncludeCitationTextInFootnote
            };

            Assert.Equal("fol. 3. entry.", new SourceCitation(data).ToString(CitationFormatInfo.FRN));

            data.Info = CitationInfo.IncludeWebLinkInFootnote;
            Assert.Equal("fol. 3. http://example.org/reg.", new SourceCitation(data).ToString(CitationFormatInfo.FRN));
        }

        // Deleting a clan's preferred fact leaves the other fact of that type preferred.
        [Fact]
        public void DeletingThePreferredFactPrefersTheOtherOfItsType()
        {
            Clan clan = new Clan();
            IFact first = clan.Facts.Create(FactTypeID.Birth, null, null, null);
            IFact second = clan.Facts.Create(FactTypeID.Birth, null, null, null);

            clan.Facts.Delete(first);

            Assert.Same(second, clan.Facts.GetPreferred(FactTypeID.Birth));
        }

        // Job: a person's facts are listed birth and christening first and marriage last.
        [Fact]
        public void FactTypesSortInLifeOrder()
        {
            List<FactTypeID> ids = new List<FactTypeID> { FactTypeID.Marriage, FactTypeID.Death, FactTypeID.Christening, FactTypeID.Birth };

            ids.Sort(new ChronologicalFactTypeComparer());

            Assert.Equal(new FactTypeID[] { FactTypeID.Birth, FactTypeID.Christening, FactTypeID.Death, FactTypeID.Marriage }, ids);
        }

        // The data checker's ages: signed from begin to end, borrowing a month's days, or from
        // the earlier date when absolute.
        [Fact]
        public void AgeCountsYearsMonthsAndDaysBothWays()
        {
            SDNDate birth = (SDNDate)SharedDate.CreateInstance(SDNDate.Encode(1900, 1, 31));
            SDNDate later = (SDNDate)SharedDate.CreateInstance(SDNDate.Encode(1910, 3, 1));

            Age age = new Age(birth, later, false);
            Assert.True(age.WasCalculated);
            Assert.Equal(new[] { 10, 1, 1 }, new[] { age.Years, age.Months, age.Days });

            Assert.Equal(-10, new Age(later, birth, false).Years);
            Assert.Equal(10, new Age(later, birth, true).Years);
        }
    }
}
