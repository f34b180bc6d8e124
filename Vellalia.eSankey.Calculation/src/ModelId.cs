/*
 * Wraps a non-empty string as an immutable value with string-based equality and hashing; Empty is
 * the one instance holding an empty string, made by the private constructor that skips the check.
 */
using System;

namespace Vellalia.eSankey.Calculation
{
	/// <summary>
	/// Unlike its name, this class works as a string. Not as an id
	/// </summary>
	public class ModelId : IEquatable<ModelId>
	{
		public static readonly ModelId Empty = new ModelId();

		readonly string m_Id;

		public ModelId(string id)
		{
			if (String.IsNullOrEmpty(id))
			{
				throw new ArgumentException("id");
			}
			m_Id = id;
		}

		private ModelId()
		{
			m_Id = String.Empty;
		}

		public override string ToString()
		{
			return m_Id;
		}

		#region Equality members

		public bool Equals(ModelId other)
		{
			if (ReferenceEquals(other, null)) { return false; }
			if (ReferenceEquals(this, other)) { return true; }

			return String.Equals(m_Id, other.m_Id);
		}

		public override bool Equals(object obj)
		{
			if (obj == null) { return false; }

			if (ReferenceEquals(this, obj)) { return true; }
			// Requires the exact same runtime type before comparing strings.
			if (obj.GetType() != GetType()) { return false; }

			return Equals((ModelId)obj);
		}

		public override int GetHashCode()
		{
			return m_Id == null ? 0 : m_Id.GetHashCode();
		}

		public static bool operator ==(ModelId left, ModelId right)
		{
			// Static object.Equals treats two nulls as equal and one null as unequal before
			// calling the overridden Equals.
			return Equals(left, right);
		}

		public static bool operator !=(ModelId left, ModelId right)
		{
			return !Equals(left, right);
		}
		#endregion
	}
}
