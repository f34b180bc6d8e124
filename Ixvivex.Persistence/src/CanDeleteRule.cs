using Ixvivex.Core.Utilities;

namespace Ixvivex.Persistence
{
	/// <summary>
	/// Represents the base class for CanDelete delete rules.
	/// </summary>
	public abstract class CanDeleteRule<T> : DeleteRule<T>, ICanDeleteRule
	{
		protected CanDeleteRule( [NotNull] string id )
			: base( id )
		{
		}

		#region ICanDeleteRule Members

		public bool CanDelete( [NotNull] object entity )
		{
			// Throws InvalidCastException when entity is not a T, so callers must pass only
			// objects of TargetType.
			return CanDelete( (T)entity );
		}

		#endregion

		/// <summary>
		/// Determines whether the specified enitity can be deleted.
		/// </summary>
		/// <returns><b>True</b> if deleting is allowed, otherwise <b>false</b>.</returns>
		protected virtual bool CanDelete( [NotNull] T entity )
		{
			// By default every entity may be deleted; derived rules override this to refuse.
			return true;
		}
	}
}
