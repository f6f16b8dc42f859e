/*
 * Contract for turning raw data of any type into ViewInitializationData.
 */
namespace PrismExtensions.MVVM
{
	public interface IViewInitializationDataParsingService
	{
		ViewInitializationData Parse(object rawData);
	}
}
