using System;
using System.Resources;

namespace Vellalia.Windows.Forms
{
    /// <summary>
    /// For localizing enum values.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <example><code>
    /// ResourceManager manager = Resources.VellaliaLanguage;
    /// EnumLocalizer{Test} local = new EnumLocalizer{Test}(manager, Test.TestValueA);
    /// Console.WriteLine(local.ToString()); 
    /// </code></example>
    public sealed class EnumLocalizer<T>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumLocalizer&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager.</param>
        /// <param name="enumValue">The enum value.</param>
        public EnumLocalizer(ResourceManager resourceManager, T enumValue)
            : this(resourceManager)
        {
            m_EnumValue = enumValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumLocalizer&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager.</param>
        public EnumLocalizer(ResourceManager resourceManager)
        {
            // The language gives no enum constraint on T, so this is checked at runtime and the
            // constructor throws for any other type.
            if (!typeof(T).IsEnum)
            {
                throw new InvalidCastException("Type is no enum type.");
            }

            if (resourceManager == null)
            {
                throw new ArgumentNullException("resourceManager");
            }

            m_ResourceManager = resourceManager;
            // Until a value is given, Value is default(T), which is the enum member with value 0,
            // or just the number 0 if there is no such member.
            m_EnumValue = default(T);
        }

        #endregion
         
        #region Implemented Interfaces

        #region IToString

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public string GetLocalizedValue(T enumValue)
        {
            // This replaces the stored value, so later ToString calls on the same instance use
            // this value too.
            m_EnumValue = enumValue;
            return ToString();
        }
        #endregion

        #endregion

        #region Event Overrides

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {            
            // The resource key is the enum type name, an underscore and the value's name, e.g.
            // Test.TestValueA gives "Test_TestValueA". GetString returns null if there is no such
            // resource.
            return m_ResourceManager.GetString(String.Format("{0}_{1}", typeof(T).Name, Value));
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        public T Value
        {
            get
            {
                return m_EnumValue;
            }
        }

        #endregion

        #region Member variables

        private readonly ResourceManager m_ResourceManager;
        private T m_EnumValue;

        #endregion
    }
}
