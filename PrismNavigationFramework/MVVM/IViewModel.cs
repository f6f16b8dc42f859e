using System.ComponentModel;

namespace PrismNavigationFramework.MVVM
{
    /// <summary>
    /// Defines how the View Model will act.
    /// </summary>
    /// <typeparam name="TView">The concrete type of the View.</typeparam>
    public interface IViewModel<TView> : IAcceptInitializationData, INotifyPropertyChanged, IAcceptView
    {
        /// <summary>
        /// The View itself.
        /// </summary>
        TView View { get; set; }
    }
}
