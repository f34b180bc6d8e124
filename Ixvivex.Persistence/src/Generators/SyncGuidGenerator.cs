/*
 * Keeps an identifier already set on an IIdentifiable entity and otherwise makes a comb GUID;
 * listing IIdentifierGenerator again sends interface calls to this hiding Generate rather than the
 * base one.
 */
using System;
using Ixvivex.Core.Runtime;
using NHibernate.Engine;
using NHibernate.Id;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Persistence.Generators {
	public class SyncGuidGenerator : IdentityGenerator, IIdentifierGenerator {

		#region IIdentifierGenerator Members

		public new object Generate(ISessionImplementor session, object obj) {
			IIdentifiable identifiable = obj as IIdentifiable;

			// An Id equal to its type's default, such as Guid.Empty, counts as unset and falls
			// through to generation.
			if ((identifiable != null) && (identifiable.Id != null) &&
				!Object.Equals(Utils.GetDefaultValue(identifiable.Id.GetType()), identifiable.Id))
				return identifiable.Id;

			return new GuidCombGenerator().Generate(session, obj);
		}

		#endregion
	}
}
