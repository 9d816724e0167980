using Augmentation.Authorities.DateAuthority;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;
using SharedDate = TaldaTor.Shared.Date;

namespace FTM.Tests
{
    public class CoreDateTests
    {
        // Job: a date with a modifier is encoded, read back and formatted.
        [Fact]
        public void AboutDateEncodesAndFormatsWithItsModifier()
        {
            SharedDate date = SharedDate.CreateInstance(SDNDate.Encode(1850, 3, 5, DateModifier.About));

            Assert.Equal(1850, date.Year);
            Assert.Equal(3, date.Month);
            Assert.Equal(5, date.Day);
            Assert.Equal(DateModifier.About, date.Modifier);
            Assert.Equal("Abt 05 Mar 1850", date.ToString("mod dd Mmm yyyy", new DateFormatInfo()));
        }

        // Job: a range keeps both ends through its codes and formats both.
        [Fact]
        public void RangeKeepsBothEndsAndFormatsThem()
        {
            SharedDate range = SharedDate.CreateInstance(SDNDate.Encode(1850, null, null), SDNDate.Encode(1860, 6, null));

            DateRange r = Assert.IsType<DateRange>(range);
            Assert.Equal(1850, r.Begin.Year);
            Assert.Null(r.Begin.Month);
            Assert.Equal(1860, r.End.Year);
            Assert.Equal(6, r.End.Month);
            Assert.Null(r.End.Day);
            string text = range.ToString("dd Mmm yyyy", new DateFormatInfo());
            Assert.EndsWith("1850 - Jun 1860", text);
        }

        // Missing parts leave out their field and its separator.
        [Fact]
        public void YearOnlyDateDropsMissingDayAndMonth()
        {
            SharedDate date = SharedDate.CreateInstance(SDNDate.Encode(1900, null, null, DateModifier.None));

            Assert.Null(date.Month);
            Assert.Null(date.Day);
            Assert.Equal("1900", date.ToString("mod dd-Mmmm-yyyy", new DateFormatInfo()));
        }

        // Year rules: double dates write old/new style years, years before 1 are BC or BCE.
        [Fact]
        public void DoubleDateAndAncientYearsFormat()
        {
            SharedDate doubleDate = SharedDate.CreateInstance(SDNDate.Encode(1751, 2, 10, DateModifier.DoubleDate));
            Assert.Equal("10 Feb 1750/51", doubleDate.ToString("dd Mmm yyyy", new DateFormatInfo()));

            SharedDate ancient = SharedDate.CreateInstance(SDNDate.Encode(-43, null, null));
            DateFormatInfo bce = new DateFormatInfo { CommonEra = true };
            Assert.StartsWith("44 ", ancient.ToString("yyyy", bce));
        }

        // Text and keyword dates have no day number; text dates carry no code.
        [Fact]
        public void TextAndKeywordDatesKeepTheirKind()
        {
            SharedDate text = SharedDate.CreateInstance("sometime in spring");
            Assert.Null(SharedDate.Encode(text));
            Assert.Equal("sometime in spring", text.ToString());

            SharedDate keyword = SharedDate.CreateInstance(KeywordDate.Encode(DateKeyword.Stillborn));
            Assert.Equal(DateKeyword.Stillborn, Assert.IsType<KeywordDate>(keyword).Keyword);
            Assert.Equal(uint.MaxValue, keyword.SortDate);
        }

        // Job: the date authority's parser reads free text, ISO and numeric dates.
        [Fact]
        public void ParserReadsWordAndIsoDates()
        {
            DateParser parser = new DateParser();

            Augmentation.Authorities.DateAuthority.Date words = parser.ParseInvariant("5 March 1850");
            Assert.Equal(1850, words.Year);
            Assert.Equal(3, words.Month);
            Assert.Equal(5, words.Day);

            Augmentation.Authorities.DateAuthority.Date iso = parser.ParseInvariant("1850-03-05");
            Assert.Equal(1850, iso.Year);
            Assert.Equal(3, iso.Month);
            Assert.Equal(5, iso.Day);
        }

        // A day/month/year whose middle number cannot be a month is read month-first.
        [Fact]
        public void ParserSwapsDayAndMonthWhenMonthIsOutOfRange()
        {
            bool swap;
            Augmentation.Authorities.DateAuthority.Date date = new DateParser().ParseInvariant("12/25/1850", out swap);

            Assert.True(swap);
            Assert.Equal(12, date.Month);
            Assert.Equal(25, date.Day);
        }
    }
}
