using System;
using System.ComponentModel;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI
{
	/// <summary>
	/// Implements an empty selection.
	/// </summary>
	[Experimental("Needs review.")]
	public class EmptySelection : ISelection
	{
		/// <summary>
		/// Ensures that this <see cref="T:EmptySelection"/> returns true for an empty check.
		/// </summary>
		[Browsable(false)]
		public bool Empty
		{
			get { return true; }
		}

		/// <summary>
		/// Determines whether this instance is equal to another.
		/// </summary>
		/// <param name="obj">The obj to compare with the current instance.</param>
		/// <returns>
		/// true if the specified object is equal to this instance; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			// Every EmptySelection equals every other one, so the fresh instances made by Select()
			// and by the lazy CurrentSelection still compare equal.
			if (obj is EmptySelection)
				return true;
			return base.Equals(obj);
		}

		/// <summary>
		/// Determines whether this instance is equal to another.
		/// </summary>
		/// <returns>
		/// A 32-bit signed integer hash code.
		/// </returns>
		public override int GetHashCode()
		{
			// Every instance has the same hash, which matches Equals treating all empty selections
			// as equal.
			return Empty.GetHashCode();
		}
	}
}
