using System.Windows.Controls;
using System.ComponentModel;
using System.Windows;
using System.Windows.Browser;
using Microsoft.Practices.ServiceLocation;

namespace PrismExtensions.Navigation.Controls
{
	/// <summary>
	/// An invisible, zero-sized placeholder that a region adapter uses to host secondary views.
	/// </summary>
	public class PrismNavigationSecondaryFrame : System.Windows.Controls.ContentControl, INotifyPropertyChanged
	{
		public PrismNavigationSecondaryFrame()
        {
        	// Zero size means the frame takes no layout space of its own.
        	Width = 0;
			Height = 0;
        }

        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaiseNotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }	
}
