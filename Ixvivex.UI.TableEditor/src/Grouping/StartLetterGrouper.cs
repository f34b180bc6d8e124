/*
 * Wraps another grouper and cuts its group value down to a leading prefix of its text, so rows
 * group by their first letters. Name and descriptor matching go to the wrapped grouper.
 */
using System;
using System.ComponentModel;
using Ixvivex.UI.TableEditor.Grouping;

namespace Ixvivex.UI.TableEditor.Grouping
{
	public class StartLetterGrouper : GroupingInfo
	{
		readonly GroupingInfo m_Grouper;
		readonly int m_Letters;

		public StartLetterGrouper(GroupingInfo grouper) : this(grouper, 1)
		{
		}

		public StartLetterGrouper(GroupingInfo grouper, int letters)
		{
			if (grouper == null)
				throw new ArgumentNullException();

			m_Grouper = grouper;
			m_Letters = letters;
		}

		public override string ToString()
		{
			return m_Grouper.ToString();
		}

		public override bool IsProperty(PropertyDescriptor p)
		{
			return m_Grouper.IsProperty(p);
		}

		public override object Clone()
		{
			return new StartLetterGrouper(m_Grouper, m_Letters);
		}

		public override object GetGroupValue(object row)
		{
			var o = m_Grouper.GetGroupValue(row);
			// A null group value stays null instead of becoming text.
			if (o == null)
				return null;

			var s = o.ToString();
			// Values shorter than the prefix are kept whole: with 2 letters, "A" stays "A" and
			// "Smith" becomes "Sm".
			if (s.Length < m_Letters)
				return s;
			return s.Substring(0, m_Letters);
		}
	}
}
