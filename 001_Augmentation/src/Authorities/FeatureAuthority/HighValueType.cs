/*
 * Byte codes naming kinds of high value data, numbered 0 to 14, with Other set apart at 255.
 */
namespace Augmentation.Authorities.FeatureAuthority
{
    public enum HighValueType : byte
    {
        Race=0,
        Ethnicity=1,
        Gender=2,
        MaritalStatus=3,
        Relation=4,
        Occupation=5,
        Religion=6,
        CauseOfDeath=7,
        MilitaryRank=8,
        Airline=9,
        Airport=10,
        Vessel=11,
        Head=12,
        Event=13,
        Nationality=14,
        Other=255
    }

}
