using System.Globalization;
using Vellalia.eSankey.Calculation.UI.Dialogs;
using Xunit;

namespace Vellalia.eSankey.Calculation.UI.Tests
{
    /// <summary>
    /// The converter behind the drop-down properties of the property bag.
    /// </summary>
    public class DropDownConverterTests
    {
        [Fact]
        public void TypedTextIsKeptWhenThereIsNoDropDownList()
        {
            Assert.Equal("typed", new DropDownConverter().ConvertFrom(null, CultureInfo.InvariantCulture, "typed"));
        }
    }
}
