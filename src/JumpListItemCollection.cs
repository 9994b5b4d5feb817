/*
 * Keeps items in a private list behind ICollection and reports changes through
 * INotifyCollectionChanged. Add, a successful Remove, and Clear each raise the event; lookups and
 * enumeration go straight to the list.
 */
using Specialized = System.Collections.Specialized;

using System.Collections.Generic;
using IEnumerable = System.Collections.IEnumerable;

namespace c7
{
    class JumpListItemCollection<T> : ICollection<T>, Specialized.INotifyCollectionChanged{
        public event Specialized.NotifyCollectionChangedEventHandler CollectionChanged {
            add {cm+=value;}
            remove { cm -= value; }
        }

        public bool IsReadOnly { get; set; }
        List<T> items = new List<T>() ;
        /// <summary>
        /// Starts with an empty handler, so cm can be invoked without a null check even when nobody
        /// has subscribed.
        /// </summary>
        Specialized.NotifyCollectionChangedEventHandler cm = (a, b) => { };
        public int Count { get { return items.Count; } }

        public void Add(T item) { items.Add(item);
            cm(this, new Specialized.NotifyCollectionChangedEventArgs(Specialized.NotifyCollectionChangedAction.Add, item));
        }
        /// <summary>
        /// Raises a notification only when the list actually removed the item, and passes 0 as the
        /// changed item.
        /// </summary>
        public bool Remove(T item) {
            bool result = this.items.Remove(item);
            if (result) {
                cm(this, new Specialized.NotifyCollectionChangedEventArgs(Specialized.NotifyCollectionChangedAction.Remove, 0 ));
            }
            return result;
        }
        public void Clear() {
            items.Clear();
            // Reset is raised even when the list was already empty.
            cm(this, new Specialized.NotifyCollectionChangedEventArgs(Specialized.NotifyCollectionChangedAction.Reset));
        }

        public bool Contains(T item) { return items.Contains(item); }
        public void CopyTo(T[] array, int index) { items.CopyTo(array, index); }
        System.Collections.IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
        System.Collections.Generic.IEnumerator<T> IEnumerable<T>.GetEnumerator() { return items.GetEnumerator(); }
    }
}
