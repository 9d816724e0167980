using System.Drawing;
using FTM.Charting.Shared.Containers.EventArgs;

namespace FTM.UI.PublishModule.Views.Controls
{
	/// <summary>
	/// Used to contain the persistable scroller state and is passed to the listeners when scrolled
	/// </summary>
    public class ScrollsterEventArgs : StringDictionaryEventArgs
	{
		// The scroll value within the scroll range...
        protected Point scrollValue;

		/// <summary>
		/// Point is a struct, so the args keep a copy of the value taken at scroll time.
		/// </summary>
		public ScrollsterEventArgs(Point scrollValue)
		{ 
			this.scrollValue = scrollValue;
		}

        public Point ScrollValue
        {
            get { return scrollValue; }
        }
	}
}
