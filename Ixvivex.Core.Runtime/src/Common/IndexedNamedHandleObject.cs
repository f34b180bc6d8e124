using System.Xml;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.Common
{
    /// <summary>
    /// Class for <see cref="Ixvivex.Core.Runtime.Common.INamedHandleObject"/> instance that can be ordered by usage
    /// of a property of integer type.
    /// </summary>
    public abstract class IndexedNamedHandleObject : NamedHandleObject
    {
        protected const string IndexPropertyName = "Index";
        protected const string XmlIndexPropertyName = "index";

        #region Constructors

        protected IndexedNamedHandleObject()
            : this(null)
        {
        }

        protected IndexedNamedHandleObject(string id)
            : base(id)
        {
        }
        #endregion

        /// <summary>
        /// Defaults to 0.
        /// </summary>
        private int m_Index;
        #region IIndexedObject Members

        /// <summary>
        /// Gets value of index of this instance.
        /// </summary>
        public int Index
        {
            get { return m_Index; }
            set
            {
                // OnIndexChanged runs only when the value differs, and only after the field holds
                // the new value.
                if (m_Index != value)
                {
                    var oldValue = m_Index;

                    m_Index = value;

                    OnIndexChanged(oldValue, value);
                }
            }
        }
        #endregion

        /// <summary>
        /// Does nothing by default. Index changes raise no PropertyChanged unless an override does
        /// so.
        /// </summary>
        protected virtual void OnIndexChanged(int oldValue, int newValue)
        {
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);

            // Written as an "index" attribute after the base attributes.
            XmlUtils.WriteAttribute(writer, XmlIndexPropertyName, Index);
        }
    }
}
