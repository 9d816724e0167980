/*
 * Keeps a places tree's nodes in an observable collection, shows them to callers as an interface
 * sequence, and raises property change notices by name or from a property lambda; subclasses
 * supply Shutdown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Collections.ObjectModel;

namespace VELBELIO.UI.PlaceModule.Views.PlacesTree
{
    public abstract class PlacesTreeBaseVM: INotifyPropertyChanged
    {
        public abstract void Shutdown();

        public IEnumerable<IPlacesTreeNode> Nodes { get { return _nodes; } }

        public int NodesCount { get { return _nodes.Count; } }

        public void ClearNodes()
        {
            _nodes.Clear();
        }

        protected ObservableCollection<PlacesTreeNode> _nodes = new ObservableCollection<PlacesTreeNode>();

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // Copying to a local keeps the null check and the call on the same delegate even if a
            // handler unsubscribes in between.
            PropertyChangedEventHandler handaler = PropertyChanged;
            if (handaler != null)
            {
                handaler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            // For () => Title the body is a member access, so "Title" is raised.
            var expression = property.Body as MemberExpression;
            RaisePropertyChanged(expression.Member.Name);
        }
    }
}
