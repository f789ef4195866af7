/*
 * An ObservableCollection that adds, removes or replaces many items while raising one Reset
 * notification instead of one event per item. Changes go straight to the inner Items list, so the
 * base class's per-item CollectionChanged and its Count or indexer PropertyChanged events are not
 * raised.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace BusinessLayers.Collections
{
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public ObservableRangeCollection() : base() { }

        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection) { }

        /// <summary>
        /// A null argument throws before any change is made.
        /// </summary>
        public void AddRange(IEnumerable<T> collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");

            foreach (var i in collection)
                Items.Add(i);

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void FireChange()
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Each item removes only its first occurrence; items that are not present are ignored.
        /// </summary>
        public void RemoveRange(IEnumerable<T> collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");

            foreach (var i in collection)
                Items.Remove(i);

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Raises no CollectionChanged event at all; FireChange sends the Reset that bound views
        /// use to reread the list.
        /// </summary>
        public void Remove(Predicate<T> match)
        {
            var discovered = this.Items.Where(elem => match(elem)).ToList();
            discovered.ForEach(elem => Items.Remove(elem));
        }

        /// <summary>
        /// Leaves the collection holding exactly this one item.
        /// </summary>
        public void Replace(T item)
        {
            ReplaceRange(new T[] { item });
        }

        /// <summary>
        /// The null check runs before Clear, so a null argument leaves the contents intact.
        /// </summary>
        public void ReplaceRange(IEnumerable<T> collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");

            Items.Clear();
            foreach (var i in collection)
                Items.Add(i);

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }

}
