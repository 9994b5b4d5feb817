namespace c7
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// Notifies applications of the event that the user removed app sites from the list.
	/// </summary>
	public class UserRemovedJumpListItemsEventArgs : EventArgs
	{
		private readonly IEnumerable _removedItems;
		internal UserRemovedJumpListItemsEventArgs(IEnumerable RemovedItems)
		{
			// The given enumerable is stored and returned as the same reference, not copied.
			_removedItems = RemovedItems;
		}

		/// <summary>
		/// Gets a collection of items that were removed from JumpList.
		/// </summary>
		public IEnumerable RemovedItems
		{
			get { return _removedItems; }
		}
	}
}
