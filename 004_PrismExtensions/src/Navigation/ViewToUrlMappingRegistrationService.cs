namespace PrismExtensions.Navigation
{
}
