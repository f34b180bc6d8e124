/*
 * Immutable string-based document identifier that compares by the exact wrapped text. Two
 * instances built from the same string are interchangeable with ==, with Equals and as dictionary
 * keys, because GetHashCode uses the same string.
 */
using System;

namespace Vellalia.eSankey.Plugin.Contract.DomainModel.Document
{
    public class DocumentId : IEquatable<DocumentId>
    {
        /// <summary>
        /// A single instance, created once when the type is first used and then shared by all
        /// callers.
        /// </summary>
        public static DocumentId Empty { get; } = new DocumentId(string.Empty);

        private readonly string m_Id;

        public DocumentId(string id)
        {
            // Null is refused here, so ToString, GetHashCode and both Equals methods can use m_Id
            // without null checks.
            if (id == null)
            {
                throw new ArgumentNullException(nameof(id));
            }

            m_Id = id;
        }

        public override string ToString()
        {
            return m_Id;
        }

        #region Overrides of Object

        public bool Equals(DocumentId other)
        {
            // This check goes through the overloaded == operator, which resolves to object.Equals
            // and returns without calling back into this method.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The comparison is ordinal, so new DocumentId("a") equals another new DocumentId("a")
            // but not new DocumentId("A").
            return string.Equals(m_Id, other.m_Id);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // The runtime types must match exactly, so an instance of a derived class never equals
            // a plain DocumentId here.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return Equals((DocumentId) obj);
        }

        public override int GetHashCode()
        {
            return m_Id.GetHashCode();
        }

        public static bool operator ==(DocumentId left, DocumentId right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(DocumentId left, DocumentId right)
        {
            return !Equals(left, right);
        }

        #endregion
    }
}
