/*
 * Names a kind of domain object by a string Id and pairs it with a factory that turns a Guid into
 * the matching AggregateId subtype; equality and hashing use only the Id string.
 */
using System;

namespace Vellalia.eSankey.Calculation.DomainModel
{
   public class DomainType : IEquatable<DomainType>
   {
      private readonly Func<Guid, AggregateId> m_CreateId;

      public DomainType(string id, Func<Guid, AggregateId> createId)
      {
         this.Id = id;
         this.m_CreateId = createId;
      }

      public string Id { get; }

      public AggregateId CreateAggregateId(Guid guid)
      {
         // The returned id's subtype is decided wholly by the factory passed to the constructor.
         return m_CreateId(guid);
      }

      public bool Equals(DomainType other)
      {
         if (ReferenceEquals(null, other)) return false;
         if (ReferenceEquals(this, other)) return true;
         // Ordinal comparison, so two types with the same Id but different factories count as
         // equal.
         return string.Equals(this.Id, other.Id);
      }

      public override bool Equals(object obj)
      {
         if (obj == null) return false;
         if (ReferenceEquals(this, obj)) return true;
         if (obj.GetType() != GetType()) return false;
         return Equals((DomainType)obj);
      }

      public override int GetHashCode()
      {
         // A null Id hashes to 0, consistent with Equals treating two null Ids as equal.
         return (this.Id != null ? this.Id.GetHashCode() : 0);
      }

      public static bool operator ==(DomainType left, DomainType right)
      {
         return Equals(left, right);
      }

      public static bool operator !=(DomainType left, DomainType right)
      {
         return !Equals(left, right);
      }
   }
}
