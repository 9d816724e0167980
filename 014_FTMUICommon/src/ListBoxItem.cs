/*
 * Wraps a fact type so a list control can hold it, displaying its text and handing the fact type
 * back.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Threading;

using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common {
    internal class ListBoxItem {
        private IFactType _factType;
        public IFactType IFactType {
            get { return _factType; }
        }

        public ListBoxItem(IFactType ft) {
            _factType = ft;
        }

        public override string ToString() {
            // Calling this throws if the item was built with null.
            return _factType.ToString();
        }
    }
}
