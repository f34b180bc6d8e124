/*
 * Checks that a shape carrying GraphicalTypeDescriptionProvider exposes its logical element's
 * properties next to its own through TypeDescriptor. It also checks that setting one of those
 * merged properties changes the logical element rather than the shape.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Xunit;

namespace Ixvivex.GraphMediator.UI.Tests
{
    /// <summary>
    /// A graphical object shows its logical element's properties beside its own, as the
    /// property grid asks for them, and edits go to the logical element.
    /// </summary>
    public class PropertyMergeTests
    {
        public sealed class Machine
        {
            public string Name { get; set; }
        }

        /// <summary>
        /// With this attribute on the class, TypeDescriptor asks GraphicalTypeDescriptionProvider
        /// for Shape's properties.
        /// </summary>
        [TypeDescriptionProvider(typeof(GraphicalTypeDescriptionProvider))]
        public sealed class Shape : IGraphicalObject
        {
            public object LogicalElement { get; set; }

            public RectangleF Bounds { get; set; }

            public PointF Location { get; set; }

            /// <summary>
            /// Throws NullReferenceException while LogicalElement is null.
            /// </summary>
            public Type AdaptedType { get { return LogicalElement.GetType(); } }

            public void Adapt(object adaptee) { LogicalElement = adaptee; }

            public object Adapted { get { return LogicalElement; } }
        }

        [Fact]
        public void AGraphicalObjectShowsAndEditsItsLogicalElementsProperties()
        {
            var machine = new Machine { Name = "press" };
            var shape = new Shape { LogicalElement = machine, Bounds = new RectangleF(1, 2, 3, 4) };

            // Name exists only on Machine and Bounds only on Shape, so finding both in one
            // collection shows that the provider merged them.
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(shape, new Attribute[] { BrowsableAttribute.Yes });
            // The value is set through the shape, but the assertion below reads it from the
            // machine.
            properties["Name"].SetValue(shape, "lathe");

            Assert.Equal(new RectangleF(1, 2, 3, 4), properties["Bounds"].GetValue(shape));
            Assert.Equal("lathe", machine.Name);
        }
    }
}
