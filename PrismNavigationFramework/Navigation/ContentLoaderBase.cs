/*
 * Base for Silverlight navigation content loaders using the Begin/End pattern. BeginLoad wraps
 * each request in a ContentLoaderAsyncResult that captures the caller's SynchronizationContext,
 * then asks GetLoadBehavior which path to take. The synchronous path loads the content and
 * completes the result at once. The asynchronous path hands the result to LoadContentAsync, and a
 * subclass must finish it through one of the LoadContentAsyncComplete overloads. EndLoad waits on
 * that result and returns its LoadResult. By default loading is synchronous with null content,
 * CanLoad accepts every URI, and cancelling does nothing.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Navigation;

namespace PrismNavigationFramework.Navigation
{
	public abstract class ContentLoaderBase : INavigationContentLoader
	{
		#region INavigationContentLoader Members

		public IAsyncResult BeginLoad(Uri targetUri, Uri currentUri, AsyncCallback asyncCallback, object asyncState)
		{
			// The context is captured on the thread calling BeginLoad so that a later UI-callback
			// completion can marshal back to it.
			var asyncResult = new ContentLoaderAsyncResult(targetUri, currentUri, asyncCallback, asyncState, SynchronizationContext.Current);

			Debug.WriteLine("BeginLoad : " + targetUri.OriginalString);

			try
			{
				LoadBehavior loadBehavior = GetLoadBehavior(targetUri);
				if (loadBehavior == LoadBehavior.Synchronous)
				{
					object content = LoadContentSync(targetUri, currentUri);
					var loadResult = new LoadResult(content);
					asyncResult.SetAsCompleted(loadResult, true);
				}
				else
				{
					// The result stays incomplete here; unless the override eventually calls
					// LoadContentAsyncComplete, EndLoad does not return.
					LoadContentAsync(asyncResult);
				}
			}
			catch (Exception ex)
			{
				// An exception from choosing the behavior, loading or starting the async load
				// completes the result with that exception instead of escaping BeginLoad.
				asyncResult.SetAsCompleted(ex, true);
			}

			return asyncResult;
		}


		public LoadResult EndLoad(IAsyncResult ar)
		{
			// Throws InvalidCastException if ar did not come from BeginLoad.
			var asyncResult = (ContentLoaderAsyncResult) ar;
			Debug.WriteLine("EndLoad : " + asyncResult.TargetUri.OriginalString);

			return asyncResult.EndInvoke();
		}

		public virtual bool CanLoad(Uri targetUri, Uri currentUri)
		{
			Debug.WriteLine("CanLoad : " + targetUri.OriginalString);
			return true;
		}

		public virtual void CancelLoad(IAsyncResult asyncResult) {}

		#endregion

		protected virtual LoadBehavior GetLoadBehavior(Uri targetUri)
		{
			return LoadBehavior.Synchronous;
		}

		protected virtual object LoadContentSync(Uri targetUri, Uri currentUri)
		{
			return null;
		}

		protected virtual void LoadContentAsync(ContentLoaderAsyncResult asyncResult) {}

		/// <summary>
		/// For content that can be built off the UI thread; it completes with
		/// completedSynchronously false.
		/// </summary>
		protected void LoadContentAsyncComplete(object content, ContentLoaderAsyncResult asyncResult)
		{
			Debug.WriteLine("LoadContentAsyncComplete");

			asyncResult.SetAsCompleted(new LoadResult(content), false);
		}

		protected void LoadContentAsyncComplete(LoadContentUICallback callback, object callbackState, ContentLoaderAsyncResult asyncResult)
		{
			Debug.WriteLine("LoadContentAsyncComplete");

			// Both calls use Send, which waits for the UI thread to run the delegate, so content
			// is assigned by the first call before the second passes it on.
			object content = null;

			// queue a command on the UI thread to create the view
			// callback is called on the UI thread as well
			asyncResult.SyncContext.Send(state => content = callback(state), callbackState);

			// queue a command on the UI thread to set the async result.
			// this will result in the LoadResult being set as the content for the navigation
			asyncResult.SyncContext.Send(uiContent => asyncResult.SetAsCompleted(new LoadResult(uiContent), false), content);
		}

		protected enum LoadBehavior
		{
			Synchronous,
			Asynchronous
		}
	}
}
