/*
 * Defines an internal type with only an empty parameterless constructor.
 */
namespace FTM.UI.PublishModule.ReportsWPF.Individual
{
    internal class IndividualItemPrototype
    {
        public IndividualItemPrototype()
        {
        }
    }
}
