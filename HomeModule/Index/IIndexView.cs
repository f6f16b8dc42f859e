namespace HomeModule.Index
{
    /// <summary>
    /// Lets the index view be loaded by its interface type.
    /// </summary>
    public interface IIndexView
    {
    }
}
