/*
 * Lets an object receive parsed view data: URL, region name and parameters.
 */
namespace PrismExtensions.MVVM
{
	public interface IAcceptInitializationData
	{
		void Initialize(ViewInitializationData initializationData);
	}
}
