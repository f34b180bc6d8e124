/*
 * A repeatable class attribute that passes the constant ExtendingPropertiesId to the
 * ExtensionAttribute base, along with the id, bundle id and implementation, and records the
 * extended type. Unless it is set explicitly, its Configuration is generated on demand as a
 * one-element XML string naming the id, the extended type and the implementation.
 */
using System;
using System.Text;
using System.Globalization;

using Ixvivex.Core.Utilities;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.Core.Runtime
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple=true, Inherited=false)]
	[BaseTypeRequired(typeof(IExtendingProperty))]
	[Stable]
	public sealed class ExtendingPropertyAttribute : ExtensionAttribute
	{
		#region Fields

		private const string ExtendingPropertiesId = "ixvivex.core.runtime.extendingProperties";

		private readonly Type m_ExtendedType;

		private string m_Configuration;

		#endregion

		#region Constructor

		public ExtendingPropertyAttribute(string id, string bundleId, Type implementation, Type extendedType) : base(id, bundleId, ExtendingPropertiesId, implementation)
		{
			m_ExtendedType = extendedType;
		}

		#endregion

		#region Properties

		public Type ExtendedType
		{
			get
			{
				return m_ExtendedType;
			}
		}

		public override string Configuration
		{
			get
			{
				// The XML is built on the first read and then cached; assigning null through the
				// setter makes the next read rebuild it.
				if( m_Configuration == null )
				{
					m_Configuration = GetConfigurationXml();
				}

				return m_Configuration;
			}
			set
			{
				m_Configuration = value;
			}
		}

		#endregion

		#region Methods

		private string GetConfigurationXml()
		{
			var builder = new StringBuilder();

			// Invariant culture keeps the output independent of the current locale; the result has
			// the form <extendingProperty id='…' extendedType='…' implementation='…' />.
			builder.Append(string.Format(CultureInfo.InvariantCulture, "<{0} {1}='{2}' {3}='{4}' {5}='{6}' />", 
				"extendingProperty", 
				"id", this.Id, 
				"extendedType", Utils.GetImplementationName(this.ExtendedType), 
				"implementation", Utils.GetImplementationName(this.Implementation)
				));

			return builder.ToString();
		}

		#endregion
	}
}
