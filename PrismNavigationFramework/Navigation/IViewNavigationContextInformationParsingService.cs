/*
 * Contract for splitting a navigation path into module and view names.
 */
namespace PrismNavigationFramework.Navigation
{
    public interface IViewNavigationContextInformationParsingService
    {
        ViewNavigationContextInformation ParsePath(string path);
    }
}
