/*
 * Reads a table editor configuration from bundle-schema XML and checks its flags, columns and
 * theme. It then checks PropertyGrouper and StartLetterGrouper on the Row class through
 * TypeDescriptor property descriptors.
 */
using System.ComponentModel;
using System.Linq;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.TableEditor.Grouping;
using Xunit;

namespace Ixvivex.UI.TableEditor.Tests
{
    public class TableEditorConfigurationTests
    {
        /// <summary>
        /// multiSelect uses true and allowUserToSortColumns uses 1, two spellings of true in XML
        /// booleans; allowUserToEditTable is left out so its default can be checked.
        /// </summary>
        private const string ConfigurationXml =
            "<tableEditorConfiguration id='the.table' multiSelect='true' allowUserToSortColumns='1'" +
            "    xmlns='http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd'>" +
            "  <columns>" +
            "    <column id='name' propertyRef='Name' typeId='the.textBox' readOnly='true'>" +
            "      <name>Name</name><tooltip>The name</tooltip>" +
            "    </column>" +
            "    <column id='amount' propertyRef='Amount' typeId='the.numeric' autoSizeMode='Fill'><name>Amount</name></column>" +
            "  </columns>" +
            "  <theme id='the.theme'>" +
            "    <rowStyle typeId='the.rowStyle' backColor='Red'><Expression>Amount &gt; 10</Expression></rowStyle>" +
            "    <rowStyle typeId='the.other' />" +
            "  </theme>" +
            "</tableEditorConfiguration>";

        [Fact]
        public void ATableEditorConfigurationReadsItsColumnsAndThemeFromBundleXml()
        {
            var configuration = XmlUtils.CreateFromXml<TableEditorConfiguration>(ConfigurationXml);

            Assert.Equal("the.table", configuration.Id);
            Assert.True(configuration.MultiSelect);
            Assert.True(configuration.AllowUserToSortColumns);
            // The attribute is absent from the XML, so the value must stay false.
            Assert.False(configuration.AllowUserToEditTable);

            Assert.Equal(new[] { "name", "amount" }, configuration.Columns.Select(c => c.Id));
            var name = configuration.Columns[0];
            Assert.Equal("Name", name.PropertyRef);
            Assert.Equal("the.textBox", name.TypeId);
            Assert.True(name.ReadOnly);
            Assert.Equal("The name", name.ToolTipText);
            // autoSizeMode is kept as the string "Fill".
            Assert.Equal("Fill", configuration.Columns[1].AutoSizeMode);

            Assert.False(configuration.Theme.IsReference);
            // Row styles keep their document order, and the second one is read even though it has
            // only a typeId.
            Assert.Equal(new[] { "the.rowStyle", "the.other" }, configuration.Theme.RowStyleConfigurations.Select(s => s.TypeId));
            Assert.Equal("Red", configuration.Theme.RowStyleConfigurations[0].BackColor);
            Assert.Equal("Amount &gt; 10", configuration.Theme.RowStyleConfigurations[0].Expression);
        }

        [Fact]
        public void StartLetterGroupingGroupsByThePrefixOfThePropertyValue()
        {
            var property = TypeDescriptor.GetProperties(typeof(Row))["Name"];
            // The 2 is the prefix length: "Apple" groups as "Ap", "A" is shorter and groups whole,
            // and a null Name gives a null group value.
            GroupingInfo grouper = new StartLetterGrouper(property, 2);

            Assert.Equal("Ap", grouper.GetGroupValue(new Row { Name = "Apple" }));
            Assert.Equal("A", grouper.GetGroupValue(new Row { Name = "A" }));
            Assert.Null(grouper.GetGroupValue(new Row()));
            // IsProperty also accepts the property's name as a string.
            Assert.True(grouper.IsProperty("Name"));
        }

        [Fact]
        public void PropertyGrouperAndStartLetterGrouperRecogniseTheirPropertyDescriptor()
        {
            var properties = TypeDescriptor.GetProperties(typeof(Row));
            var grouper = new PropertyGrouper(properties["Name"]);
            // The start-letter grouper built from a PropertyGrouper must recognise the same
            // descriptor and reject the other one.
            var startLetterGrouper = new StartLetterGrouper(grouper);

            Assert.True(grouper.IsProperty(properties["Name"]));
            Assert.True(startLetterGrouper.IsProperty(properties["Name"]));
            Assert.False(grouper.IsProperty(properties["Note"]));
            Assert.False(startLetterGrouper.IsProperty(properties["Note"]));
        }

        /// <summary>
        /// Two string properties let Note serve as a descriptor that neither grouper should
        /// recognise.
        /// </summary>
        public class Row
        {
            public string Name { get; set; }
            public string Note { get; set; }
        }
    }
}
