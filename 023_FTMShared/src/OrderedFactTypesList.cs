using System.Collections.Generic;

namespace FTM.Shared {
    /// <summary>
    /// The fact types chosen for the people columns and fact menus, in the order they are shown.
    /// </summary>
    public class OrderedFactTypesList : List<OrderedFactTypeItem> {
    }

    /// <summary>
    /// A fact type ID with its place in the chosen order. The ID is kept as an int, the form menu
    /// items carry it in.
    /// </summary>
    public class OrderedFactTypeItem {
        public OrderedFactTypeItem(int id, int order) {
            ID = id;
            Order = order;
        }

        public int ID { get; }

        public int Order { get; }
    }
}
