/*
 * A thread-safe store for laid-out item renderers keyed by layout id, plus a set of item ids whose
 * layout is empty. Each collection has its own lock, so the two can be used from different threads
 * at once.
 */
using System.Collections.Generic;

namespace FTM.Reports {
    public class LayoutsContainer {
        HashSet<int> _emptyLayouts;
        Dictionary<string, SerializableRenderer> _layouts;

        internal LayoutsContainer() {
            _emptyLayouts = new HashSet<int>();
            _layouts = new Dictionary<string, SerializableRenderer>();
        }

        internal void Clear() {
            lock(_emptyLayouts) {
                _emptyLayouts.Clear();
            }

            lock(_layouts) {
                _layouts.Clear();
            }
        }

        internal void AddEmptyItemLayout(int itemId) {
            lock(_emptyLayouts) {
                _emptyLayouts.Add(itemId);
            }
        }

        internal bool IsItemLayoutEmpty(int id) {
            lock(_emptyLayouts) {
                return _emptyLayouts.Contains(id);
            }
        }

        /// <summary>
        /// The first renderer added for an id wins; a later one with the same LayoutId is ignored.
        /// </summary>
        internal void Add(SerializableRenderer layout) {
            lock(_layouts) {
                if(_layouts.TryGetValue(layout.LayoutId, out SerializableRenderer _)) {
                    return;
                }
                _layouts.Add(layout.LayoutId, layout);
            }
        }

        /// <summary>
        /// Returns null for an unknown id, which callers must handle.
        /// </summary>
        public SerializableRenderer LayoutWithId(string id) {
            lock(_layouts) {
                if(_layouts.TryGetValue(id, out SerializableRenderer layout)) {
                    return layout;
                }
            }
            return null;
        }
    }
}
