/*
 * Defines a small test model. Its entities carry a name that raises a change notification, a
 * recoverable deleted state and an ordering by transient id. A process refers to a material, which
 * gives the delete manager a reference to find. The delete rule refuses only materials with one
 * name and cascades to nothing.
 */
using System;
using Ixvivex.Persistence.Configuration;

// A small domain model in the test bundle, mapped and registered as a product's model is: two
// recoverable entities, one referring to the other, and a delete rule.
namespace Ixvivex.Persistence.Tests
{
    public static class TestBundle
    {
        public const string Id = "ixvivex.persistence.tests";
    }

    public abstract class TestEntity : Persistable, IRecoverable, IComparable
    {
        private string m_Name;

        public virtual string Name
        {
            get { return m_Name; }
            set
            {
                // The old value is captured before assignment so the change notification carries
                // both the old and the new name.
                string oldValue = m_Name;
                m_Name = value;
                RaisePropertyChanged("Name", oldValue, value);
            }
        }

        public virtual bool Deleted { get; set; }

        public virtual int DeleteRevision { get; set; }

        /// <summary>
        /// Marks the entity deleted, stores the given index as its delete revision and sets it
        /// dirty so the change is persisted.
        /// </summary>
        public virtual void Delete(int index)
        {
            Deleted = true;
            DeleteRevision = index;
            SetDirty();
        }

        /// <summary>
        /// Clears only the deleted flag; DeleteRevision keeps the last value set by Delete.
        /// </summary>
        public virtual void Undelete()
        {
            Deleted = false;
            SetDirty();
        }

        public int CompareTo(object obj)
        {
            // Orders by TransientId. An object that is not a TestEntity throws
            // InvalidCastException at the cast, and null throws NullReferenceException.
            return TransientId.CompareTo(((TestEntity)obj).TransientId);
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class Material : TestEntity
    {
    }

    public class Process : TestEntity
    {
        private Material m_Material;

        public virtual Material Material
        {
            get { return m_Material; }
            set
            {
                Material oldValue = m_Material;
                m_Material = value;
                RaisePropertyChanged("Material", oldValue, value);
            }
        }
    }

    /// <summary>
    /// Materials named "locked" must not be deleted.
    /// </summary>
    [DeleteRule("ixvivex.persistence.tests.lockedMaterialRule", TestBundle.Id, typeof(LockedMaterialRule), typeof(Material))]
    public class LockedMaterialRule : CanDeleteRule<Material>
    {
        public LockedMaterialRule()
            : base("ixvivex.persistence.tests.lockedMaterialRule")
        {
        }

        protected override bool CanDelete(Material entity)
        {
            // Every other name passes, null included.
            return entity.Name != "locked";
        }

        public override void SetReferenceToNull(object domainInstance)
        {
        }

        protected override Iesi.Collections.ISet DoEvaluateNullableReferences(Iesi.Collections.ISet target)
        {
            return null;
        }

        protected override Iesi.Collections.ISet DoEvaluateCascadeDelete(Iesi.Collections.ISet target)
        {
            // An empty set: deleting a material cascades to nothing else.
            return new Iesi.Collections.HashedSet();
        }
    }
}
