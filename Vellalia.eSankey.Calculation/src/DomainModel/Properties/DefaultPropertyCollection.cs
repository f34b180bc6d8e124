/*
 * Builds the default process property set: DefaultPropertyIds holds the two fixed ids that other
 * code can look up, and DefaultPropertyCollection.Create fills a new PropertyCollection with six
 * read-only properties and then one read-write property. Create runs the read-only step before the
 * read-write step, and each step begins with a Clear call that carries its own mode before any of
 * its properties are added.
 */
using System.Drawing;
using System;

namespace Vellalia.eSankey.Calculation.DomainModel.Properties
{
    /// <summary>
    /// Useful default id&#39;s for process properties
    /// </summary>
    public static class DefaultPropertyIds
    {
        /// <summary>
        /// Parsed once at type initialization, so every call to the getters below hands back the
        /// same object.
        /// </summary>
        static readonly PropertyId marketPricePropertyId = new PropertyId(Guid.Parse("02D70654-F9C0-4780-8D39-632EDF0DAA68"));
        static readonly PropertyId gwpPropertyId = new PropertyId(Guid.Parse("1B76E448-23C3-4EB8-959F-7D8150D695FC"));

        public static PropertyId MarketPricePropertyId()
        {
            return marketPricePropertyId;
        }

        public static PropertyId CarbonFootprintPropertyId()
        {
            return gwpPropertyId;
        }
    }

    /// <summary>
    /// Useful methods to create a process properties collection
    /// </summary>
    public static class DefaultPropertyCollection
    {
        /// <summary>
        /// The read-only set is filled first, so its properties take the explicit positions 0 to 4,
        /// ahead of the read-write Content property at position 5.
        /// </summary>
        public static PropertyCollection Create()
        {
            PropertyCollection properties = new PropertyCollection(0);
            InitReadOnlyProperties(properties);
            InitReadWriteProperties(properties);
            return properties;
        }

		static void InitReadOnlyProperties(PropertyCollection properties)
		{
			// Matches the six properties added below; keep it in step when adding or removing one.
			const int noOfProperties = 6;
			properties.Clear(noOfProperties, PropertyCollectionMode.ReadOnly);

			Property p1 = new Property(DefaultPropertyIds.MarketPricePropertyId(), 0, "Market_Price");
			p1.VisibilityMaterialProperty = true;
			p1.Group = PropertyGroup.Economic;
			p1.Currency = true;
			p1.Color = Color.Red;
			p1.Category = PropertyCategory.Extensive;
			properties.Add(p1);

			Property p2 = new Property(Guid.Parse("34BD5C45-0BD4-4A06-B281-C5406A004E40"), 1, "Temperature");
			p2.Unit = "C";
			p2.Group = PropertyGroup.Physical;
			p2.Color = Color.Blue;
			p2.DefaultValue = 23.0;
			p2.Category = PropertyCategory.Intensive;
			properties.Add(p2);

			Property p3 = new Property(Guid.Parse("A6E8D72F-DF22-4762-A615-BEEC8E27C83C"), 2, "Pressure");
			p3.Unit = "kPa";
			p3.Group = PropertyGroup.Physical;
			p3.Color = Color.Blue;
			// 101.325 kPa is one standard atmosphere.
			p3.DefaultValue = 101.325;
			p3.Category = PropertyCategory.Intensive;
			properties.Add(p3);

			Property p4 = new Property(Guid.Parse("4A62C890-2EF5-4275-9463-4C18189568E2"), 3, "Density");
			p4.Unit = "kg/m3";
			p4.Group = PropertyGroup.Physical;
			p4.Color = Color.Blue;
			p4.DefaultValue = 1000.0;
			p4.Category = PropertyCategory.Extensive;
			properties.Add(p4);

			Property p5 = new Property(Guid.Parse("83045062-8E33-4BF4-8CA9-C684F6BA3084"), 4, "Tag");
			p5.Group = PropertyGroup.Information;
			p5.Color = Color.Gold;
			p5.DefaultValue = 0.0;
			p5.Category = PropertyCategory.Extensive;
			p5.LocalMaterialProperty = true;
			properties.Add(p5);

			// Uses the constructor without a position argument, unlike the five properties above.
			Property p6 = new Property(DefaultPropertyIds.CarbonFootprintPropertyId(), "GWP");
			p6.Unit = "kg CO2eq./kg";
			p6.Group = PropertyGroup.Ecological;
			p6.Color = Color.Green;
			p6.DefaultValue = 1.0;
			p6.Category = PropertyCategory.Extensive;
			p6.Description = "Global Warming Potential (climate change)";
			properties.Add(p6);
		}

		/// <summary>
		/// Called after InitReadOnlyProperties; Clear is given 0 here, and Content takes position
		/// 5, directly after the five explicitly numbered read-only properties.
		/// </summary>
		static void InitReadWriteProperties(PropertyCollection properties)
        {
            properties.Clear(0, PropertyCollectionMode.ReadWrite);

            Property p1 = new Property(Guid.Parse("A08B8273-348D-4760-A45A-A253D0226EF3"), 5, "Content");
            p1.Group = PropertyGroup.Miscellaneous;
            p1.Color = Color.Purple;
            p1.DefaultValue = 100.0;
            p1.Category = PropertyCategory.Extensive;
            p1.LocalMaterialProperty = true;
            p1.Unit = "%";
            properties.Add(p1);
        }
    }
}
