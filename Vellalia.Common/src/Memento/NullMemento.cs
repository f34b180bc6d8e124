/*
 * Null-object memento: it has no saved type, ignores any assigned information and throws
 * NotSupportedException from both CreateRelatedInstance overloads. Each read of Information
 * returns a new NullMementoInformation, so callers never get null, but they never get the same
 * object twice.
 */
using System;

namespace Vellalia.Common.Memento
{
	/// <summary>
	/// Summary description for NullMemento.
	/// </summary>
	public class NullMemento : IMemento
	{
		#region IMemento Members

		public NullMemento()
		{
		}



		public IMementoInformation Information
		{
			get
			{
				return new NullMementoInformation();
			}
			set
			{
				//does nothing
			}
		}


		public Type SavedType
		{
			get
			{
				return null;
			}
		}
		#endregion

		#region IMementoFactory Members

		public object CreateRelatedInstance ( params object[] parameter )
		{
			throw new NotSupportedException ( "Create related instance is not supported for NullMemento." );
		}

		public T CreateRelatedInstance<T> ( ) where T:IMementoSupporter
		{
			throw new NotSupportedException ( "Create related instance is not supported for NullMemento." );
		}

		#endregion



	}
}
