// Stand-in for the UI extension sites of the composite UI application block
// (Microsoft.Practices.CompositeUI.UIElements): named places (menus, tool strips, menu positions)
// where modules add their items. Written from the callers in this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.Practices.CompositeUI.UIElements
{
    /// <summary>Adds elements to one UI element and removes them again.</summary>
    public interface IUIElementAdapter
    {
        object Add(object uiElement);
        void Remove(object uiElement);
    }

    /// <summary>
    /// Adapter over WinForms elements: a tool strip or item collection takes the element at its end;
    /// a drop-down item takes it in its drop-down; any other tool strip item is a position mark and
    /// the elements go after it, in the order added; a plain control takes a child control.
    /// </summary>
    public class WinFormsUIElementAdapter : IUIElementAdapter
    {
        readonly object _site;
        int _inserted;

        public WinFormsUIElementAdapter(object site)
        {
            _site = site;
        }

        public object Add(object uiElement)
        {
            switch (_site)
            {
                case ToolStrip strip:
                    strip.Items.Add((ToolStripItem)uiElement);
                    break;
                case ToolStripItemCollection items:
                    items.Add((ToolStripItem)uiElement);
                    break;
                case ToolStripDropDownItem dropDown:
                    dropDown.DropDownItems.Add((ToolStripItem)uiElement);
                    break;
                case ToolStripItem mark when mark.Owner != null:
                    int index = mark.Owner.Items.IndexOf(mark);
                    mark.Owner.Items.Insert(index + 1 + _inserted, (ToolStripItem)uiElement);
                    _inserted++;
                    break;
                case Control control:
                    control.Controls.Add((Control)uiElement);
                    break;
                default:
                    throw new NotSupportedException("No adapter for " + _site?.GetType().FullName);
            }
            return uiElement;
        }

        public void Remove(object uiElement)
        {
            if (uiElement is ToolStripItem item)
            {
                if (item.Owner != null)
                {
                    if (_site is ToolStripItem mark && ReferenceEquals(mark.Owner, item.Owner) && _inserted > 0)
                        _inserted--;
                    item.Owner.Items.Remove(item);
                }
            }
            else if (uiElement is Control control)
                control.Parent?.Controls.Remove(control);
        }
    }

    public class UIExtensionSite : IEnumerable<object>
    {
        readonly IUIElementAdapter _adapter;
        readonly List<object> _elements = new List<object>();

        public UIExtensionSite(IUIElementAdapter adapter)
        {
            _adapter = adapter;
        }

        public int Count => _elements.Count;

        public TElement Add<TElement>(TElement uiElement)
        {
            _adapter.Add(uiElement);
            _elements.Add(uiElement);
            return uiElement;
        }

        public bool Contains(object uiElement) => _elements.Contains(uiElement);

        public void Remove(object uiElement)
        {
            if (_elements.Remove(uiElement))
                _adapter.Remove(uiElement);
        }

        public void Clear()
        {
            foreach (object e in _elements.ToArray())
                Remove(e);
        }

        public IEnumerator<object> GetEnumerator() => _elements.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Sites by name; a name not registered here is looked up in the parent WorkItems.</summary>
    public class UIExtensionSiteCollection
    {
        readonly WorkItem _owner;
        readonly Dictionary<string, UIExtensionSite> _sites = new Dictionary<string, UIExtensionSite>();

        internal UIExtensionSiteCollection(WorkItem owner)
        {
            _owner = owner;
        }

        public UIExtensionSite this[string siteName]
        {
            get
            {
                for (WorkItem wi = _owner; wi != null; wi = wi.Parent)
                    if (wi.UIExtensionSites._sites.TryGetValue(siteName, out UIExtensionSite site))
                        return site;
                throw new KeyNotFoundException("No UI extension site named " + siteName);
            }
        }

        public bool Contains(string siteName)
        {
            for (WorkItem wi = _owner; wi != null; wi = wi.Parent)
                if (wi.UIExtensionSites._sites.ContainsKey(siteName))
                    return true;
            return false;
        }

        public void RegisterSite(string siteName, object uiElement)
        {
            RegisterSite(siteName, uiElement as IUIElementAdapter ?? new WinFormsUIElementAdapter(uiElement));
        }

        public void RegisterSite(string siteName, IUIElementAdapter adapter)
        {
            _sites.Add(siteName, new UIExtensionSite(adapter));
        }
    }
}
