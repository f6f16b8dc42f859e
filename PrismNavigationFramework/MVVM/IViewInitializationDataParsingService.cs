/*
 * Contract for turning raw initialization input into ViewInitializationData.
 */
namespace PrismNavigationFramework.MVVM
{
    public interface IViewInitializationDataParsingService
    {
        ViewInitializationData Parse(object rawData);
    }
}
