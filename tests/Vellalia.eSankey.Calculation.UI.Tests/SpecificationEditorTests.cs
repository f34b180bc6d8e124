/*
 * Runs the specify-process command end to end. A sum operation is saved for the mixer, the command
 * is run, and a second callback passed to HostedPlugin.RunWithDialogs watches the open forms. It
 * records the editor's title and panel count, then closes the editor with DoClose(false). The
 * callback carries state across its calls in the captured locals title, panels and closing, so
 * only the first call that finds the editor inspects it. Later calls only watch for a refusal.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Sum;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;
using Vellalia.eSankey.Calculation.UI.Dialogs;
using Xunit;

namespace Vellalia.eSankey.Calculation.UI.Tests
{
    public class SpecificationEditorTests
    {
        [Fact]
        public void EditProcessSpecification_OpensTheEditorForTheProcessAndSavesTheCheckedSpecification()
        {
            // Filled in by the dialog callback and checked only after RunWithDialogs returns; it
            // stays null if the editor never appeared, which fails the Contains assert.
            string title = null;
            var panels = 0;
            // Set once the editor has been inspected, so later callback calls neither read it
            // again nor schedule a second close.
            var closing = false;
            HostedPlugin.RunWithDialogs(() =>
            {
                using (var hosted = new HostedPlugin())
                {
                    var mixer = HostedPlugin.Id(hosted.Mixer);
                    // A sum operation on water, directed to output, gives the mixer a process
                    // operation; the assert below expects it gone after the manual save.
                    hosted.Resolve<IProcessOperationsService>().Save(new SaveProcessOperation(
                        new SumConfiguration(hosted.ModelId, mixer, HostedPlugin.Id(hosted.Water), SpecificationDirection.ToOutput)));

                    Assert.True(hosted.Run("vellalia.esankey.calculation.specifyProcess", hosted.Mixer).Succeeded);

                    // Saved by hand, the process no longer follows its operation; it was calculated
                    // again with the saved specification.
                    Assert.True(hosted.Resolve<IProcessSpecificationRepository>().TryGetSpecification(hosted.ModelId, mixer, out var specification));
                    // The saved data set holds two flows across inputs and outputs together.
                    Assert.Equal(2, specification.DataSet.Inputs.Count + specification.DataSet.Outputs.Count);
                    Assert.False(hosted.Resolve<IProcessOperationRepository>().TryGetProcessOperationForProcess(hosted.ModelId, mixer, out _));
                    // The flow of water on the mixer-to-customer link is compared with 100 to six
                    // decimal places.
                    Assert.Equal(100, hosted.ComputedFlow(hosted.MixerToCustomer, hosted.Water), 6);
                }
            }, () =>
            {
                // Only visible forms count, so a hidden form is taken neither for the editor nor
                // for a message box.
                var forms = System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList();
                var form = forms.OfType<EditProcessSpecification>().FirstOrDefault();
                if (form == null)
                {
                    return false;
                }
                if (closing)
                {
                    // Only the editor is still open, so it has neither closed nor shown a refusal
                    // yet.
                    if (forms.Count == 1)
                    {
                        return false;
                    }
                    // The check refused the specification and says why in a message box.
                    forms.Last().Controls.OfType<Button>().First().PerformClick();
                    // The abort is queued to run after this call, and the throw reports the
                    // refusal.
                    form.BeginInvoke((MethodInvoker)(() => form.DialogResult = DialogResult.Abort));
                    throw new InvalidOperationException("The editor did not accept the specification.");
                }
                // Single throws unless the editor holds exactly one SpecificationControl.
                var control = form.Controls.OfType<SpecificationControl>().Single();
                title = form.Text;
                panels = control.Panels.Length;
                closing = true;
                // Closed once this tick has returned, so a refusal's message box comes up on a
                // later one.
                form.BeginInvoke((MethodInvoker)(() => control.DoClose(false)));
                return false;
            });

            Assert.Contains("Mixer", title);
            Assert.Equal(7, panels);
        }
    }
}
