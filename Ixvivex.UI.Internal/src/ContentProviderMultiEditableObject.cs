/*
 * Wraps a collection of content providers as one multi-editable object, which the attribute
 * registers under the content-provider builder. It reports a fixed order index and takes its
 * display name from the first provider in the collection.
 */
using Ixvivex.Core.Runtime;
using JetBrains.Annotations;
using System.Linq;

namespace Ixvivex.UI.Internal
{

	/// <summary>
	/// Builds <see cref="ContentProviderMultiEditableObject"/> instances.
	/// </summary>
	[PublicAPI, MultiEditableObjectBuilder("ixvivex.ui.multiEditableObjectBuilders.contentProvider", "ixvivex.ui.internal", typeof(MultiEditableObjectBuilder<IContentProvider, ContentProviderMultiEditableObject>))]
	public class ContentProviderMultiEditableObject : MultiEditableObject<IContentProvider>
	{
		#region IMultiEditableObject stuff

		public override int OrderIndex
		{
			get { return 10000; }
		}

		public override string DisplayName
		{
			get
			{
				IContentProvider contentProvider = this.ObjectCollection.FirstOrDefault();
				// An empty collection falls back to the name of the IContentProvider type instead
				// of a provider's own text.
				return contentProvider != null ? contentProvider.ToString() : typeof (IContentProvider).ToString();
			}
		}

		#endregion
	}
}
