/*
 * Checks a MultiEditableObject over a selection of two shapes. It shows no common color while the
 * shapes differ. Setting the color writes it to every selected shape and raises exactly one
 * PropertyChanged for Color.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Ixvivex.UI;
using Xunit;

namespace Ixvivex.UI.Tests
{
    public class MultiEditableObjectTests
    {
        private sealed class Shape : INotifyPropertyChanged
        {
            private string m_Color;

            public string Color
            {
                get { return m_Color; }
                set
                {
                    m_Color = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Color"));
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;
        }

        /// <summary>
        /// A minimal subclass: Color passes a getter lambda and a setter lambda to the base. The
        /// null argument is the value shown while the selected shapes disagree, as the first
        /// Assert.Null shows.
        /// </summary>
        private sealed class Shapes : MultiEditableObject<Shape>
        {
            public Shapes() : base("Shape") { }

            public string Color
            {
                get { return GetObjectCollectionValue(s => s.Color, null); }
                set { SetCollectionValue((s, v) => s.Color = v, value, "Set color"); }
            }
        }

        [Fact]
        public void SelectionShowsCommonValueAndSetsAllWithOneChangeEvent()
        {
            var red = new Shape { Color = "red" };
            var blue = new Shape { Color = "blue" };
            var shapes = new Shapes();
            shapes.SetSelection(new[] { red, blue });
            var changed = new List<string>();
            // Subscribed after the selection and the initial colors, so only changes caused by the
            // assignment below are recorded.
            shapes.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            Assert.Equal("Shape (2)", shapes.DisplayName);
            Assert.Null(shapes.Color);

            shapes.Color = "green";

            Assert.Equal("green", red.Color);
            Assert.Equal("green", blue.Color);
            Assert.Equal("green", shapes.Color);
            // One event for Color even though two shapes changed.
            Assert.Equal(new[] { "Color" }, changed);
        }
    }
}
