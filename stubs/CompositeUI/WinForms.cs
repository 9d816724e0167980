// Stand-in for the WinForms layer of the composite UI application block
// (Microsoft.Practices.CompositeUI.WinForms): the deck and tab workspaces, window and tab smart-part
// info and the form-shell application. Written from the callers in this project.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace Microsoft.Practices.CompositeUI.WinForms
{
    /// <summary>
    /// Shows its smart parts stacked, filling the workspace; the one shown or activated last is on
    /// top and is the active smart part.
    /// </summary>
    public class DeckWorkspace : Control, IWorkspace
    {
        readonly List<Control> _smartParts = new List<Control>();
        Control _active;

        public DeckWorkspace()
        {
            ControlRemoved += (s, e) => Forget(e.Control);
        }

        public object ActiveSmartPart => _active;

        public ReadOnlyCollection<object> SmartParts => new ReadOnlyCollection<object>(_smartParts.Cast<object>().ToList());

        public event EventHandler<WorkspaceEventArgs> SmartPartActivated;
        public event EventHandler<WorkspaceCancelEventArgs> SmartPartClosing;

        public void Show(object smartPart)
        {
            Show(smartPart, null);
        }

        public void Show(object smartPart, ISmartPartInfo smartPartInfo)
        {
            Control control = AsControl(smartPart);
            if (!_smartParts.Contains(control))
            {
                _smartParts.Add(control);
                control.Dock = DockStyle.Fill;
                Controls.Add(control);
            }
            control.Visible = true;
            Activate(control);
        }

        public void Activate(object smartPart)
        {
            Control control = AsControl(smartPart);
            if (!_smartParts.Contains(control))
                return;
            control.BringToFront();
            _active = control;
            SmartPartActivated?.Invoke(this, new WorkspaceEventArgs(control));
        }

        public void Hide(object smartPart)
        {
            Control control = AsControl(smartPart);
            if (!_smartParts.Contains(control))
                return;
            control.SendToBack();
            if (ReferenceEquals(_active, control))
                ActivateTop(control);
        }

        public void Close(object smartPart)
        {
            Control control = AsControl(smartPart);
            if (!_smartParts.Contains(control))
                return;
            var args = new WorkspaceCancelEventArgs(control);
            SmartPartClosing?.Invoke(this, args);
            if (args.Cancel)
                return;
            Controls.Remove(control);
            Forget(control);
        }

        void Forget(Control control)
        {
            if (!_smartParts.Remove(control))
                return;
            if (ReferenceEquals(_active, control))
                ActivateTop(null);
        }

        void ActivateTop(Control except)
        {
            Control top = Controls.Cast<Control>().FirstOrDefault(c => _smartParts.Contains(c) && !ReferenceEquals(c, except));
            _active = top;
            if (top != null)
                SmartPartActivated?.Invoke(this, new WorkspaceEventArgs(top));
        }

        static Control AsControl(object smartPart)
        {
            return smartPart as Control ?? throw new ArgumentException("A deck workspace shows controls only.");
        }
    }

    /// <summary>How a tab workspace shows a smart part: the tab's title, and whether showing it selects it.</summary>
    public class TabSmartPartInfo : SmartPartInfo
    {
        public bool ActivateTab { get; set; } = true;
    }

    /// <summary>Shows each smart part on its own tab page, titled from its smart-part info.</summary>
    public class TabWorkspace : TabControl, IWorkspace
    {
        readonly Dictionary<Control, TabPage> _pages = new Dictionary<Control, TabPage>();

        public TabWorkspace()
        {
            SelectedIndexChanged += (s, e) =>
            {
                if (SelectedTab != null && SelectedTab.Controls.Count > 0)
                    SmartPartActivated?.Invoke(this, new WorkspaceEventArgs(SelectedTab.Controls[0]));
            };
        }

        public object ActiveSmartPart => SelectedTab != null && SelectedTab.Controls.Count > 0 ? SelectedTab.Controls[0] : null;

        public ReadOnlyCollection<object> SmartParts => new ReadOnlyCollection<object>(_pages.Keys.Cast<object>().ToList());

        public event EventHandler<WorkspaceEventArgs> SmartPartActivated;
        public event EventHandler<WorkspaceCancelEventArgs> SmartPartClosing;

        public void Show(object smartPart)
        {
            Show(smartPart, (smartPart as ISmartPartInfoProvider)?.GetSmartPartInfo(typeof(TabSmartPartInfo)));
        }

        public void Show(object smartPart, ISmartPartInfo smartPartInfo)
        {
            Control control = smartPart as Control ?? throw new ArgumentException("A tab workspace shows controls only.");
            if (!_pages.TryGetValue(control, out TabPage page))
            {
                page = new TabPage(smartPartInfo?.Title ?? control.Name) { ToolTipText = smartPartInfo?.Description };
                control.Dock = DockStyle.Fill;
                page.Controls.Add(control);
                _pages.Add(control, page);
                TabPages.Add(page);
            }
            if ((smartPartInfo as TabSmartPartInfo)?.ActivateTab ?? true)
                Activate(control);
        }

        public void Activate(object smartPart)
        {
            if (smartPart is Control control && _pages.TryGetValue(control, out TabPage page))
                SelectedTab = page;
        }

        public void Hide(object smartPart)
        {
        }

        public void Close(object smartPart)
        {
            if (!(smartPart is Control control) || !_pages.TryGetValue(control, out TabPage page))
                return;
            var args = new WorkspaceCancelEventArgs(control);
            SmartPartClosing?.Invoke(this, args);
            if (args.Cancel)
                return;
            page.Controls.Remove(control);
            TabPages.Remove(page);
            _pages.Remove(control);
        }
    }

    /// <summary>How a window workspace shows a smart part in its own form.</summary>
    public class WindowSmartPartInfo : SmartPartInfo
    {
        public WindowSmartPartInfo()
        {
            ControlBox = true;
            MaximizeBox = true;
            MinimizeBox = true;
        }

        public bool Modal { get; set; }
        public bool ControlBox { get; set; }
        public bool MaximizeBox { get; set; }
        public bool MinimizeBox { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public Point Location { get; set; }
        public Icon Icon { get; set; }
    }

    /// <summary>A CAB application whose shell is a form; Start runs the form's message loop.</summary>
    public abstract class FormShellApplication<TWorkItem, TShell> : CabShellApplication<TWorkItem, TShell>
        where TWorkItem : WorkItem, new()
        where TShell : Form
    {
        protected override void Start()
        {
            Application.Run(Shell);
        }
    }
}
