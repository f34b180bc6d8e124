/*
 * Wraps a non-empty Guid as the identity of an aggregate; derived types supply the Guid through
 * the protected constructor, and equality, hashing and text output all come from that single
 * value.
 */
using System;
using System.Runtime.Serialization;

namespace Vellalia.eSankey.Calculation.DomainModel
{
   [DataContract(Namespace = "")]
   [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
   public abstract class AggregateId : IEquatable<AggregateId>
   {
      [DataMember(Name = "Id")]
      private readonly Guid m_Id;

      public Guid Guid
      {
         get { return m_Id; }
      }

      protected AggregateId(Guid id)
      {
         // Guid.Empty is rejected, so every constructed id holds a real value.
         if (id == Guid.Empty) throw new ArgumentException("id");
         this.m_Id = id;
      }

      public bool Equals(AggregateId other)
      {
         if (ReferenceEquals(null, other)) return false;
         if (ReferenceEquals(this, other)) return true;
         return m_Id.Equals(other.m_Id);
      }

      public override bool Equals(object obj)
      {
         if (obj == null) return false;
         if (ReferenceEquals(this, obj)) return true;
         // This check requires the same runtime type, so two different id subtypes with equal
         // Guids are unequal here, unlike in the typed Equals above.
         if (obj.GetType() != this.GetType()) return false;
         return Equals((AggregateId)obj);
      }

      public override int GetHashCode()
      {
         return m_Id.GetHashCode();
      }

      /// <summary>
      /// object.Equals gives true for two nulls and false for one null; otherwise it calls the
      /// virtual Equals(object).
      /// </summary>
      public static bool operator ==(AggregateId left, AggregateId right)
      {
         return Equals(left, right);
      }

      public static bool operator !=(AggregateId left, AggregateId right)
      {
         return !Equals(left, right);
      }

      public override string ToString()
      {
         return m_Id.ToString();
      }
   }
}
