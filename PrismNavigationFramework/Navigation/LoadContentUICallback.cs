/*
 * Builds view content from a state object; ContentLoaderBase runs it on the captured UI context.
 */
namespace PrismNavigationFramework.Navigation
{
	public delegate object LoadContentUICallback(object state);
}
