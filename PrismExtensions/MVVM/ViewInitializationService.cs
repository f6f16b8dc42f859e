/*
 * Hands initialization data to a view's DataContext, where ViewCreationService places a resolved
 * view model. The string overload parses the raw data, stamps the region name on the result and
 * delegates to the object overload. That overload calls Initialize only when the view is a
 * FrameworkElement whose DataContext implements IAcceptInitializationData, and returns the view it
 * was given either way.
 */
using System.Windows;

namespace PrismExtensions.MVVM
{
	public class ViewInitializationService : IViewInitializationService
	{
		readonly IViewInitializationDataParsingService _viewInitializationDataParsingService;

		public ViewInitializationService(IViewInitializationDataParsingService viewInitializationDataParsingService)
		{
			_viewInitializationDataParsingService = viewInitializationDataParsingService;
		}

		public object InitializeView(object view, string regionName, string rawInitializationData)
		{
			var initializationData = _viewInitializationDataParsingService.Parse(rawInitializationData);
			initializationData.RegionName = regionName;

			return InitializeView(view, initializationData);
		}

		public object InitializeView(object view, ViewInitializationData initializationData)
		{
			var viewAsFrameworkElement = view as FrameworkElement;

			if (viewAsFrameworkElement != null)
			{
				var seeker = viewAsFrameworkElement.DataContext as IAcceptInitializationData;
				if (seeker != null)
				{
					seeker.Initialize(initializationData);
				}
			}

			return view;
		}
	}
}
