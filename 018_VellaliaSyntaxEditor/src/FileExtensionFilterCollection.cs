using System;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace Vellalia.SyntaxEditor
{
	/// <summary>
	/// Builds the filter string for open and save dialogs, with entries joined by a pipe, e.g.
	/// "Text|*.txt|All|*.*".
	/// </summary>
	public class FileExtensionFilterCollection : List<FileExtensionFilter>
	{
		public string[] ToStringArray()
		{
			string[] aStr = new string[this.Count];
			for (int i = 0; i < this.Count; i++)
			{
				aStr[i] = this[i].ToString();
			}
			return aStr;
		}

		public override string ToString()
		{
			string[] aStr = ToStringArray();
			return String.Join("|", aStr);
		}
	}
}
