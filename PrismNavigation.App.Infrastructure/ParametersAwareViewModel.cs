/*
 * Holds the navigation parameters handed to a view model at initialization and exposes whether any
 * exist as a Visibility for binding. Setting Parameters notifies listeners of both properties, so
 * bindings to either refresh together.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using PrismNavigationFramework.MVVM;

namespace PrismNavigation.App.Infrastructure
{
    public class ParametersAwareViewModel <TView>: ViewModel<TView> where TView: class
    {
        private Dictionary<string, string> _parameters;

        public override void Initialize(ViewInitializationData initializationData)
        {
            Parameters = initializationData.Parameters;
        }


        public Visibility WeHaveParameters
        {
            get
            {
                // A null dictionary counts as having no parameters, so the bound element
                // collapses.
                if (Parameters == null)
                {
                    return Visibility.Collapsed;
                }

                return Parameters.Keys.Any() ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Dictionary<string, string> Parameters
        {
            get { return _parameters; }
            set
            {
                _parameters = value;
                OnPropertyChanged("Parameters");
                // WeHaveParameters is computed and has no setter, so this notification is its only
                // refresh signal.
                OnPropertyChanged("WeHaveParameters");

            }
        }

    }
}
