/*
 * Contract for a list that can insert, replace and remove selectable items.
 */
namespace SilverlightCoreClasses {
	public interface ISelectableCollection<T> where T : ISelectable
	{
		void Insert(int index, T item);
		void Replace(T oldItem, T newItem);
		void Remove(T item);
	}
}
