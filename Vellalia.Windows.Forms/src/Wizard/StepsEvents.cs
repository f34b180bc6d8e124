/*
 * Declares the handler signature for wizard events carrying ShowStepEventArgs.
 */
namespace Vellalia.Windows.Forms.Wizard
{
	public delegate void ShowStepEventHandler(object sender, ShowStepEventArgs e);
}
