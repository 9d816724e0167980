/*
 * Maps the shared Sex enum to and from a Gender object, using null for unknown sex.
 */
using Fenbera.PersonModel;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Translators;
using SexENum = TaldaTor.Shared.Interfaces.Sex;

namespace WebServiceProxies.FamilySearch
{
    internal class SexTranslator : EntityMapperTranslator<SexENum, Gender>
    {
        protected override Gender BusinessToOther(IEntityTranslatorService service, SexENum value)
        {
            if (value.Equals(SexENum.Unknown))
            {
                return null;
            }

            // Every non-Unknown value other than Male is written as Female.
            return new Gender() { Value = value.Equals(SexENum.Male) ? GenderEnum.Male : GenderEnum.Female };
        }

        protected override SexENum OtherToBusiness(IEntityTranslatorService service, Gender value)
        {
            if (value == null)
            {
                return SexENum.Unknown;
            }
            else if (value.Value != GenderEnum.Male)
            {
                return SexENum.Female;
            }

            return SexENum.Male;
        }
    }
}
