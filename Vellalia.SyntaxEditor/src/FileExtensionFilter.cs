/*
 * Describes one file-dialog filter entry: a display name, an extension and the name of a syntax
 * parser chosen through a modal editor. Setting an extension validates it after stripping a
 * leading "*.". An invalid extension brings up a warning message box but is stored anyway.
 * ToString turns the name and extension into a "Name|*.ext" filter string.
 */
using System;
using Vellalia.SyntaxEditor.Properties;
using System.ComponentModel;
using System.Drawing.Design;

namespace Vellalia.SyntaxEditor
{
	public class FileExtensionFilter
	{
		private string m_Name;
		private const string Pattern_StarDot = @"^(\*\.)";
		/// <summary>
		/// Accepts one or more characters other than / \ : * ? " &lt; &gt; and |, so "*.c" passes
		/// as "c", while "*.c*" leaves "c*" and fails.
		/// </summary>
		private const string Pattern_FileExtension = @"^([^\/\\:*?""<>|]+)$";
		private string m_Extension;
		private string m_SyntaxParser; 

		public FileExtensionFilter()
		{ }
		public FileExtensionFilter(string name, string extension)
		{ 
			this.Name = name;
			this.Extension = extension;
		}

		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}
		public string Extension
		{
			get { return m_Extension; }
			set
			{
				if (!string.IsNullOrEmpty(value) && !ValidateFileExtension(value))
				{
					MessageBoxHelper.ShowMessageBox(MessageBoxResources.FileExtensionInvalid, MessageBoxResources.Warning, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
				}
				m_Extension = value;
			}
		}

		private static bool ValidateFileExtension(string newFileExtension)
		{

			string fileExtensionWithoutSternDot = GetExtensionWithoutSternDot(newFileExtension);
			// A bare "*" left after stripping, as from "*.*", is accepted even though the pattern
			// rejects the star.
			if (fileExtensionWithoutSternDot == "*")
			{
				return true;
			}

			System.Text.RegularExpressions.Regex fileExtensionRegex = new System.Text.RegularExpressions.Regex(FileExtensionFilter.Pattern_FileExtension);
			return fileExtensionRegex.Match(fileExtensionWithoutSternDot).Success;
		}


		[System.ComponentModel.Editor(typeof(SelectSyntaxLanguageUiTypeEditor), typeof(UITypeEditor))]
		public string SyntaxParser 
		{ 
			get { return m_SyntaxParser; }
			set { m_SyntaxParser = value; }
		}

		public override string ToString()
		{
			if (string.IsNullOrEmpty(this.Extension))
			{
				if (string.IsNullOrEmpty(this.Name))
				{
					return string.Empty;
				}
				return this.Name;
			}
			// For example, Name "C Files" with Extension "*.c" or with "c" gives "C Files|*.c";
			// with no extension only the name is returned.
			return string.Format("{0}|*.{1}", this.Name, GetExtensionWithoutSternDot(this.Extension));
		}


		private static string GetExtensionWithoutSternDot(string extension)
		{
			string fileExtension = extension;
			if (string.IsNullOrEmpty(extension))
			{
				return string.Empty;
			}

			System.Text.RegularExpressions.Regex sternDot = new System.Text.RegularExpressions.Regex(FileExtensionFilter.Pattern_StarDot);
			if (sternDot.Match(extension).Success)
			{
				// The pattern is anchored, so at most one leading "*." is removed: "*.*.c" becomes
				// "*.c".
				fileExtension = sternDot.Replace(fileExtension, string.Empty, 1);
			}

			return fileExtension;
		}
	}
}
