/*
 * Code-behind for the user-details control; it only loads the control's markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace FacebookModule.UserDetails
{
  public partial class UserDetailsView : UserControl
  {
    public UserDetailsView()
    {
      InitializeComponent();
    }
  }
}
