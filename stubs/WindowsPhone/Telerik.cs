// Stand-in for Telerik's RadControls for Windows Phone (Telerik.Windows.Controls, .Primitives, .Data):
// a virtualizing jump list that groups, sorts, realizes containers for the rows in view and recycles
// them on scrolling; the toggle switch; the busy indicator; the group and sort descriptors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.Primitives;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls.Primitives
{
    /// <summary>A row of a jump list's view: its data item and its group's key (null without grouping).</summary>
    public sealed class JumpListRow
    {
        public object Item { get; internal set; }
        public object Group { get; internal set; }
    }
}

namespace Telerik.Windows.Controls
{
    public class RadDataBoundListBoxItem : ContentControl
    {
    }

    public class ListBoxItemTapEventArgs : EventArgs
    {
        public RadDataBoundListBoxItem Item { get; internal set; }
    }

    public enum ItemState
    {
        Recycled
    }

    public class ItemStateChangedEventArgs : EventArgs
    {
        public ItemState State { get; internal set; }
        public object DataItem { get; internal set; }
    }

    public class RadJumpList : FrameworkElement
    {
        /// <summary>How many rows the list shows at once.</summary>
        internal const int InView = 10;

        private IEnumerable itemsSource;
        private readonly Dictionary<object, RadDataBoundListBoxItem> containers = new Dictionary<object, RadDataBoundListBoxItem>();

        internal List<JumpListRow> Rows = new List<JumpListRow>();
        internal int First;

        public Collection<GroupDescriptor> GroupDescriptors { get; } = new Collection<GroupDescriptor>();
        public Collection<SortDescriptor> SortDescriptors { get; } = new Collection<SortDescriptor>();
        public bool IsStickyHeaderEnabled { get; set; }
        public DataTemplate ItemTemplate { get; set; }
        public DataTemplate GroupHeaderTemplate { get; set; }
        public DataTemplate GroupPickerItemTemplate { get; set; }
        public object SelectedItem { get; set; }
        public event EventHandler<ListBoxItemTapEventArgs> ItemTap;
        public event EventHandler<ItemStateChangedEventArgs> ItemStateChanged;

        /// <summary>
        /// The view: the items grouped by the first group descriptor's key, groups in key order, ordered
        /// within by the sort descriptors (source order without descriptors); containers for the first
        /// rows, each raising ItemStateChanged (Recycled) for its item once made.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return itemsSource; }
            set
            {
                itemsSource = value;
                IEnumerable<object> items = value.Cast<object>();
                GroupDescriptor group = GroupDescriptors.FirstOrDefault();
                IOrderedEnumerable<object> ordered = group == null ? null : items.OrderBy(group.KeyOf);
                foreach (SortDescriptor sort in SortDescriptors)
                {
                    bool ascending = sort.SortMode == ListSortMode.Ascending;
                    ordered = ordered == null
                        ? (ascending ? items.OrderBy(sort.KeyOf) : items.OrderByDescending(sort.KeyOf))
                        : (ascending ? ordered.ThenBy(sort.KeyOf) : ordered.ThenByDescending(sort.KeyOf));
                }
                Rows = (ordered ?? items).Select(i => new JumpListRow { Item = i, Group = group?.KeyOf(i) }).ToList();
                First = 0;
                containers.Clear();
                foreach (object item in ItemsInView())
                {
                    RadDataBoundListBoxItem container = new RadDataBoundListBoxItem { Content = ItemTemplate.LoadContent() };
                    container.DataContext = item;
                    containers.Add(item, container);
                    ItemStateChanged?.Invoke(this, new ItemStateChangedEventArgs { State = ItemState.Recycled, DataItem = item });
                }
            }
        }

        /// <summary>The item's realized container, or null when its row is not in view.</summary>
        public FrameworkElement GetContainerForItem(object item)
        {
            RadDataBoundListBoxItem container;
            return containers.TryGetValue(item, out container) ? container : null;
        }

        internal IEnumerable<object> ItemsInView()
        {
            return Rows.Skip(First).Take(InView).Select(r => r.Item);
        }

        /// <summary>A tap on row (1 = the first row of the list) sets SelectedItem, then raises ItemTap.</summary>
        internal void Tap(int row)
        {
            object item = Rows[row - 1].Item;
            if (!containers.ContainsKey(item))
            {
                throw new InvalidOperationException("row " + row + " is not in view");
            }
            SelectedItem = item;
            ItemTap?.Invoke(this, new ListBoxItemTapEventArgs { Item = containers[item] });
        }

        /// <summary>Scrolls by rows; the containers of rows leaving the view go to rows coming in.</summary>
        internal void Scroll(int rows)
        {
            List<object> before = ItemsInView().ToList();
            First = Math.Max(0, Math.Min(First + rows, Rows.Count - InView));
            List<object> after = ItemsInView().ToList();
            List<object> leaving = before.Except(after).ToList();
            List<object> coming = after.Except(before).ToList();
            for (int i = 0; i < coming.Count; i++)
            {
                RadDataBoundListBoxItem container = containers[leaving[i]];
                containers.Remove(leaving[i]);
                containers.Add(coming[i], container);
                container.DataContext = coming[i];
                ItemStateChanged?.Invoke(this, new ItemStateChangedEventArgs { State = ItemState.Recycled, DataItem = coming[i] });
            }
        }
    }

    public class CheckedChangedEventArgs : EventArgs
    {
    }

    public class RadToggleSwitch : FrameworkElement
    {
        private bool? isChecked = false;

        public object Header { get; set; }
        public event EventHandler<CheckedChangedEventArgs> CheckedChanged;

        /// <summary>Every change raises CheckedChanged.</summary>
        public bool? IsChecked
        {
            get { return isChecked; }
            set
            {
                if (value != isChecked)
                {
                    isChecked = value;
                    CheckedChanged?.Invoke(this, new CheckedChangedEventArgs());
                }
            }
        }
    }

    public class RadBusyIndicator : ContentControl
    {
        public bool IsRunning { get; set; }
    }

    public static class ElementTreeHelper
    {
        /// <summary>Depth-first over the element's content: the first descendant of type T that meets the condition.</summary>
        public static T FindVisualDescendant<T>(this FrameworkElement element, Func<FrameworkElement, bool> condition) where T : class
        {
            foreach (FrameworkElement child in element.LogicalChildren)
            {
                T found = (condition(child) ? child as T : null) ?? child.FindVisualDescendant<T>(condition);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}

namespace Telerik.Windows.Data
{
    public enum ListSortMode
    {
        Ascending,
        Descending
    }

    public abstract class GroupDescriptor
    {
        internal abstract object KeyOf(object item);
    }

    public abstract class SortDescriptor
    {
        public ListSortMode SortMode { get; set; }

        internal abstract object KeyOf(object item);
    }

    public class GenericGroupDescriptor<T, K> : GroupDescriptor
    {
        public Func<T, K> KeySelector { get; set; }

        internal override object KeyOf(object item)
        {
            return KeySelector((T)item);
        }
    }

    public class GenericSortDescriptor<T, K> : SortDescriptor
    {
        public Func<T, K> KeySelector { get; set; }

        internal override object KeyOf(object item)
        {
            return KeySelector((T)item);
        }
    }
}
