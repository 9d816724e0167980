// Stand-in for the window workspace of the smart-client library
// (Microsoft.Practices.SmartClient.Library.Workspaces): smart parts shown in their own forms,
// modal or not, with form properties set from WindowSmartPartInfo.Keys. Written from the callers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace Microsoft.Practices.SmartClient.Library.Workspaces
{
    /// <summary>Window smart-part info with extra form properties by name (for example "AcceptButton").</summary>
    public class WindowSmartPartInfo : Microsoft.Practices.CompositeUI.WinForms.WindowSmartPartInfo
    {
        public Dictionary<string, object> Keys { get; } = new Dictionary<string, object>();
    }

    /// <summary>
    /// Shows each smart part in its own form. A modal one is shown with ShowDialog (Show returns
    /// when the form closes); closing the form removes the smart part from the workspace without
    /// disposing it.
    /// </summary>
    public class WindowWorkspace : IWorkspace
    {
        readonly Dictionary<Control, Form> _windows = new Dictionary<Control, Form>();
        readonly IWin32Window _owner;
        Control _active;

        public WindowWorkspace()
        {
        }

        public WindowWorkspace(IWin32Window owner)
        {
            _owner = owner;
        }

        public object ActiveSmartPart => _active;

        public ReadOnlyCollection<object> SmartParts => new ReadOnlyCollection<object>(_windows.Keys.Cast<object>().ToList());

        public event EventHandler<WorkspaceEventArgs> SmartPartActivated;
        public event EventHandler<WorkspaceCancelEventArgs> SmartPartClosing;

        public void Show(object smartPart)
        {
            Show(smartPart, null);
        }

        public void Show(object smartPart, ISmartPartInfo smartPartInfo)
        {
            Control control = smartPart as Control ?? throw new ArgumentException("A window workspace shows controls only.");
            if (smartPartInfo == null && control is ISmartPartInfoProvider provider)
                smartPartInfo = provider.GetSmartPartInfo(typeof(WindowSmartPartInfo));
            if (_windows.TryGetValue(control, out Form existing))
            {
                existing.Activate();
                return;
            }

            var form = new Form();
            var info = smartPartInfo as Microsoft.Practices.CompositeUI.WinForms.WindowSmartPartInfo;
            form.Text = smartPartInfo?.Title ?? string.Empty;
            if (info != null)
            {
                form.ControlBox = info.ControlBox;
                form.MaximizeBox = info.MaximizeBox;
                form.MinimizeBox = info.MinimizeBox;
                if (info.Icon != null)
                    form.Icon = info.Icon;
                if (info.Location != Point.Empty)
                {
                    form.StartPosition = FormStartPosition.Manual;
                    form.Location = info.Location;
                }
            }
            Size size = control.Size;
            if (info != null && info.Width > 0) size.Width = info.Width;
            if (info != null && info.Height > 0) size.Height = info.Height;
            form.ClientSize = size;
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            if (smartPartInfo is WindowSmartPartInfo withKeys)
                foreach (var pair in withKeys.Keys)
                    SetFormProperty(form, pair.Key, pair.Value);

            _windows[control] = form;
            form.Activated += (s, e) => SetActive(control);
            form.FormClosing += (s, e) =>
            {
                var args = new WorkspaceCancelEventArgs(control);
                SmartPartClosing?.Invoke(this, args);
                e.Cancel = args.Cancel;
            };
            // A modal form keeps its smart part until ShowDialog returns: under Mono a button's
            // DialogResult closes the form before the button's Click handlers run.
            form.FormClosed += (s, e) => { if (!form.Modal) Release(control, form); };

            if (info != null && info.Modal)
            {
                IWin32Window owner = _owner ?? Form.ActiveForm ?? Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && !ReferenceEquals(f, form));
                try
                {
                    form.ShowDialog(owner);
                }
                finally
                {
                    // The smart part stays in its closed form after Show returns (callers read
                    // the form's DialogResult through Parent); the form goes when the part
                    // leaves it or is disposed.
                    _windows.Remove(control);
                    if (ReferenceEquals(_active, control))
                        _active = null;
                    control.ParentChanged += (s, e) => { if (!ReferenceEquals(control.Parent, form)) form.Dispose(); };
                    control.Disposed += (s, e) => form.Dispose();
                }
            }
            else
            {
                form.Show(_owner);
            }
        }

        /// <summary>Sets a form property named by the key, else the property whose type has that name.</summary>
        static void SetFormProperty(Form form, string key, object value)
        {
            PropertyInfo[] props = typeof(Form).GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.CanWrite).ToArray();
            PropertyInfo prop = props.FirstOrDefault(p => string.Equals(p.Name, key, StringComparison.OrdinalIgnoreCase))
                ?? props.FirstOrDefault(p => p.PropertyType.Name == key);
            if (prop != null && (value == null || prop.PropertyType.IsInstanceOfType(value)))
                prop.SetValue(form, value, null);
        }

        void SetActive(Control control)
        {
            _active = control;
            SmartPartActivated?.Invoke(this, new WorkspaceEventArgs(control));
        }

        void Release(Control control, Form form)
        {
            if (!_windows.Remove(control))
                return;
            if (ReferenceEquals(control.Parent, form))
                form.Controls.Remove(control);
            if (ReferenceEquals(_active, control))
                _active = null;
        }

        public void Activate(object smartPart)
        {
            if (smartPart is Control c && _windows.TryGetValue(c, out Form form))
                form.Activate();
        }

        public void Hide(object smartPart)
        {
            if (smartPart is Control c && _windows.TryGetValue(c, out Form form))
                form.Hide();
        }

        public void Close(object smartPart)
        {
            if (smartPart is Control c && _windows.TryGetValue(c, out Form form))
                form.Close();
        }
    }
}
