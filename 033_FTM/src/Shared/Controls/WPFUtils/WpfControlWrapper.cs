using System.Windows;
using System.Windows.Forms;

namespace FTM.Shared.Controls.WPFUtils
{
    /// <summary>
    /// A WPF-side object (it can hold dependency properties) that shows itself on a WinForms form
    /// through the control it hosts; it converts to that control, so it can be added to a form.
    /// </summary>
    public abstract class WpfControlWrapper : DependencyObject
    {
        public virtual bool Visible
        {
            get { return ToControl().Visible; }
            set { ToControl().Visible = value; }
        }

        private object _content;

        /// <summary>
        /// The WPF content; it is shown in the hosted control when that is an ElementHost.
        /// </summary>
        public object Content
        {
            get { return _content; }
            set
            {
                _content = value;
                if (ToControl() is System.Windows.Forms.Integration.ElementHost host && value is UIElement element)
                    host.Child = element;
            }
        }

        public object Tag { get; set; }

        public string Name
        {
            get { return ToControl().Name; }
            set { ToControl().Name = value; }
        }

        public DockStyle Dock
        {
            get { return ToControl().Dock; }
            set { ToControl().Dock = value; }
        }

        public void Focus()
        {
            ToControl()?.Focus();
        }

        protected abstract Control ToControl();

        /// <summary>
        /// A null wrapper gives a null control.
        /// </summary>
        public static implicit operator Control(WpfControlWrapper wrapper)
        {
            return wrapper?.ToControl();
        }
    }
}
