/*
 * Keeps an observable list of selectable items with one chosen item, mirrored in SelectedIndex and
 * SelectedItem. Each item added or swapped in is wired through the collection-changed handler.
 * Setting an item's Selected to true then comes back through SelectableCollection_OnSelected,
 * which clears the others and records the index. Insert, Remove and Replace adjust the stored
 * index so it keeps pointing at a sensible item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Unity;

namespace SilverlightCoreClasses {
	public class SelectableCollection<T> : CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels.AuthenticatableObject,ISelectableCollection<T>
		where T : ISelectable
	{
		public delegate void OnUpdateIndex();
		private int selectedIndex;
		private ObservableCollection<T> items;
		/// <summary>
		/// Called only when the SelectedIndex setter actually changes the value; the SelectedItem
		/// setter and direct field writes do not call it.
		/// </summary>
		public OnUpdateIndex executeOnUpdate;

		public SelectableCollection(IUnityContainer unity, IEnumerable<T> items) {
			UnityContainer = unity;
			Initialize(items);
		}

		public SelectableCollection(IEnumerable<T> items)
		{
			Initialize(items);
		}

		private void Initialize(IEnumerable<T> items) {
			this.items = new ObservableCollection<T>();
			// The handler is attached before the items are copied in, so each initial item is
			// wired the same way as later ones.
			this.items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Items_CollectionChanged);
			if (items != null) {
				foreach (var item in items)
				{
					this.items.Add(item);
				}
				// The field already starts at 0, so this changes nothing; the next line does the
				// selection, which reaches the index through the item's OnSelected event.
				SelectedIndex = 0;
				if (this.items.Count > 0)
					this.items[0].Selected = true;
			}
			else
			{
				SelectedIndex = -1;
			}

		}

		void SelectableCollection_OnSelected(ISelectable obj)
		{
			// Deselection events, including those raised by the loop below, are ignored, so
			// clearing an item's Selected leaves the stored index as it was.
			if (obj.Selected)
			{
				foreach (var it in Items)
				{
					var its = it as ISelectable;
					if (its != obj)
						its.Selected = false;
				}
				SelectedItem = (T)obj;
			}
		}

		/// <summary>
		/// Only Add and Replace actions are handled, wiring each incoming item.
		/// </summary>
		private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
			{
				foreach (var newitem in e.NewItems)
				{
					InitItem(newitem as ISelectable);
				}
			}

			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Replace)
			{
				foreach (var newitem in e.NewItems)
				{
					InitItem(newitem as ISelectable);
				}
			}
		}

		/// <summary>
		/// Subscribes to the item's selection changes, records this collection as its owner, and
		/// lets the Unity container build up the item when one was given.
		/// </summary>
		private void InitItem(ISelectable item)
		{
			item.OnSelected += new Action<ISelectable>(SelectableCollection_OnSelected);
			item.OwnerList = this;
			if (this.UnityContainer != null)
            UnityContainer.BuildUp(item);			
		}

		/// <summary>
		/// Returns a new array on each call, so every use in the members below copies the list.
		/// </summary>
		public T[] Items
		{
			get { return items.ToArray(); }
		}

		public int SelectedIndex
		{
			get
			{
				return selectedIndex;
			}
			set
			{
				// Accepts -1 through Count-1 and ignores an unchanged value; for example, with
				// three items, setting 2 marks the third item selected, and its event deselects
				// the other two.
				if (selectedIndex != value && value >= -1 && value < Items.Length)
				{
					selectedIndex = value;
					// With -1 only the index changes; any item already selected keeps its flag.
					if (value > -1)
						Items[selectedIndex].Selected = true;
					NotifyPropertyChanged("SelectedIndex");

					if (executeOnUpdate != null)
						executeOnUpdate();
				}
			}
		}

		public T SelectedItem
		{
			get
			{
				if (selectedIndex == -1)
					return default(T);
				else
					return Items[selectedIndex];
			}
			set
			{
				if (value == null)
					selectedIndex = -1;
				else
				{
					// An item not in the list gives -1 here.
					selectedIndex = Array.IndexOf(Items, value);
					value.Selected = true;
				}
				NotifyPropertyChanged("SelectedItem");
				NotifyPropertyChanged("SelectedIndex");
			}
		}

		#region ISelectableCollection<T> Members

		public void Insert(int index, T item)
		{
			items.Insert(index, item);
			// Moving up keeps the selection on the same item, which has shifted one place, and
			// raises the notifications.
			if (SelectedIndex >= index)
			{
				// Example: selection at 2 and an insert at 1 moves it to 3; with nothing selected
				// (-1) the test fails for any valid index.
				SelectedIndex++;
			}
			NotifyPropertyChanged("Items");
		}

		public void Remove(T item)
		{
			// Both values are taken from the list as it was before removal.
			bool reselect = item.Equals(SelectedItem);
			int removedIndex = items.IndexOf(item);
			items.Remove(item);
			// A removed selected item moves the selection to the last item if the old index is now
			// past the end, else to the first; removing an earlier item shifts the index down one.
			if (reselect)
			{
				if (items.Count == 0)
					SelectedIndex = -1;
				else if (SelectedIndex >= items.Count)
					SelectedIndex = items.Count - 1;
				else
				{
					// Forcing -1 first makes the setter run even when the index was already 0. For
					// example, removing selected a from a, b, c leaves b selected.
					selectedIndex = -1;
					SelectedIndex = 0;
				}
			}
			else if (removedIndex >= 0 && removedIndex < SelectedIndex)
				SelectedIndex--;
			NotifyPropertyChanged("Items");
		}

		#endregion

		#region ISelectableCollection<T> Members

		public void Replace(T oldItem, T newItem)
		{
			int index = items.IndexOf(oldItem);
			// The Replace action wires the new item; the stored index is kept, so a replaced
			// selected item is followed by the new one in SelectedItem.
			items[index] = newItem;
			NotifyPropertyChanged("Items");
			if (index == SelectedIndex)
				NotifyPropertyChanged("SelectedItem");
		}

		#endregion

	}
}
