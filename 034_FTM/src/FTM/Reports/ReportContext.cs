/*
 * Holds report-wide settings: page size, margins, the data service and the items source, plus two
 * dirty flags. PropertyChanged is raised for page size and margin changes, and each such change
 * also marks the layout invalid. The flags are set by InvalidateItems and InvalidateLayout and
 * cleared only by their matching Set…Ok methods, which callers poll with the Get… methods.
 */
using System;
using System.ComponentModel;
using System.Windows;
using TaldaTor.Shared.Interfaces;

namespace FTM.Reports {
    public class ReportContext : INotifyPropertyChanged {
        public IDataService DataService { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        private object _itemsSource;
        internal event Action<ReportContext> ItemsSourceChanged;

        protected internal object ItemsSource {
            get => _itemsSource;

            set {
                // Object equality here is by reference, so assigning the same instance again does
                // not raise ItemsSourceChanged.
                if(_itemsSource == value) {
                    return;
                }

                _itemsSource = value;
                ItemsSourceChanged?.Invoke(this);
            }
        }

        protected internal virtual void Cleanup() { }

        public Size PageSize {
            get => _pageSize;

            set {
                const double EPS = 0.5;
                // Changes smaller than half a unit in both dimensions are ignored. Going from
                // 850×1100 to 850.3×1100 raises nothing and leaves the layout valid.
                if (Math.Abs(_pageSize.Width - value.Width) < EPS && Math.Abs(_pageSize.Height - value.Height) < EPS) {
                    return;
                }
                _pageSize = value;
                SignalProperty("PageSize");
                InvalidateLayout();
            }
        }
        private Size _pageSize = new Size(850, 1100);

        public Thickness PageMargins {
            get => _pageMargins;

            set {
                const double EPS = 0.5;
                // The same half-unit tolerance applies to each of the four margins. Only if one
                // side changes by at least 0.5 is the value stored, announced and the layout
                // invalidated.
                if (Math.Abs(_pageMargins.Left - value.Left) < EPS && Math.Abs(_pageMargins.Top - value.Top) < EPS &&
                    Math.Abs(_pageMargins.Right - value.Right) < EPS && Math.Abs(_pageMargins.Bottom - value.Bottom) < EPS) {
                    return;
                }
                _pageMargins = value;
                SignalProperty("PageMargins");
                InvalidateLayout();
            }
        }
        private Thickness _pageMargins = new Thickness(100, 50, 100, 50);

        protected ReportContext(IDataService ds) {
            DataService = ds;
        }

        protected void SignalProperty(string name) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public virtual bool SeparatorIsRequiredForItem(int itemId) => false;

        protected bool ItemsAreInvalid { get; private set; }
        protected bool LayoutIsInvalid { get; private set; }

        public bool GetItemsInvalidFlag() {
            return ItemsAreInvalid;
        }

        public void SetItemsInvalidFlagOk() {
            ItemsAreInvalid = false;
        }

        public bool GetLayoutInvalidFlag() {
            return LayoutIsInvalid;
        }

        public void SetLayouInvalidFlagOk() {
            LayoutIsInvalid = false;
        }

        public void InvalidateItems() {
            ItemsAreInvalid = true;
        }

        public void InvalidateLayout() {
            LayoutIsInvalid = true;
        }
    }
}
