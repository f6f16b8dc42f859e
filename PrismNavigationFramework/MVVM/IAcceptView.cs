namespace PrismNavigationFramework.MVVM
{
    /// <summary>
    /// Interface to accept a view.
    /// </summary>
    public interface IAcceptView
    {
        /// <summary>
        /// Sets the view.
        /// </summary>
        /// <param name="view">The view to set on this object.</param>
        void SetView(object view);
    }
}
