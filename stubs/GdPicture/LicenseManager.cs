// Stand-in for the GdPicture imaging library's licence manager. The stand-in holds no licence
// and verifies no key: RegisterKEY accepts nothing.
namespace GdPicture9
{
    public class LicenseManager
    {
        public bool RegisterKEY(string key)
        {
            return false;
        }
    }
}
