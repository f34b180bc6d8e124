/*
 * Declares an extension point by id and owning bundle id. The attribute can be repeated on
 * assemblies, classes and interfaces, and adds nothing beyond BundleBoundAttribute.
 */
using System;
using System.Reflection;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.Core.Runtime {
	[Stable]
	[AttributeUsage( 
		AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Interface, 
		AllowMultiple = true)]
	public sealed class ExtensionPointAttribute : BundleBoundAttribute {

        #region Constructor
		
		public ExtensionPointAttribute(string id, string bundleId) : base(id, bundleId) {}

        #endregion
	}
}
