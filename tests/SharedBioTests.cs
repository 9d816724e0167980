using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// FTM.Shared: a person's facts written as biography sentences (PersonBioFormatInfo with
    /// BioSentenceFormatInfo), with the person's name and the dates and places of the facts.
    /// </summary>
    public class SharedBioSentenceTests
    {
        private class TestFactType : IFactType
        {
            public TestFactType(FactTypeID id) { ID = id; }
            public FactTypeID ID { get; }
            public FactTypeInfo Info { get; set; } = FactTypeInfo.PersonTDP;
            public string Name => ID.ToString();
            public string Label { get; set; }
            public string ShortLabel { get; set; }
            public string AbbreviatedLabel { get; set; }
            public string SentenceFormat { get; set; }
            public FormatInfo Formatter { get; set; }
            public string ToString(string format) => Name;
            public string ToString(IFormatProvider formatProvider) => Name;
            public string ToString(string format, IFormatProvider formatProvider) => Name;
        }

        private class TestFact : IFact, IOwned
        {
            public TestFact(FactTypeID type, IDate date, IPlace place) { Type = new TestFactType(type); Date = date; Place = place; }
            public FactID ID { get; } = (FactID)Guid.NewGuid().ToString();
            public string Text { get; set; }
            public IFactType Type { get; }
            public IDate Date { get; set; }
            public IPlace Place { get; set; }
            public bool IsPrivate { get; set; }
            public bool IsPreferred => true;
            public bool HasAttachments => false;
            public object Owner => null;
            public bool Equals(IFact other) => ReferenceEquals(this, other);
            public FormatInfo Formatter { get; set; } = FactFormatInfo.Default;
            public override string ToString() => ToString(null, null);
            public string ToString(string format) => ToString(format, null);
            public string ToString(IFormatProvider formatProvider) => ToString(null, formatProvider);
            public string ToString(string format, IFormatProvider formatProvider)
            {
                var formatter = (ICustomFormatter)(formatProvider ?? Formatter).GetFormat(typeof(ICustomFormatter));
                return formatter.Format(format, this, formatProvider);
            }
        }

        /// <summary>
        /// A person answering only for its sex and name.
        /// </summary>
        private class PersonProxy : RealProxy
        {
            private readonly Sex _sex;
            private readonly IPersonName _name;
            private PersonProxy(Sex sex, IPersonName name) : base(typeof(IPerson)) { _sex = sex; _name = name; }
            public static IPerson Create(Sex sex, IPersonName name) => (IPerson)new PersonProxy(sex, name).GetTransparentProxy();
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result = call.MethodName == "get_Sex" ? (object)_sex
                    : call.MethodName == "get_Name" ? (object)_name
                    : throw new NotSupportedException(call.MethodName);
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        private static IDate Date(string text) => new DateAuthority().ParseDate(text);

        private static IPlace Place(string name) => new Place(new PlaceName(name), null, null, null);

        [Fact]
        public void BirthAndDeathReadAsSentencesWithTheModifierWordOnce()
        {
            var bio = new PersonBioFormatInfo();
            var ffi = new BioSentenceFormatInfo();
            IPerson john = PersonProxy.Create(Sex.Male, new PersonName("John", "Smith", null));
            IPerson mary = PersonProxy.Create(Sex.Female, new PersonName("Mary", "Jones", null));

            Assert.Equal("John Smith", john.Name.ToString());
            Assert.Equal("He was born on 12 Mar 1850 " + GlobalStrings.In + " Boston.",
                bio.FormatFact(ffi, new TestFact(FactTypeID.Birth, Date("12 Mar 1850"), Place("Boston")), john));
            // The sentence writes "about" itself: the date must not bring its own "Abt".
            Assert.Equal("She was born about 12 Mar 1850 " + GlobalStrings.In + " Boston.",
                bio.FormatFact(ffi, new TestFact(FactTypeID.Birth, Date("abt 12 Mar 1850"), Place("Boston")), mary));
            Assert.Equal("She died before 13 Jan 1900.",
                bio.FormatFact(ffi, new TestFact(FactTypeID.Death, Date("bef 13 Jan 1900"), null), mary));
        }
    }
}
