/*
 * Holds the view and module names parsed from a navigation url. Both flags only test a name for
 * null or empty, so a view with no module reports ViewIsInModule as false.
 */
namespace PrismNavigationFramework.Navigation
{
    public class ViewNavigationContextInformation
    {
        public string ViewName { get; set; }

        public string ModuleName { get; set; }

        public bool ViewNameIsNotEmpty
        {
            get
            {
                return !string.IsNullOrEmpty(ViewName);
            }
        }

        public bool ViewIsInModule
        {
            get
            {
                return !string.IsNullOrEmpty(ModuleName);
            }
        }
    }
}
