using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PlaceModule
{
    /// <summary>
    /// The person fact types the person-places tree sorts by: the vital events and the four
    /// temple ordinances (baptism, endowment, sealing to parents, sealing to spouse).
    /// </summary>
    internal enum PersonFactTypeID
    {
        Birth = FactTypeID.Birth,
        Death = FactTypeID.Death,
        Burial = FactTypeID.Burial,
        Baptism = FactTypeID.BaptismLds,
        Endowment = FactTypeID.EndowmentLds,
        Sealing = FactTypeID.SealToParentsLds,
        SealingSpouse = FactTypeID.SealToSpouseLds,
    }
}
