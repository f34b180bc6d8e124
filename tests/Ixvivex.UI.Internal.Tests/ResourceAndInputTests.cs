/*
 * Checks, each on a fresh Platform, the icon resource service, the drag and drop service and the
 * input binding manager against what the bundle contributes. Counters such as
 * HelpRequestExecutable.Runs are static, so runs are compared against the value read before
 * executing.
 */
using System.Collections.Generic;
using System.Drawing;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.UI.DragDrop;
using Ixvivex.UI.InputBindings;
using Xunit;

namespace Ixvivex.UI.Internal.Tests
{
    /// <summary>
    /// Icons, drag and drop, input bindings.
    /// </summary>
    public class ResourceAndInputTests
    {
        [Fact]
        public void IconsComeFromTheContributedResourcesAndTheBuiltInErrorIcon()
        {
            using (Platform platform = TestPlatform.Start())
            {
                IIconResourceService icons = platform.GetService<IIconResourceService>();

                Bitmap dot = icons.GetBitmap("ixvivex.ui.internal.tests.icons.dot");
                // The contributed bitmap is 3 by 2, and GetImage returns the same object as
                // GetBitmap for that id.
                Assert.Equal(new Size(3, 2), dot.Size);
                Assert.Same(dot, icons.GetImage("ixvivex.ui.internal.tests.icons.dot"));
                // The built-in error icon is available by name at 16 by 16.
                Assert.Equal(new Size(16, 16), icons.GetBitmap("defaulticons.error.png").Size);

                Bitmap unknown;
                // For an unknown id the Try lookup reports false, and Contains agrees.
                Assert.False(icons.TryGetBitmap("ixvivex.ui.internal.tests.icons.unknown", out unknown));
                Assert.False(icons.Contains("ixvivex.ui.internal.tests.icons.unknown"));
            }
        }

        [Fact]
        public void DropsGoToTheEnabledHandlersTheHighestPriorityDecidingWhatIsAllowed()
        {
            using (Platform platform = TestPlatform.Start())
            {
                IDragDropService dragDrop = platform.GetService<IDragDropService>();
                var list = new List<string>();
                var target = new DropTarget { Target = list };
                // Copy and Move are offered together, so the handlers decide which one remains.
                var operation = new DragDropOperation { Operation = DragDropOperations.Copy | DragDropOperations.Move };
                DragDropData data = dragDrop.BuildDragDropData(new object[] { new TextReference { ConvertedObject = "text" } });

                // With both handlers enabled only Copy is allowed, so the highest-priority handler
                // decides; PerformDrop still runs both, adding "TEXT" before "text".
                Assert.Equal(DragDropOperations.Copy, dragDrop.CanDrop(target, data, operation).SupportedOperations);
                dragDrop.PerformDrop(target, data, operation);
                Assert.Equal(new[] { "TEXT", "text" }, list);

                dragDrop.DisableDropHandler("ixvivex.ui.internal.tests.dropHandlers.upperText");
                // With the upper-case handler disabled, the remaining handler allows Move.
                Assert.Equal(DragDropOperations.Move, dragDrop.CanDrop(target, data, operation).SupportedOperations);
                // A target of 42 is no list, so no handler accepts the drop.
                Assert.False(dragDrop.CanDrop(new DropTarget { Target = 42 }, data, operation).CanDragDrop);
            }
        }

        [Fact]
        public void F1KeysAreBoundToTheContextualHelpCommand()
        {
            using (Platform platform = TestPlatform.Start())
            {
                IInputBindingManager bindings = platform.Resolve<IInputBindingManager>();

                IInputBinding binding;
                // Shift plus F1 is bound to the contextual help command, while F2 has no binding.
                Assert.True(bindings.TryGetKeyBinding("SHIFT-F1", out binding));
                Assert.Equal("ixvivex.ui.ua.help.commands.showContextualHelp", binding.Id);
                IInputBinding none;
                Assert.False(bindings.TryGetKeyBinding("F2", out none));

                int runs = HelpRequestExecutable.Runs;
                // Running the bound command runs its executable exactly once.
                Assert.True(binding.ExecuteCommand(CommandExecutionArguments.CreateEmptyArguments(this)).Succeeded);
                Assert.Equal(runs + 1, HelpRequestExecutable.Runs);
            }
        }
    }
}
