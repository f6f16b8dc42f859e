/*
 * Declares no members, so all it does is inherited from ParametersAwareViewModel over the
 * IIndexView interface.
 */
using PrismNavigation.App.Infrastructure;
using PrismNavigationFramework.MVVM;
using System;
using Microsoft.Practices.Composite.Presentation.Commands;
using PrismNavigationFramework.Navigation;

namespace HomeModule.Index
{
    public class IndexViewModel : ParametersAwareViewModel<IIndexView>
    {
    }
}
