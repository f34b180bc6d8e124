using System;


namespace Vellalia.eSankey.Calculation.SI_Units
{
   /// <summary>
   /// a UnitGroup consists of different Units
   /// e.g. MASS: { kg, kt, t }
   /// BODY_TEMPERATURE: { K, ï¿½C, F }
   /// </summary>
   public class UnitGroup : IUnitGroup
   {
      private string m_Name;
      private System.Guid m_uuid;
      private UnitTable m_Units;

      /// <summary>
      /// converts a dictionary of units into an array of units
      /// </summary>
      public IUnitEntry[] ToArray()
      {
         // Order follows the underlying hashtable, not the order in which units were added.
         return m_Units.ToArray();
      }

      public UnitGroup()
      {
         m_Name = System.String.Empty;
         m_uuid = System.Guid.Empty;
         m_Units = new UnitTable();
      }

      public UnitResult AddUnit(UnitEntry unit)
      {
         // Stores under the lowercased name, so a unit whose name differs only in case replaces
         // the earlier one. The result is always NoError, and a null Name throws.
         m_Units[unit.Name] = unit;
         return UnitResult.NoError;
      }

      public bool IsInGroup(string unitName)
      {
         // Depends on the indexer returning null for unknown names. Case is ignored, and a null
         // name throws.
         return m_Units[unitName] != null;
      }


      public string Name
      {
         set { m_Name = value; }
         get { return m_Name; }
      }
      public System.Guid UUID
      {
         set { m_uuid = value; }
         get { return m_uuid; }
      }            
   }
}
