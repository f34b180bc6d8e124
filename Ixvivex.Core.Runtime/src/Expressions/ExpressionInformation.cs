using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.Expressions
{
    /// <summary>
    /// A wrapper class for information returned by each expression.
    /// </summary>
    public class ExpressionInformation
    {
        private bool m_HasDefaultVariableAccess;

        private bool m_HasSystemInformationAccess;

        private List<string> m_AccessedVariableNames;

        private List<string> m_AccessedPropertyNames;

        /// <summary>
        /// Lists all properties and variables accessed.
        /// </summary>
        /// <returns>
        /// List of all properties and variables accessed.
        /// </returns>
        public List<string> AccessedSourceNames()
        {
            var sources = new List<string>();

            // Property names come first, then variable names; a name appearing in both lists
            // appears twice.
            sources.AddRange(GetAccessedPropertyNames());
            sources.AddRange(GetAccessedVariableNames());

            return sources;
        }

        /// <summary>
        /// Checks whether the default variable is accessed
        /// in the expression.
        /// </summary>
        /// <returns>
        /// <c>True</c> if the default variable is accessed,
        /// <c>False</c> otherwise.
        /// </returns>
        public bool WasDefaultVariableAccessed()
        {
            return m_HasDefaultVariableAccess;
        }

        /// <summary>
        /// Marks default variable access. 
        /// </summary>
        public void MarkDefaultVariableAccessed()
        {
            m_HasDefaultVariableAccess = true;
        }

        /// <summary>
        /// Checks whether the system variable is accessed
        /// in the expression.
        /// </summary>
        /// <returns>
        /// <c>True</c> if the system variable is accessed,
        /// <c>False</c> otherwise.
        /// </returns>
        public bool WasSystemInformationAccessed()
        {
            return m_HasSystemInformationAccess;
        }

        /// <summary>
        /// Marks system variables access.
        /// </summary>
        public void MarkSystemInformationAccessed()
        {
            m_HasSystemInformationAccess = true;
        }

        /// <summary>
        /// Gets all accessed variable names.
        /// </summary>
        /// <returns>
        /// Collection of accessed variable names.
        /// </returns>
        public string[] GetAccessedVariableNames()
        {
            // Returns a copy, so callers cannot change the stored list.
            return m_AccessedVariableNames == null ?
                new string[0] :
                m_AccessedVariableNames.ToArray();
        }

        /// <summary>
        /// Marks a named variable access.
        /// </summary>
        /// <param name="name">
        /// Variable name.
        /// </param>
        public void AddVariableNameAccess(string name)
        {
            if (m_AccessedVariableNames == null)
            {
                // Lists are created on first use; Contains keeps each name once, in first-access
                // order.
                m_AccessedVariableNames = new List<string> { name };
            }
            else
            {
                // Contains is a linear scan, so adding n names costs O(n²).
                if (!m_AccessedVariableNames.Contains(name))
                {
                    m_AccessedVariableNames.Add(name);
                }
            }
        }

        /// <summary>
        /// Gets all accessed property names.
        /// </summary>
        /// <returns>
        /// All accessed property names.
        /// </returns>
        public string[] GetAccessedPropertyNames()
        {
            return m_AccessedPropertyNames == null ? 
                new string[0] :
				m_AccessedPropertyNames.ToArray();
        }

        /// <summary>
        /// Marks property access.
        /// </summary>
        /// <param name="name">
        /// Property name.
        /// </param>
        public void AddAccessedPropertyName(string name)
        {
			if (m_AccessedPropertyNames == null)
			{
                m_AccessedPropertyNames = new List<string> { name };
			}
			else
			{
			    if (!m_AccessedPropertyNames.Contains(name))
				{
					m_AccessedPropertyNames.Add(name);
				}
			}
        }

        /// <summary>
        /// Merges another expression information object with this one,
        /// taking all variable accesses from the other object and appending
        /// them to the ones in this.
        /// </summary>
        /// <param name="other">
        /// To merge with this instance.
        /// </param>
        public void Merge(ExpressionInformation other)
        {
            // Flags combine by OR, so merging never clears an access that is already marked.
            MergeDefaultVariableAccess(other);
            MergeSystemInformationAccess(other);
            MergeAccessedVariableNames(other);
            MergeAccessedPropertyNames(other);
        }

        /// <summary>
        /// Merges all expression information except for the default variable of the two. 
        /// </summary>
        /// <param name="other">
        /// To merge with this instance.
        /// </param>
        public void MergeExceptDefaultVariable(ExpressionInformation other)
        {
            // Leaves this instance's default-variable flag untouched whatever the other's is.
            MergeSystemInformationAccess(other);
            MergeAccessedVariableNames(other);
            MergeAccessedPropertyNames(other);
        }

        private void MergeDefaultVariableAccess(ExpressionInformation other)
        {
            m_HasDefaultVariableAccess = m_HasDefaultVariableAccess || other.m_HasDefaultVariableAccess;
        }

        private void MergeSystemInformationAccess(ExpressionInformation other)
        {
            m_HasSystemInformationAccess = m_HasSystemInformationAccess || other.m_HasSystemInformationAccess;
        }

        private void MergeAccessedVariableNames(ExpressionInformation other)
        {
            if (other.m_AccessedVariableNames != null)
            {
                if (m_AccessedVariableNames == null)
                {
                    m_AccessedVariableNames = new List<string>();
                    // Copies the names rather than sharing the other's list, so later changes to
                    // either side stay separate.
                    m_AccessedVariableNames.InsertRange(0, other.m_AccessedVariableNames);
                }
                else
                {
                    foreach (var variableName in other.m_AccessedVariableNames)
                    {
                        if (!m_AccessedVariableNames.Contains(variableName))
                        {
                            m_AccessedVariableNames.Add(variableName);
                        }
                    }
                }
            }
        }

        private void MergeAccessedPropertyNames(ExpressionInformation other)
        {
            if (other.m_AccessedPropertyNames != null)
            {
				if (m_AccessedPropertyNames == null)
				{
					m_AccessedPropertyNames = new List<string>();
					// Copies the names rather than sharing the other's list, so later changes to
					// either side stay separate.
					m_AccessedPropertyNames.InsertRange(0, other.m_AccessedPropertyNames);
				}
                else
                {
					foreach (var propertyName in other.m_AccessedPropertyNames)
					{
						if (!m_AccessedPropertyNames.Contains(propertyName))
						{
							m_AccessedPropertyNames.Add(propertyName);
						}
					}
				}
            }
        }
    }
}
