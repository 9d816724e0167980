using System.Drawing;

namespace TaldaTor.Shared.Data
{
    /// <summary>
    /// The four colours of a four-colour ancestor scheme, one per grandparent line: father's
    /// father, father's mother, mother's father, mother's mother.
    /// </summary>
    public struct QuadColor
    {
        public QuadColor(Color fatherFather, Color fatherMother, Color motherFather, Color motherMother)
        {
            FatherFather = fatherFather;
            FatherMother = fatherMother;
            MotherFather = motherFather;
            MotherMother = motherMother;
        }

        public Color FatherFather { get; }
        public Color FatherMother { get; }
        public Color MotherFather { get; }
        public Color MotherMother { get; }
    }
}
