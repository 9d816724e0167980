using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.Reports
{
    /// <summary>
    /// Writes a person's name as NameStringGenerator does, between the bold markers the ancestor
    /// report's FormatNames turns into bold text.
    /// </summary>
    public class BoldTextNameStringGenerator : NameStringGenerator
    {
        public BoldTextNameStringGenerator(bool privatize, IncludedItemOptions nameOptions)
            : base(privatize, nameOptions)
        {
        }

        public override string GetFormattedPersonName(IPerson person)
        {
            return "<BldNmLft>" + base.GetFormattedPersonName(person) + "</BldNmRt>";
        }
    }

    /// <summary>
    /// Makes the name generator of a kind of name (plain or bold) with the report's privacy and
    /// name options.
    /// </summary>
    public class NameStringGeneratorFactory
    {
        public enum NameStringType
        {
            Name,
            BoldName
        }

        private readonly bool _privatize;
        private readonly IncludedItemOptions _nameOptions;

        public NameStringGeneratorFactory(bool privatize, IncludedItemOptions nameOptions)
        {
            _privatize = privatize;
            _nameOptions = nameOptions;
        }

        public NameStringGenerator GetNameStringGeneratorForNameType(NameStringType nameStringType)
        {
            return nameStringType == NameStringType.BoldName
                ? new BoldTextNameStringGenerator(_privatize, _nameOptions)
                : new NameStringGenerator(_privatize, _nameOptions);
        }
    }
}
