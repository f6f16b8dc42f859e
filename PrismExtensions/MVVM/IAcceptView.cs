/*
 * Lets an object be handed its view as an untyped object.
 */
namespace PrismExtensions.MVVM
{
	public interface IAcceptView
	{
		void SetView(object view);
	}
}
