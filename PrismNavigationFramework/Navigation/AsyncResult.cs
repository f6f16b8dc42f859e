using System;
using System.Threading;
using System.Windows.Navigation;

namespace PrismNavigationFramework.Navigation
{
	/// <summary>
	/// Adds a typed value that EndInvoke returns once the operation has completed.
	/// </summary>
	public class AsyncResult<TResult> : AsyncResultNoResult
	{
		//
		// Private members
		//

		// Field set when operation completes
		private TResult m_result = default(TResult);


		//
		// Constructor
		//

		/// <summary>
		/// Creates an AsyncResult
		/// </summary>
		/// <param name="asyncCallback">Async callback</param>
		/// <param name="state">State of the asynchronous operation</param>
		public AsyncResult(AsyncCallback asyncCallback, object state)
			: base(asyncCallback, state) { }


		//
		// Public methods
		//

		/// <summary>
		/// Completes the asynchronous operation.
		/// </summary>
		/// <param name="result">Result of the asynchronous operation</param>
		/// <param name="completedSynchronously">True if the asynchronous operation completed synchronously; otherwise, false.</param>
		public void SetAsCompleted(TResult result, bool completedSynchronously)
		{
			// Save the asynchronous operation's result
			m_result = result;

			// Tell the base class that the operation completed
			// sucessfully (without an exception)
			base.SetAsCompleted(null, completedSynchronously);
		}



		/// <summary>
		/// Ends an asynchronous operation begun with a call to BeginInvoke.
		/// </summary>
		/// <returns></returns>
		public new TResult EndInvoke()
		{
			base.EndInvoke();  // Wait until operation has completed 

			return m_result;  // Return the result (if above didnot throw)
		}
	}

	/// <summary>
	/// Carries the navigation URIs and the context captured in BeginLoad, so completion work can be
	/// sent back to that context.
	/// </summary>
	public class ContentLoaderAsyncResult : AsyncResult<LoadResult>
	{
		public Uri TargetUri { get; private set; }
		public Uri CurrentUri { get; private set; }
		/// <summary>
		/// Captured from the calling thread in BeginLoad; it is null if that thread has none.
		/// </summary>
		public SynchronizationContext SyncContext { get; private set; }

		public ContentLoaderAsyncResult(Uri targetUri, Uri currentUri, AsyncCallback asyncCallback, object asyncState, SynchronizationContext syncContext)
			: base(asyncCallback, asyncState)
		{
			this.TargetUri = targetUri;
			this.CurrentUri = currentUri;
			this.SyncContext = syncContext;
		}
	}
}
