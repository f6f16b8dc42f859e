/*
 * Registers the user-details view and its view model as a pair when the module framework calls
 * Initialize.
 */
using Microsoft.Practices.Composite.Modularity;
using PrismNavigationFramework.MVVM;
using FacebookModule.UserDetails;

namespace FacebookModule
{
  public class InitModule : IModule
  {
    private readonly IViewRegistrationService _viewRegistrationService;
    
    /// <summary>
    /// The registration service is supplied at construction and kept so that Initialize can use it
    /// later.
    /// </summary>
    public InitModule(IViewRegistrationService viewRegistrationService)
    {
      _viewRegistrationService = viewRegistrationService;
    }


    #region IModule Members

    public void Initialize()
    {
      _viewRegistrationService.RegisterViewAndViewModel<UserDetailsView, UserDetailsViewModel>();
    }

    #endregion
  }
}
