#region Using Directives
using System;

using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Utilities;

using Reflection = System.Reflection;
#endregion

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Defines a sealed class that uses reflection to determine how to label the attributed class. <see cref="LabelDecoratorAttribute"/>
    /// </summary>
    [Experimental("Needs review.")]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    public sealed class LabelDecoratorAttribute : Attribute, ILabelDecorator, IConfigurable<string>, IRuntimePart, IIdentifiable<string>, IConfigurable<Type>
    {
        /// <summary>
        /// Sets all three identifiers after the single-id constructor has filled in its defaults,
        /// so every default is replaced.
        /// </summary>
        public LabelDecoratorAttribute(string id, string nameIdentifier, string descriptionIdentifier, string typeDescriptionIdentifier) : this(id)
        {
            NameIdentifier = nameIdentifier;
            DescriptionIdentifier = descriptionIdentifier;
            TypeDescriptionIdentifier = typeDescriptionIdentifier;
        }


        /// <summary>
        /// The type description keeps the default set by the single-id constructor, so
        /// GetTypeDescription returns the runtime type name.
        /// </summary>
        public LabelDecoratorAttribute(string id, string nameIdentifier, string descriptionIdentifier) : this(id)
        {
            NameIdentifier = nameIdentifier;
            DescriptionIdentifier = descriptionIdentifier;
        }


        /// <summary>
        /// Name and description default to the object's ToString result, and the type description
        /// defaults to the type name, so no reflection is needed unless a property name is
        /// configured.
        /// </summary>
        public LabelDecoratorAttribute(string id)
        {
            m_Id = id;
            NameIdentifier = ToStringIdentifier;
            DescriptionIdentifier = ToStringIdentifier;
            TypeDescriptionIdentifier = CSharpTypeNameIdentifier;
        }

        /// <summary>
        /// The log provider is not used; the id is a new random GUID string, so two instances built
        /// this way never share an id.
        /// </summary>
        public LabelDecoratorAttribute(ILogProvider logProvider) : this(Guid.NewGuid().ToString())
        {
        }        
        

        #region Public Properties

        public string NameIdentifier { get; set; }
        public string TypeDescriptionIdentifier { get; set; }
        public string DescriptionIdentifier { get; set; }
        public string IconIdIdentifier { get; set; }

        /// <summary>
        /// Falls back to IconIdIdentifier when no selected identifier is set, so GetSelectedIconId
        /// reads the same property as GetIconId by default.
        /// </summary>
        public string SelectedIconIdIdentifier
        {
            get
            {
                if (string.IsNullOrEmpty(m_SelectedIconIdIdentifier))
                {
                    return IconIdIdentifier;
                }
                return m_SelectedIconIdIdentifier;
            }            
            set { m_SelectedIconIdIdentifier = value; }
        }

        /// <summary>
        /// The getter stores the default into the field, so after the first read SelectedIconId
        /// also sees the default rather than an empty value.
        /// </summary>
        public string IconId
        {
            get
            {
                if (string.IsNullOrEmpty(m_IconId))
                {
                    // This is the runtime default icon.
                    m_IconId = "defaulticons.error.png";
                }
                return m_IconId;
            }
            set { m_IconId = value; }
        }

        /// <summary>
        /// Falls back to the field, not the IconId property, so it can return null or empty if
        /// IconId has never been read or set.
        /// </summary>
        public string SelectedIconId
        {
            get
            {
                if (string.IsNullOrEmpty(m_SelectedIconId))
                {
                    return m_IconId;
                }
                return m_SelectedIconId;
            }
            set { m_SelectedIconId = value; }
        }

        #endregion
        
        #region Private Properties

        /// <summary>
        /// Set only through Configure(Type); CanDecorate throws a NullReferenceException until
        /// Configure has been called.
        /// </summary>
        private Type DecoratedType { get; set; }

        #endregion

        #region Private and Protected Methods

        /// <summary>
        /// Searches public and non-public instance properties. A null value becomes the text "null"
        /// and other values use ToString. A missing property is logged and raises
        /// PlatformConfigurationException.
        /// </summary>
        private string GetValueViaReflection(object decorated, string propertyName)
        {
            Type type = decorated.GetType();
            var property = type.GetProperty(propertyName, Reflection.BindingFlags.Public | Reflection.BindingFlags.NonPublic | Reflection.BindingFlags.Instance);

            if (property != null)
            {
                var value = property.GetValue(decorated, null);
                // The string check comes first so a string value is returned as it is, without a
                // ToString call.
                return (value as string) ?? (value == null ? "null" : value.ToString());
            }

            var errorMsg = String.Format("No property with name '{0}' on Type '{1}' found.", propertyName, type);
            this.Log.Error(errorMsg);
            throw new PlatformConfigurationException(errorMsg);
        }

        #endregion

        #region ILabelDecorator Members

        /// <summary>
        /// Test if the given object can be decorated.
        /// </summary>
        /// <param name="decorated">The object to be tested.</param>
        /// <returns><code>false</code> if the incoming test object cannot be decorate, <code>true</code> otherwise.</returns>
        bool ILabelDecorator.CanDecorate(object decorated)
        {
            // True for the configured type, its subclasses and its implementers. A null argument
            // throws because GetType is called on it.
            return DecoratedType.IsAssignableFrom(decorated.GetType());
        }

        /// <summary>
        /// Get the name of the object.
        /// </summary>
        /// <param name="decorated">The object to decorate.</param>
        /// <returns>A string representing the name of the object.</returns>
        string ILabelDecorator.GetName(object decorated)
        {
            // The identifier is compared by ordinal string equality, so only the exact text
            // "ToString" selects the ToString path.
            if (NameIdentifier == ToStringIdentifier)
            {
                return decorated.ToString();
            }
            return GetValueViaReflection(decorated, NameIdentifier);
        }

        /// <summary>
        /// Get the simple unqualified object name like 'int', 'string', 'DateTime'.
        /// </summary>
        /// <param name="decorated">The object to decorate.</param>
        /// <returns>A string representing the simple unqualified object name.</returns>
        string ILabelDecorator.GetTypeDescription(object decorated)
        {
            if (TypeDescriptionIdentifier == CSharpTypeNameIdentifier)
            {
                // Uses GetInstanceType rather than GetType, so the type it reports can differ from
                // the raw runtime type.
                return decorated.GetInstanceType().Name;
            }
            return GetValueViaReflection(decorated, TypeDescriptionIdentifier);
        }

        /// <summary>
        /// Gets the description of the object, either from ToString or from the named property.
        /// </summary>
        string ILabelDecorator.GetDescription(object decorated)
        {
            if (DescriptionIdentifier == ToStringIdentifier)
            {
                return decorated.ToString();
            }
            return GetValueViaReflection(decorated, DescriptionIdentifier);
        }

        /// <summary>
        /// Get the ID of the icon of the object.
        /// </summary>
        /// <param name="decorated">The object to decorate.</param>
        /// <returns>A string representing the ID of the icon of the object.</returns>
        string ILabelDecorator.GetIconId(object decorated)
        {
            // A configured property identifier takes precedence over the fixed IconId.
            if (!string.IsNullOrEmpty(IconIdIdentifier))
            {
                return GetValueViaReflection(decorated, IconIdIdentifier);
            }
            return IconId;
        }

        /// <summary>
        /// Get the ID of the icon of the decorated object.
        /// </summary>
        /// <param name="decorated">The object to decorate.</param>
        /// <returns>A string representing the ID of the icon of the decorated object.</returns>
        string ILabelDecorator.GetSelectedIconId(object decorated)
        {
            // Through the fallback in SelectedIconIdIdentifier, this branch is also taken when
            // only IconIdIdentifier is set.
            if (!string.IsNullOrEmpty(SelectedIconIdIdentifier))
            {
                return GetValueViaReflection(decorated, SelectedIconIdIdentifier);
            }
            return SelectedIconId;
        }

        /// <summary>
        /// The string configuration is accepted and ignored.
        /// </summary>
        void IConfigurable<string>.Configure(string cfg)
        {
        }
        #endregion

        #region Constants

        /// <summary>
        /// The identifier that selects the result of the object's ToString method.
        /// </summary>
        public const string ToStringIdentifier = "ToString";

        /// <summary>
        /// The text of the unqualified class type name.
        /// </summary>
        public const string CSharpTypeNameIdentifier = "GetType.Name";

        #endregion

        private string m_SelectedIconIdIdentifier;
        private string m_IconId;
        private string m_SelectedIconId;
        private readonly string m_Id;

        #region IRuntimePart Members

        public string Id
        {
            get { return m_Id; }
        }

        #endregion

        #region IConfigurable<Type> Members

        /// <summary>
        /// Sets the type that CanDecorate tests against. This must happen before CanDecorate is
        /// called.
        /// </summary>
        public void Configure(Type cfg)
        {
            DecoratedType = cfg;
        }

        #endregion

        private ILog m_Log;

        /// <summary>
        /// Retries the lookup while the log is a NullLog, so a log provider registered after the
        /// first use is still picked up.
        /// </summary>
        private ILog Log
        {
            get
            {
                if ((m_Log == null) || (m_Log is NullLog))
                {
                    ILogProvider logProvider;
                    if ((ServiceRegistry.Instance != null) && ServiceRegistry.Instance.TryGetService(out logProvider))
                    {
                        m_Log = logProvider.GetLogger(GetType());
                    }
                    else
                    {
                        m_Log = new NullLog();
                    }
                }
                return m_Log;
            }
        }
    }
}
