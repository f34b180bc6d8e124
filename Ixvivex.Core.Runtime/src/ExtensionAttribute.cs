/*
 * Marks an assembly, class or interface as contributing an extension to a named extension point.
 * The id and bundle id go to BundleBoundAttribute. The attribute may be applied more than once, is
 * inherited, and is unsealed so that subclasses can fix some arguments.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime {

	[Stable]
	[SuppressMessage("Microsoft.Performance", "CA1813:AvoidUnsealedAttributes", 
		Justification = "Inheritance intended.")]
	[AttributeUsage(
		AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Interface, 
		AllowMultiple = true, Inherited = true)]
	public class ExtensionAttribute : BundleBoundAttribute {

		#region Fields

		private readonly string m_Point;

		#endregion

		#region Constructors

		public ExtensionAttribute
		([NotNull] string id, [NotNull] string bundleId, [NotNull] string point) : base(id, bundleId) {

			// An empty point is rejected like a null one, so Point always holds text.
			if (string.IsNullOrEmpty(point)) {
				throw new StringArgumentException("point");
			}

			m_Point  = point;
		}

		public ExtensionAttribute
		([NotNull] string id, [NotNull] string bundleId, [NotNull] string point, [NotNull] Type implementation) : this(id, bundleId, point) {

			if (implementation == null) {
				throw new ArgumentNullException("implementation");
			}

			// Set only by this constructor or by the public setter. With the three-argument
			// constructor, Implementation stays null until assigned.
			Implementation = implementation;
		}

		#endregion

		#region Properties

		[NotNull]
		public string Point {
			get { return m_Point; }
		}

		[CanBeNull]
		public Type Implementation { get; set; }

		#endregion Properties
	}
}
