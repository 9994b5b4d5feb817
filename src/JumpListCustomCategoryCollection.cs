namespace c7
{
	using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;

	/// <summary>
	/// Raises CollectionChanged for its own adds, removals and clears. It also forwards the events
	/// of each added category and of that category's items.
	/// </summary>
	internal class JumpListCustomCategoryCollection : ICollection<JumpListCustomCategory>, INotifyCollectionChanged
	{
		/// <summary>
		/// The empty default handler lets the event be raised without a null check.
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged = (x, y) => { };
		public bool IsReadOnly { get; set; }
		private List<JumpListCustomCategory> categories = new List<JumpListCustomCategory>();

		/// <summary>
		/// Gets the number of custom categories.
		/// </summary>
		/// <value>The count.</value>
		public int Count
		{
			get { return this.categories.Count; }
		}

		/// <summary>
		/// Adds a custom category to the jump list.
		/// </summary>
		/// <param name="category">The category to add.</param>
		public void Add(JumpListCustomCategory category)
		{
			// Null categories are rejected before anything is stored or raised.
			if (category == null)
			{
				throw new ArgumentNullException("category");
			}

			this.categories.Add(category);
			this.CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, category));
			// Subscriptions are made only after the add has been announced.
			category.CollectionChanged += this.CollectionChanged;
			category.JumpListItems.CollectionChanged += this.CollectionChanged;
		}

		/// <summary>
		/// Removes a custom category fro the taskbar jump list.
		/// </summary>
		/// <param name="category">The category to remove.</param>
		/// <returns>True if the category was removed; false if it wasn't found in the list.</returns>
		public bool Remove(JumpListCustomCategory category)
		{
			bool success = this.categories.Remove(category);
			if (success)
			{
				this.CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, 0));
			}

			return success;
		}

		/// <summary>
		/// Removes all custom categories from the jump list.
		/// </summary>
		public void Clear()
		{
			this.categories.Clear();
			this.CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}

		public bool Contains(JumpListCustomCategory category)
		{
			return this.categories.Contains(category);
		}

		public void CopyTo(JumpListCustomCategory[] array, int index)
		{
			this.categories.CopyTo(array, index);
		}

		IEnumerator<JumpListCustomCategory> IEnumerable<JumpListCustomCategory>.GetEnumerator()
		{
			return this.categories.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.categories.GetEnumerator();
		}

	}
}
