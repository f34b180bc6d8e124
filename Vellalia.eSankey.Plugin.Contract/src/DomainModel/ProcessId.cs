/*
 * Identifies a process by a Guid that the constructor requires to differ from Guid.Empty. Equal
 * Guids give equal ids and equal hash codes, and ToString yields the Guid's default text form.
 */
using System;

namespace Vellalia.eSankey.Plugin.Contract.DomainModel
{
    public class ProcessId : IEquatable<ProcessId>
    {
        private readonly Guid m_Id;

        public ProcessId(Guid id)
        {
            if (id == Guid.Empty)
            {
                throw new ArgumentNullException(nameof(id));
            }

            m_Id = id;
        }

        public override string ToString()
        {
            return m_Id.ToString();
        }

        public bool Equals(ProcessId other)
        {
            return !(other is null) && m_Id.Equals(other.m_Id);
        }

        public override bool Equals(object obj)
        {
            // Requires the exact runtime type, so an instance of a subclass never equals a
            // ProcessId, even with the same Guid.
            return obj != null && obj.GetType() == GetType() && Equals((ProcessId) obj);
        }

        public override int GetHashCode()
        {
            return m_Id.GetHashCode();
        }
        
        public static bool operator==(ProcessId left, ProcessId right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ProcessId left, ProcessId right)
        {
            return !Equals(left, right);
        }
    }
}
