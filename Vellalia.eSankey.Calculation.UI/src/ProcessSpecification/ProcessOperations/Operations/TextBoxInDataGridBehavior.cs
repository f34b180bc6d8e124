/*
 * Adds an attached boolean property that makes a TextBox select all its text when it gets focus.
 * While the box lacks keyboard focus, a mouse press on it is swallowed and focus is moved to the
 * box instead, which triggers the select-all. The DataGrid row holding the click target then
 * becomes the grid's selected row. Setting the property to false unhooks both handlers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations
{
    public class TextBoxInDataGridBehavior
    {
        public static readonly DependencyProperty SelectAllTextOnFocusProperty =
            DependencyProperty.RegisterAttached("SelectAllTextOnFocus",
                typeof(bool),
                typeof(TextBoxInDataGridBehavior),
                new UIPropertyMetadata(false, OnSelectAllTextOnFocusChanged));
        public static bool GetSelectAllTextOnFocus(TextBox textBox)
        {
            return (bool)textBox.GetValue(SelectAllTextOnFocusProperty);
        }

        public static void SetSelectAllTextOnFocus(TextBox textBox, bool value)
        {
            textBox.SetValue(SelectAllTextOnFocusProperty, value);
        }

        /// <summary>
        /// Ignores targets that are not a TextBox and new values that are not a bool.
        /// </summary>
        private static void OnSelectAllTextOnFocusChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            if (!(dependencyObject is TextBox textBox))
                return;

            if (!(e.NewValue is bool))
                return;

            if ((bool)e.NewValue)
            {
                textBox.GotFocus += SelectAll;
                textBox.PreviewMouseDown += IgnoreMouseButton;
            }
            else
            {
                textBox.GotFocus -= SelectAll;
                textBox.PreviewMouseDown -= IgnoreMouseButton;
            }
        }

        private static void SelectAll(object sender, RoutedEventArgs e)
        {
            // Uses OriginalSource, so a focus event that bubbles up from a nested TextBox selects
            // that box's text.
            if (e.OriginalSource is TextBox textBox)
                textBox.SelectAll();
        }

        private static void IgnoreMouseButton(object sender, MouseButtonEventArgs e)
        {
            var textBox = sender as TextBox;
            // Once the box has keyboard focus, presses pass through as usual, so the user can
            // place the caret or drag a selection.
            if (textBox == null || textBox.IsKeyboardFocusWithin) return;
            // Marking the press handled stops the normal click from placing the caret and wiping
            // out the selection that Focus is about to make.
            e.Handled = true;
            textBox.Focus();
            SelectRowOfTextBox(e.OriginalSource as DependencyObject);
        }

        private static void SelectRowOfTextBox(DependencyObject dependencyObject)
        {
            if (!TryGetRow(dependencyObject, out DataGridRow row)) return;

            SelectRow(row);
        }

        private static bool TryGetRow(DependencyObject dependencyObject, out DataGridRow row)
        {
            // Walks up the visual tree from the click source until it finds a DataGridRow. It
            // returns false when the root is reached without one, for example when the TextBox is
            // not inside a grid.
            while (dependencyObject != null && !(dependencyObject is DataGridRow))
                dependencyObject = VisualTreeHelper.GetParent(dependencyObject);

            if (dependencyObject == null)
            {
                row = null;
                return false;
            }

            row = dependencyObject as DataGridRow;
            return true;
        }

        private static void SelectRow(DataGridRow row)
        {
            // Casts the row's owning items control to DataGrid and selects the row by its index in
            // the item container generator.
            var dataGrid = (DataGrid) ItemsControl.ItemsControlFromItemContainer(row);
            var index = dataGrid.ItemContainerGenerator.IndexFromContainer(row);
            dataGrid.SelectedIndex = index;
        }
    }
}
