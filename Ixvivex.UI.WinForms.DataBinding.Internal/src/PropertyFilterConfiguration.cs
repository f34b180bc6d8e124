/*
 * Mutable holder for one property filter configuration: PropertyFilterConfigurationReader fills it
 * from XML, and DatabindingService copies its Id, filter, implementing class and
 * IgnoreClassProperties flag into its own dictionary.
 */
using System;
using System.ComponentModel;
using Ixvivex.Core.Runtime.Filters;

namespace Ixvivex.UI.WinForms.DataBinding.Internal
{
	/// <summary>
	/// Configuration defining a PropertyDescriptor filter.
	/// </summary>
	public class PropertyFilterConfiguration : IPropertyFilterConfiguration
	{
		#region IIdentifieable Members

		public string Id
		{
			get { return m_Id; }
			set { m_Id = value; }
		}

		#endregion

		/// <summary>
		/// The reader sets FilterTypeDescriptionProvider here when the XML gives no implementation
		/// attribute.
		/// </summary>
		public Type ImplementingClass
		{
			get { return m_ImplementingClass; }
			set { m_ImplementingClass = value; }
		}

		/// <summary>
		/// Name and Description are filled by the reader but not read by DatabindingService.
		/// </summary>
		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public string Description
		{
			get { return m_Description; }
			set { m_Description = value; }
		}

		public bool IgnoreClassProperties
		{
			get { return m_IgnoreClassProperties; }
			set { m_IgnoreClassProperties = value; }
		}

		public IFilter<PropertyDescriptor> FilterConfiguration
		{
			get { return m_FilterConfiguration; }
			set { m_FilterConfiguration = value; }
		}

		private string m_Id;
		private Type m_ImplementingClass;
		private string m_Name;
		private string m_Description;
		private bool m_IgnoreClassProperties;
		private IFilter<PropertyDescriptor> m_FilterConfiguration;
	}
}
