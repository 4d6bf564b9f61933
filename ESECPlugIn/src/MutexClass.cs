using System.Threading;

namespace ESECPlugIn
{
	/// <summary>
	/// The named mutex that keeps two report centres from editing the same files at once.
	/// </summary>
	public class MutexClass
	{
		private Mutex _Mutex;

		/// <summary>
		/// Returns 1 once the mutex exists, -1 if it cannot be opened.
		/// </summary>
		public int createMutex(bool initiallyOwned, string name)
		{
			try
			{
				_Mutex = new Mutex(initiallyOwned, name);
				return 1;
			}
			catch (System.Exception)
			{
				return -1;
			}
		}

		public bool waitMutex(int milliseconds, bool exitContext)
		{
			return _Mutex.WaitOne(milliseconds, exitContext);
		}

		public void releaseMutex()
		{
			_Mutex.ReleaseMutex();
		}
	}
}
