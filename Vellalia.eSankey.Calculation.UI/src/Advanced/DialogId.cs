/*
 * A value object around a non-blank string id: equality and hashing use the string's ordinal
 * comparison, and ToString returns the raw id.
 */
using System;

namespace Vellalia.eSankey.Calculation.UI.Advanced
{
	public class DialogId : IEquatable<DialogId>
	{
		private readonly string m_Id;

		public DialogId(string id)
		{
			// Null, empty or whitespace-only ids throw, so m_Id is never null and Equals and
			// GetHashCode can use it directly.
			if (string.IsNullOrWhiteSpace(id))
			{
				throw new ArgumentException(nameof(id));
			}

			m_Id = id;
		}

		public bool Equals(DialogId other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return m_Id.Equals(other.m_Id);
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

			// The exact type check means an instance of a subclass never equals a DialogId, even
			// with the same id.
			if (obj.GetType() != GetType())
			{
				return false;
			}

			return Equals((DialogId)obj);
		}

		public override int GetHashCode()
		{
			return m_Id.GetHashCode();
		}

		/// <summary>
		/// This resolves to the static object.Equals, which handles null on either side, so two
		/// null DialogIds compare equal.
		/// </summary>
		public static bool operator ==(DialogId left, DialogId right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(DialogId left, DialogId right)
		{
			return !Equals(left, right);
		}

		public override string ToString()
		{
			return m_Id;
		}
	}
}
