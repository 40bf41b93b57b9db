// A stand-in for Library.Forms.SortableBindingList<T>, written from its caller (Form1.DisplayPlayers
// binds a team's players to a grid): a binding list that a DataGridView sorts by the clicked
// column.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Library.Forms
{
    /// <summary>
    /// Lets a DataGridView sort the bound items by a clicked column. ApplySortCore reorders the
    /// wrapped list in place with a stable sort, then raises a Reset so the grid redraws. Nulls
    /// come first when ascending, values of the same IComparable type are compared with CompareTo,
    /// and all others are compared as current-culture text.
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        private bool isSorted;
        private PropertyDescriptor sortProperty;
        private ListSortDirection sortDirection = ListSortDirection.Ascending;

        public SortableBindingList(List<T> list) : base(list)
        {
        }

        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        protected override bool IsSortedCore
        {
            get { return isSorted; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return sortProperty; }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get { return sortDirection; }
        }

        /// <summary>
        /// Orders the items by the property's values (nulls first); values that are not
        /// IComparable are compared as text.
        /// </summary>
        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            List<T> items = (List<T>)Items;
            Comparison<T> compare = (a, b) => CompareValues(prop.GetValue(a), prop.GetValue(b));
            List<T> sorted = direction == ListSortDirection.Ascending
                ? items.OrderBy(x => x, Comparer<T>.Create(compare)).ToList()
                : items.OrderByDescending(x => x, Comparer<T>.Create(compare)).ToList();
            items.Clear();
            items.AddRange(sorted);

            sortProperty = prop;
            sortDirection = direction;
            isSorted = true;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            isSorted = false;
            sortProperty = null;
        }

        private static int CompareValues(object x, object y)
        {
            if (x == null)
            {
                return y == null ? 0 : -1;
            }
            if (y == null)
            {
                return 1;
            }
            if (x is IComparable && x.GetType() == y.GetType())
            {
                return ((IComparable)x).CompareTo(y);
            }
            return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
        }
    }
}
