/*
 * Content control that animates between old and new content. Its template supplies two presenters,
 * one for the current content and one for the previous content. On every change, the new content
 * goes into the current presenter and the old content into the previous one. The control then
 * jumps to the "Normal" visual state and moves to "Transition" with animation, so the template's
 * storyboard plays between them.
 */
using System.Windows;
using System.Windows.Controls;

namespace PrismNavigationFramework.Navigation.Controls
{
    public class TransitionContentControl : ContentControl
    {
        private ContentPresenter CurrentContentPresentationSite;
        private ContentPresenter PreviousContentPresentationSite;

        public TransitionContentControl()
        {
            // This key selects the theme style for this type, which has to provide the named
            // presenters and the visual states.
            DefaultStyleKey = typeof (TransitionContentControl);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            PreviousContentPresentationSite = GetTemplateChild("PreviousContentPresentationSite") as ContentPresenter;
            CurrentContentPresentationSite = GetTemplateChild("CurrentContentPresentationSite") as ContentPresenter;

            if (CurrentContentPresentationSite != null)
            {
                // Content set before the template was applied is copied here, because
                // OnContentChanged skipped it while the presenters were null.
                CurrentContentPresentationSite.Content = Content;
            }
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);

            // Both parts must exist. If either is missing, only the base Content changes and no
            // transition plays.
            if (CurrentContentPresentationSite != null && PreviousContentPresentationSite != null)
            {
                CurrentContentPresentationSite.Content = newContent;
                PreviousContentPresentationSite.Content = oldContent;

                // Going to Normal first without transitions lets Transition play again even when
                // the control is already in that state.
                VisualStateManager.GoToState(this, "Normal", false);
                VisualStateManager.GoToState(this, "Transition", true);
            }
        }
    }
}
