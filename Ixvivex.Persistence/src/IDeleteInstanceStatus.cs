/*
 * Exposes the root object, a stack of root objects and the set of broken instances for a delete.
 */
using System.Collections.Generic;
using Iesi.Collections;
using System.Collections;

namespace Ixvivex.Persistence {
	public interface IDeleteInstanceStatus {
		object RootObject { get; }
		Stack RootObjects { get; }
		ISet BrokenInstances { get; }
	}
}
