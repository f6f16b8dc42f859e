/*
 * Contract for turning a navigation path into a view name and module name.
 */
namespace PrismExtensions.Navigation
{
	public interface IViewNavigationContextInformationParsingService
	{
		ViewNavigationContextInformation ParsePath(string path);
	}
}
