/*
 * Event arguments carrying one file name, set at construction and changeable afterwards through
 * FileName.
 */
using System;

namespace Vellalia.SyntaxEditor
{
	public class FileNameChangedEventArgs : EventArgs
	{
		private string m_FileName;

		public string FileName 
		{
			get { return m_FileName; }
			set { m_FileName = value; }
		}

		public FileNameChangedEventArgs(string fileName)
		{ 
			this.FileName = fileName;
		}
	}
}
