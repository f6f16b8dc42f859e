namespace PrismNavigationFramework.MVVM
{
    /// <summary>
    /// Interface to Accept Initialization Data.
    /// </summary>
    public interface IAcceptInitializationData
    {
        /// <summary>
        /// Initializes the View with the specified initialization data.
        /// </summary>
        /// <param name="initializationData"></param>
        void Initialize(ViewInitializationData initializationData);
    }
}
