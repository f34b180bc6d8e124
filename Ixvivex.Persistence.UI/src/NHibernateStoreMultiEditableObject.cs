/*
 * Shows one or more NHibernate stores as a single object in a property grid, with a read-only
 * Name. The attribute registers it as the multi-editable builder for INHibernateStore.
 */
using System.ComponentModel;
using Ixvivex.Core.Runtime;
using Ixvivex.UI;

namespace Ixvivex.Persistence.UI
{
	[MultiEditableObjectBuilder("ixvivex.persistence.ui.multiEditableObjectBuilder.nHibernateStore", "ixvivex.persistence.ui", typeof(MultiEditableObjectBuilder<INHibernateStore, NHibernateStoreMultiEditableObject>))]
	public class NHibernateStoreMultiEditableObject : MultiEditableObject<INHibernateStore>
	{
		private readonly ILabelDecoratorService m_LabelDecoratorService;
		private string m_DisplayName;

		public NHibernateStoreMultiEditableObject(ILabelDecoratorService labelDecoratorService)
		{
			m_LabelDecoratorService = labelDecoratorService;
		}

		[EditorBrowsable(EditorBrowsableState.Always), Browsable(true), ReadOnly(true), Core.Utilities.PropertyIndex(1)]
		public string Name
		{
			get { return GetObjectCollectionValue(project => project.Name, null); }
		}

		public override string DisplayName
		{
			get
			{
				// The label service is asked only when there are wrapped objects, and its answer
				// is cached. While the collection is empty, or the service returns null, it is
				// asked again on each read.
				if (m_DisplayName == null && Count > 0)
				{
					m_DisplayName = m_LabelDecoratorService.GetName(this);
				}
				return m_DisplayName ?? "NHibernateStore";
			}
		}
	}
}
