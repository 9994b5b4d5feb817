using System;

namespace c7
{
	/// <summary>
	/// The <see cref="TaskbarList"/> static class provides the initialized
	/// <see cref="ITaskbarList4"/> instance.
	/// </summary>
	internal static class TaskbarList
	{
		/// <summary>
		/// The TaskbarList instance.
		/// </summary>
		private static volatile ITaskbarList4 _taskbarList;

		/// <summary>
		/// Gets the initialized <see cref="ITaskbarList4"/> instance.
		/// </summary>
		internal static ITaskbarList4 Instance
		{
			get
			{
				// The instance is created on first access. The lock and the second null check keep
				// concurrent first calls from creating two COM objects.
				if (_taskbarList == null)
				{
					lock (_syncLock)
					{
						if (_taskbarList == null)
						{
							var taskbarList = (ITaskbarList4)new CTaskbarList();
							// HrInit is called right after creation, before the instance is
							// stored, so no other thread sees it uninitialized.
							taskbarList.HrInit();
							_taskbarList = taskbarList;
						}
					}
				}

				return _taskbarList;
			}
		}

		/// <summary>
		/// Object for locking
		/// </summary>
		private static object _syncLock = new object();
	}
}
