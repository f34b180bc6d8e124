/*
 * Holds the editor's display and file-extension settings, and writes the two gutter flags straight
 * into the QWhale control's gutter options. Initialize loads the default extension, the extension
 * filters and the line-number flag from ControlSettings. The filter list falls back to an empty
 * collection when it is read while null. The current extension falls back to the default extension
 * when it is unset.
 */
using QWhale.Editor;
using Vellalia.SyntaxEditor.Settings;

namespace Vellalia.SyntaxEditor
{
	public class EditorSettings : IEditorSettings
	{
		private SyntaxEdit m_QWSyntaxEdit;
		private bool m_ShowLineNumbers;
		private bool m_LinesOnGutter;
		private FileExtensionFilterCollection m_ExtensionFilters;
		private string m_FileExtension;

		public EditorSettings(SyntaxEdit qwhaleSyntaxEdit)
		{ 
			m_QWSyntaxEdit = qwhaleSyntaxEdit;
		}

		public virtual void Initialize()
		{
			ControlSettings cs = new ControlSettings();
			DefaultFileExtension = cs.DefaultFileExtension;
			FileExtensionFilters = cs.FileExtensionFilters;
			ShowLineNumbers = cs.ShowLineNumbers;
		}

		public bool ShowLineNumbers
		{
			get { return m_ShowLineNumbers; }
			set
			{
				// The gutter is touched only when the value actually changes. Clearing uses XOR,
				// which toggles the PaintLineNumbers flag rather than masking it out.
				if (m_ShowLineNumbers != value)
				{
					m_ShowLineNumbers = value;

					if (m_ShowLineNumbers)
					{
						m_QWSyntaxEdit.Gutter.Options = m_QWSyntaxEdit.Gutter.Options | QWhale.Editor.GutterOptions.PaintLineNumbers;
					}
					else
					{
						m_QWSyntaxEdit.Gutter.Options = m_QWSyntaxEdit.Gutter.Options ^ QWhale.Editor.GutterOptions.PaintLineNumbers;
					}
				}
			}
		}

		public string DefaultFileExtension 
		{
			get;
			set;
		}

		public bool ShowLineNumbersOnGutter
		{
			get { return m_LinesOnGutter; }
			set
			{
				// Handled the same way as ShowLineNumbers, but for the PaintLinesOnGutter flag,
				// and Initialize does not set it.
				if (m_LinesOnGutter != value)
				{
					m_LinesOnGutter = value;

					if (m_LinesOnGutter)
					{
						m_QWSyntaxEdit.Gutter.Options = (QWhale.Editor.GutterOptions.PaintLinesOnGutter | m_QWSyntaxEdit.Gutter.Options);
					}
					else
					{
						m_QWSyntaxEdit.Gutter.Options = (QWhale.Editor.GutterOptions.PaintLinesOnGutter ^ m_QWSyntaxEdit.Gutter.Options);
					}
				}
			}
		}

		public FileExtensionFilterCollection FileExtensionFilters
		{
			get 
			{
				// A null filter list, whether never set or set to null, is replaced on read by a
				// new empty collection, which is then kept.
				if (m_ExtensionFilters == null)
				{
					m_ExtensionFilters = new FileExtensionFilterCollection();
				}
				return m_ExtensionFilters;
			}
			set 
			{
				m_ExtensionFilters = value;
			}
		}

		public string FileExtension
		{
			get
			{
				// When unset, the default extension is copied in and kept, so once the copied
				// value is non-empty, later changes to DefaultFileExtension no longer reach it.
				if (string.IsNullOrEmpty(m_FileExtension))
				{
					m_FileExtension = this.DefaultFileExtension;
				}
				return m_FileExtension;
			}
			set
			{
				m_FileExtension = value;
			}
		}
	}
}
