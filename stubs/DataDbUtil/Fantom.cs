// Stand-in for FTM.Data.DB.Util.Fantom, the class the tree-file code loads by path from
// x64/ or x86/FTM.Data.DB.Util.dll (DbUtil.GetF) to get the key of a tree file.
namespace FTM.Data.DB.Util
{
    public class Fantom
    {
        /// <summary>
        /// No key: tree files are created and opened without a password.
        /// </summary>
        public string GetFantomByID(int id)
        {
            return null;
        }
    }
}
