/*
 * View and module names taken from a path, with flags that are true when a name is neither null
 * nor empty.
 */
namespace PrismExtensions.Navigation
{
	public class ViewNavigationContextInformation
	{
		public string ViewName { get; set; }
		public string ModuleName { get; set; }

		public bool ViewNameIsNotEmpty
		{
			get { return !string.IsNullOrEmpty(ViewName); }
		}

		public bool ViewIsInModule
		{
			get { return !string.IsNullOrEmpty(ModuleName); }
		}
	}
}
