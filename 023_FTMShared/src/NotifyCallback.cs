using Newtonsoft.Json.Linq;
using System.Windows.Forms;

namespace FTM.Shared {
    // Lets the browser notify the FTM application of events happening
    public delegate string CallBack(int Id, System.IntPtr Parm, System.IntPtr Parm2);
}
