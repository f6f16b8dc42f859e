/*
 * Contract for initializing a view from raw string data plus a region name, or from data that is
 * already parsed.
 */
namespace PrismExtensions.MVVM
{
	public interface IViewInitializationService
	{
		object InitializeView(object view, string regionName , string rawInitializationData);
		object InitializeView(object view, ViewInitializationData initializationData);
	}
}
