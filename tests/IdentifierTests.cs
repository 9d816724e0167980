using System;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The shared identifiers' order, which sorted lists of people, media and tags rely on.
    /// </summary>
    public class IdentifierTests
    {
        // No person (number 0) and a person keyed by a Guid are told apart, in the same order
        // both ways; so are no media item or tag and one keyed by text.
        [Fact]
        public void NumberZeroAndATextKeySortTheSameWayBothWays()
        {
            PersonID none = PersonID.None, keyed = Guid.NewGuid();
            MediaID noMedia = MediaID.None, textMedia = "photo-a";
            TagID noTag = TagID.None, textTag = "family";

            Assert.True(none.CompareTo(keyed) < 0);
            Assert.True(keyed.CompareTo(none) > 0);
            Assert.True(noMedia.CompareTo(textMedia) < 0);
            Assert.True(textMedia.CompareTo(noMedia) > 0);
            Assert.True(noTag.CompareTo(textTag) < 0);
            Assert.True(textTag.CompareTo(noTag) > 0);
        }
    }
}
