/*
 * Declares Guid-based ids for units and unit types, plus Unit, a name bound to its id, and
 * UnitType, which holds only an id. DefaultUnitGroupIds exposes one fixed id for the currency unit
 * group.
 */
using System.Runtime.Serialization;
using System.Reflection;
using System;

namespace Vellalia.eSankey.Calculation.DomainModel.Units
{
    public static class DefaultUnitGroupIds
    {
        public static UnitId CurrencyUnitGroupId()
        {
            return currencyUnitGroupId;
        }

        /// <summary>
        /// Same Guid text as the market price property id; the two are different id types.
        /// </summary>
        static readonly UnitId currencyUnitGroupId = new UnitId(Guid.Parse("02D70654-F9C0-4780-8D39-632EDF0DAA68"));
    }

    public class UnitId : AggregateId
    {
        public UnitId(Guid id)
            : base(id)
        {
        }
    }

    [DataContract(Namespace = "")]
    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class UnitTypeId : AggregateId
    {
        public UnitTypeId(Guid id)
            : base(id)
        {
        }
    }

    public class UnitType
    {
        public UnitType(UnitTypeId id)
        {
            this.Id = id;
        }

        public UnitTypeId Id
        {
            get;
            private set;
        }
    }

    public class Unit
    {
        public Unit(UnitId id, string name)
        {
            this.Id = id;
            this.Name = name;
        }

        /// <summary>
        /// Get-only, so id and name are fixed once the constructor runs.
        /// </summary>
        public UnitId Id
        {
            get;
        }

        public string Name
        {
            get;
        }
    }
}
