/*
 * View model contract: a typed View, view and data acceptance, and property change notification.
 */
using System.ComponentModel;

namespace PrismExtensions.MVVM
{
	public interface IViewModel<TView> : IAcceptInitializationData, IAcceptView, INotifyPropertyChanged
	{
		TView View { get; set; }
	}
}
