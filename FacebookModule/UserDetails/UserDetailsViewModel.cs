/*
 * View model for the user-details view; it adds nothing to the parameters-aware base class it
 * inherits.
 */
using PrismNavigation.App.Infrastructure;
using PrismNavigationFramework;

namespace FacebookModule.UserDetails
{
  public class UserDetailsViewModel : ParametersAwareViewModel<UserDetailsView>
  {
    public UserDetailsViewModel()
    {
    }
  }
}
