/*
 * Exposes the property editor settings and raises PropertyChanged through INotifyPropertyChanged,
 * so listeners can react when a setting changes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Ixvivex.Core.Runtime;

namespace Ixvivex.UI.PropertyEditor
{
	public interface IPropertyEditorSettings : INotifyPropertyChanged
	{
		/// <summary>
		/// The three association lists are get-only, so callers edit their contents rather than
		/// replace them.
		/// </summary>
		IList<AssociationConfiguration> EditorAssociations { get; }

		IList<AssociationConfiguration> DefaultEditorAssociations { get; }

		IList<AssociationConfiguration> DefaultEditorContainerAssociations { get; }

		string DefaultPropertyEditorId { get; set; }

		string DefaultPropertyEditorContainerId { get; set; }

		DisplayMode DefaultDisplayMode { get; set; }

		bool UseSinglePropertyEditor { get; set; }

		bool ShowPropertyEditorOnSelectionChanges { get; set; }
	}
}
