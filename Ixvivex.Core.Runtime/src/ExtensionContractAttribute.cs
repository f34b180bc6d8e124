/*
 * Tags a class or interface as the contract for an extension point. The parameterless constructor
 * leaves Point null. The tag is not inherited by subclasses.
 */
using System;

namespace Ixvivex.Core.Runtime {

	[AttributeUsage(
		AttributeTargets.Class | AttributeTargets.Interface, 
		AllowMultiple = true, Inherited = false )]
	public sealed class ExtensionContractAttribute : Attribute {

		#region Fields

		private readonly string m_Point;

		#endregion

		#region Constructors

		public ExtensionContractAttribute() {}

		public ExtensionContractAttribute(string point) {
			m_Point  = point;
		}

		#endregion

		#region Properties

		public string Point {
			get { return m_Point; }
		}

		#endregion
	}
}
