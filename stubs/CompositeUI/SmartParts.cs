// Stand-in for the smart-part contracts of the composite UI application block
// (Microsoft.Practices.CompositeUI.SmartParts): the [SmartPart] mark, smart-part info and the
// workspace contract. Written from the callers in this project.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Microsoft.Practices.CompositeUI.SmartParts
{
    /// <summary>Marks a view; a marked child control is added to the WorkItem with its parent view.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class SmartPartAttribute : Attribute
    {
    }

    public interface ISmartPartInfo
    {
        string Title { get; set; }
        string Description { get; set; }
    }

    public class SmartPartInfo : ISmartPartInfo
    {
        public SmartPartInfo()
        {
        }

        public SmartPartInfo(string title, string description)
        {
            Title = title;
            Description = description;
        }

        public string Title { get; set; }
        public string Description { get; set; }
    }

    /// <summary>A smart part that describes how a workspace should show it.</summary>
    public interface ISmartPartInfoProvider
    {
        ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType);
    }

    public interface IWorkspace
    {
        object ActiveSmartPart { get; }
        ReadOnlyCollection<object> SmartParts { get; }
        void Show(object smartPart);
        void Show(object smartPart, ISmartPartInfo smartPartInfo);
        void Activate(object smartPart);
        void Hide(object smartPart);
        void Close(object smartPart);
        event EventHandler<WorkspaceEventArgs> SmartPartActivated;
        event EventHandler<WorkspaceCancelEventArgs> SmartPartClosing;
    }

    public class WorkspaceEventArgs : EventArgs
    {
        public WorkspaceEventArgs(object smartPart)
        {
            SmartPart = smartPart;
        }

        public object SmartPart { get; }
    }

    public class WorkspaceCancelEventArgs : CancelEventArgs
    {
        public WorkspaceCancelEventArgs(object smartPart)
        {
            SmartPart = smartPart;
        }

        public object SmartPart { get; }
    }
}
