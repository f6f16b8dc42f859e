using System;
using System.Threading;

namespace PrismNavigationFramework.Navigation
{
	/// <summary>
	/// An IAsyncResult for an operation that returns no value: it completes once, runs the callback
	/// and makes EndInvoke rethrow the error the operation stored.
	/// </summary>
	public class AsyncResultNoResult : IAsyncResult
	{
		private readonly AsyncCallback m_asyncCallback;
		private readonly object m_asyncState;
		private readonly ManualResetEvent m_asyncWaitHandle = new ManualResetEvent(false);
		private bool m_completedSynchronously;
		private int m_completed;

		// Field set when the operation fails
		private Exception m_exception;

		public AsyncResultNoResult(AsyncCallback asyncCallback, object state)
		{
			m_asyncCallback = asyncCallback;
			m_asyncState = state;
		}

		/// <summary>
		/// Completes the operation, with an error or with null, then runs the callback.
		/// </summary>
		public void SetAsCompleted(Exception exception, bool completedSynchronously)
		{
			m_exception = exception;
			m_completedSynchronously = completedSynchronously;
			Volatile.Write(ref m_completed, 1);
			m_asyncWaitHandle.Set();

			if (m_asyncCallback != null)
			{
				m_asyncCallback(this);
			}
		}

		/// <summary>
		/// Waits until the operation has completed, then rethrows the error it stored.
		/// </summary>
		public void EndInvoke()
		{
			if (!IsCompleted)
			{
				m_asyncWaitHandle.WaitOne();
			}

			if (m_exception != null)
			{
				throw m_exception;
			}
		}

		public object AsyncState { get { return m_asyncState; } }

		public bool CompletedSynchronously { get { return m_completedSynchronously; } }

		public WaitHandle AsyncWaitHandle { get { return m_asyncWaitHandle; } }

		public bool IsCompleted { get { return Volatile.Read(ref m_completed) != 0; } }
	}
}
