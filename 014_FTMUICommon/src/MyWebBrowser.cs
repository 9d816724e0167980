using System.Drawing;
using System.Windows.Forms;

namespace FTM.UI.Common
{
    /// <summary>
    /// The browser control of the browser views: the framework's web browser, with the page's
    /// picture and script calls its views use.
    /// </summary>
    public class MyWebBrowser : WebBrowser
    {
        /// <summary>
        /// A picture of the control as it is drawn now.
        /// </summary>
        public Image ToImage()
        {
            var bitmap = new Bitmap(Width, Height);
            DrawToBitmap(bitmap, new Rectangle(0, 0, Width, Height));
            return bitmap;
        }

        /// <summary>
        /// Runs a function of the page's script; null when no page is loaded.
        /// </summary>
        public object InvokeScript(string scriptName, params object[] args)
        {
            return Document?.InvokeScript(scriptName, args);
        }
    }
}
