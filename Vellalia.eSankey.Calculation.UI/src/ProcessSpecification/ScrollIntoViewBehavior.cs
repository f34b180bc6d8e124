/*
 * Keeps a ListView's selected item in view: each selection change queues a layout update and a
 * scroll to that item on the dispatcher, and detaching unsubscribes.
 */
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification
{
    public class ScrollIntoViewBehavior : Behavior<ListView>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.SelectionChanged += AssociatedObjectSelectionChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.SelectionChanged -= AssociatedObjectSelectionChanged;
        }

        private void AssociatedObjectSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var view = sender as ListView;
            // A cleared selection leaves SelectedItem null, so there is nothing to scroll to.
            if (view != null 
                && view.SelectedItem != null)
            {
                // BeginInvoke defers the scroll until after the current selection handling, and
                // UpdateLayout brings item positions up to date before ScrollIntoView uses them.
                view.Dispatcher.BeginInvoke(new System.Action(() => { view.UpdateLayout(); view.ScrollIntoView(view.SelectedItem); }));
            }
        }
    }
}
