/*
 * Answers label questions (name, description, type description, icon and selected icon ids) for
 * arbitrary objects by delegating to a label decorator chosen either by the object's instance type
 * or by an explicit decorator id. Type lookups run a fallback chain over configured decorators,
 * LabelDecoratorAttribute markers and already cached decorators, ending in a shared default
 * decorator, and cache the outcome per type. Id lookups use a separate cache fed by the same
 * builders. Every public getter then checks CanDecorate on the chosen decorator and throws
 * PlatformConfigurationException if the decorator refuses the object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml.Serialization;

using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.Internal {
    [LabelDecorator("labelDecoratorService.labeler", IconId="defaulticons.service.png")]
    [Service(typeof(ILabelDecoratorService), typeof(LabelDecoratorService), "ixvivex.core.runtime.labelDecoratorService", "ixvivex.core.runtime.internal", Name="Label Decorator Service")]
    internal sealed class LabelDecoratorService : Service, ILabelDecoratorService {
        public const string OriginalName = "Label Decorator Service";

        private readonly IExtensionRegistry m_ExtensionRegistry;
        private readonly IObjectBuilderService m_ObjectBuilder;
        private IDictionary<string, LabelDecoratorConfiguration> m_LabelDecoratorConfigurations;
        private Dictionary<string, ILabelDecorator> m_LabelDecoratorById;
        private Dictionary<Type, ILabelDecorator> m_LabelDecoratorByType;
        /// <summary>
        /// Created lazily through DefaultLabelDecorator; TryGetIconId and TryGetSelectedIconId
        /// compare decorators against this field by reference.
        /// </summary>
        private ILabelDecorator m_DefaultLabelDecorator;

        public LabelDecoratorService(IExtensionRegistry extensionRegistry, IObjectBuilderService builder) {
            m_ExtensionRegistry = extensionRegistry;
            m_ObjectBuilder = builder;
        }

        [HierarchyDecoratorCategory("Configurations", "labelDecoratorService.category.config")]
        private IDictionary<string, LabelDecoratorConfiguration> LabelDecoratorConfigurations {
            get {
                // The cached configurations are reused only when they hold entries; a null or
                // empty result is fetched from the registry again on the next access.
                if(m_LabelDecoratorConfigurations != null && m_LabelDecoratorConfigurations.Count > 0) {
                    return m_LabelDecoratorConfigurations;
                }
                var supplier = new ConfigurationSupplier<LabelDecoratorConfiguration>(m_ExtensionRegistry);
                return m_LabelDecoratorConfigurations = supplier.Fetch("ixvivex.core.runtime.labelDecorators");
            }
        }

        [HierarchyDecoratorCategory("Decorator By Id", "labelDecoratorService.category.byId")]
        private Dictionary<string, ILabelDecorator> LabelDecoratorById {
            get {
                if(m_LabelDecoratorById == null) {
                    m_LabelDecoratorById =  new Dictionary<string, ILabelDecorator>();
                }
                return m_LabelDecoratorById;
            }
        }

        [HierarchyDecoratorCategory("Decorator By Type", "labelDecoratorService.category.byType")]
        private Dictionary<Type, ILabelDecorator> LabelDecoratorByType {
            get {
                if(m_LabelDecoratorByType == null) {
                    m_LabelDecoratorByType = new Dictionary<Type, ILabelDecorator>();
                }
                return m_LabelDecoratorByType;
            }
        }

        private ILabelDecorator DefaultLabelDecorator {
            get {
                if(m_DefaultLabelDecorator == null) {
                    m_DefaultLabelDecorator = new DefaultLabelDecorator();
                }
                return m_DefaultLabelDecorator;
            }
        }

        /// <summary>
        /// Clearing the configurations forces a refetch on the next access. The by-id cache is
        /// kept, so decorators built before the stop are still returned by id.
        /// </summary>
        protected override void StopCore() {
            base.StopCore();
            if(m_LabelDecoratorConfigurations != null) {
                m_LabelDecoratorConfigurations.Clear();
            }
            this.LabelDecoratorByType.Clear();
        }

        public string GetName(object element) {
            return GetValidDecorator(element).GetName(element);
        }

        public string GetName(object element, string decoratorId) {
            return GetValidDecorator(element, decoratorId).GetName(element);
        }

        public string GetDescription(object element) {
            return GetValidDecorator(element).GetDescription(element);
        }

        public string GetDescription(object element, string decoratorId) {
            return GetValidDecorator(element, decoratorId).GetDescription(element);
        }

        public string GetTypeDescription(object element) {
            return GetValidDecorator(element).GetTypeDescription(element);
        }

        public string GetTypeDescription(object element, string decoratorId) {
            return GetValidDecorator(element, decoratorId).GetTypeDescription(element);
        }

        public string GetIconId(object element) {
            return GetValidDecorator(element).GetIconId(element);
        }

        public string GetIconId(object element, string decoratorId) {
            return GetValidDecorator(element, decoratorId).GetIconId(element);
        }

        /// <summary>
        /// Returns false with a null id when the type lookup fell back to the default decorator.
        /// The field comparison holds because the default is created through its property before
        /// GetValidDecorator can return it.
        /// </summary>
        public bool TryGetIconId(object element, out string id) {
            var decorator = GetValidDecorator(element);
            if(! ReferenceEquals(decorator, m_DefaultLabelDecorator)) {
                id = decorator.GetIconId(element);
                return true;
            }
            id = null;
            return false;
        }

        public bool TryGetSelectedIconId(object element, out string id) {
            var decorator = GetValidDecorator(element);
            if(!ReferenceEquals(decorator, m_DefaultLabelDecorator)) {
                id = decorator.GetSelectedIconId(element);
                return true;
            }
            id = null;
            return false;
        }

        public string GetSelectedIconId(object element) {
            return GetValidDecorator(element).GetSelectedIconId(element);
        }

        public string GetSelectedIconId(object element, string decoratorId) {
            return GetValidDecorator(element, decoratorId).GetSelectedIconId(element);
        }

        private ILabelDecorator GetValidDecorator(object element) {
            // Selects a decorator by the element's instance type, then checks CanDecorate.
            return GetValidDecorator(element, RetrieveLabelDecorator(element.GetInstanceType()));
        }

        private ILabelDecorator GetValidDecorator(object element, string decoratorId) {
            return GetValidDecorator(element, RetrieveLabelDecorator(decoratorId));
        }

        /// <summary>
        /// Throws PlatformConfigurationException naming both the decorator and the element when the
        /// decorator refuses; this check applies to the default decorator as well when it is the
        /// fallback.
        /// </summary>
        private static ILabelDecorator GetValidDecorator(object element, ILabelDecorator decorator) {
            if(decorator.CanDecorate(element))
                return decorator;
            else
                throw new PlatformConfigurationException(String.Format(
                    CultureInfo.InvariantCulture, "The LabelDecorator '{0}' can not be applied to the given object ({1})", decorator, element));
        }

        /// <summary>
        /// Resolution order, first hit wins: object maps to the default without caching; then the
        /// type cache; a configuration whose TypeName matches the type or one of its base classes;
        /// a LabelDecoratorAttribute on the type or its interfaces; a cached non-default decorator
        /// for a type it is assignable to; a configuration naming an interface it implements; and
        /// finally the default, which is cached for the type.
        /// </summary>
        private ILabelDecorator RetrieveLabelDecorator(Type decoratedType) {
            if(decoratedType == typeof(object)) {
                return DefaultLabelDecorator;
            }
            if(LabelDecoratorByType.ContainsKey(decoratedType)) {
                return LabelDecoratorByType[decoratedType];
            }
            LabelDecoratorConfiguration cfg;
            if(ExistsDecoratorConfigurationForType(decoratedType, out cfg)) {
                // exact match found
                if(BuildDecoratorForType(decoratedType, cfg)) {
                    // BuildDecoratorForType returns true or throws, so this return is the normal
                    // outcome of a match; the instance is cached under decoratedType even when the
                    // matching configuration named a base class.
                    return LabelDecoratorByType[decoratedType];
                }
            }
            // search by attribute
            if(this.IsTypeDecoratableByAttribute(decoratedType)) {
                // IsTypeDecoratableByAttribute has already cached the configured attribute under
                // this type.
                return LabelDecoratorByType[decoratedType];
            }

            // no config for type, lets see if there's some type of which it's assignable
            Type assignableType;
            // Takes the first cached key the type is assignable to, in dictionary order. Default
            // entries are skipped, so a base type that fell back to the default does not pass it on.
            if(ExistsAssignableDecoratorForType(decoratedType, out assignableType)) {
                // Caches the same instance under the derived type, so the next lookup stops at the
                // type cache. Example: if IFoo is cached with decorator D and Bar implements IFoo,
                // Bar is added with D.
                LabelDecoratorByType.Add(decoratedType, LabelDecoratorByType[assignableType]);
                return LabelDecoratorByType[assignableType];
            }
            // Each configuration's TypeName is cut at its first comma and matched by name against
            // the interfaces the type implements.
            if(ExistsAssignableConfigurationForType(decoratedType, out cfg)) {
                // match found
                if(BuildDecoratorForType(decoratedType, cfg)) {
                    return LabelDecoratorByType[decoratedType];
                }
            }
            if(this.Log.IsDebugEnabled) {
                this.Log.DebugFormat(
                    CultureInfo.InvariantCulture, "A label decorator for {0} could not be found. Using default decorator.)", decoratedType);
            }
            // Caching the default stops the chain from running again for this type until StopCore
            // clears the type cache.
            LabelDecoratorByType.Add(decoratedType, DefaultLabelDecorator);

            return DefaultLabelDecorator;
        }

        /// <summary>
        /// Id lookups never touch the type cache. An unknown id yields the default decorator
        /// without caching it, and only configured ids or ids already registered by attribute
        /// decorators are found.
        /// </summary>
        private ILabelDecorator RetrieveLabelDecorator(string id) {
            if(LabelDecoratorById.ContainsKey(id)) {
                return LabelDecoratorById[id];
            }
            LabelDecoratorConfiguration configuration;
            if(LabelDecoratorConfigurations.TryGetValue(id, out configuration)) {
                // The decorator is cached by id only, so the type cache is left untouched.
                if(BuildDecoratorForType(null, configuration))
                    return LabelDecoratorById[id];
            }
            return DefaultLabelDecorator;
        }

        /// <summary>
        /// Checks the type's own LabelDecoratorAttribute, inherited ones included, before each
        /// interface in the order Type.GetInterfaces returns, which is not a defined order; the
        /// first hit is configured and cached for decoratedType.
        /// </summary>
        private bool IsTypeDecoratableByAttribute(Type decoratedType) {
            LabelDecoratorAttribute attrib;
            if(Utils.TryGetCustomAttribute(decoratedType, out attrib, true)) {
                AddAndConfigureLabelDecoratorAttribute(attrib, decoratedType);
                return true;
            }
            Type[] interfaces = decoratedType.GetInterfaces();
            foreach(Type intf in interfaces) {
                if(Utils.TryGetCustomAttribute(intf, out attrib, true)) {
                    AddAndConfigureLabelDecoratorAttribute(attrib, decoratedType);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The attribute is itself the decorator: it is configured with the decorated type, cached
        /// under that type, and recorded by id only if the id is new.
        /// </summary>
        private void AddAndConfigureLabelDecoratorAttribute(LabelDecoratorAttribute attrib, Type decoratedType) {
            ILabelDecorator labelDecorator = attrib as ILabelDecorator;

            ((IConfigurable<Type>)labelDecorator).Configure(decoratedType);

            LabelDecoratorByType.Add(decoratedType, labelDecorator);

            if(!LabelDecoratorById.ContainsKey(labelDecorator.Id)) {
                LabelDecoratorById.Add(labelDecorator.Id, labelDecorator);
            }
        }

        /// <summary>
        /// Walks the base-class chain, testing the type's implementation name, then its base
        /// type's, and stops after object. Example: for Bar deriving from Foo with a configuration
        /// for Foo, the Bar test fails and the Foo test matches.
        /// </summary>
        private bool ExistsDecoratorConfigurationForType(Type type, out LabelDecoratorConfiguration cfg) {
            string prefixedImplementationName = Utils.GetImplementationName(type);

            if(TypeNameMatchesConfig(prefixedImplementationName, out cfg)) {
                return true;
            }
            if(type != typeof(object)) {
                return ExistsDecoratorConfigurationForType(type.BaseType, out cfg);
            }
            return false;
        }

        /// <summary>
        /// Linear scan with ordinal string equality; if several configurations name the same type,
        /// the first in dictionary order wins.
        /// </summary>
        private bool TypeNameMatchesConfig(string typeName, out LabelDecoratorConfiguration cfg) {
            foreach(var configuration in LabelDecoratorConfigurations.Values) {
                if(configuration.TypeName == typeName) {
                    cfg = configuration;
                    return true;
                }
            }
            cfg = null;
            return false;
        }

        /// <summary>
        /// Checks whether a label decorator for a type was already configured,
        /// which is assignable to type.
        /// </summary>
        /// <param name="type">The search type</param>
        /// <returns>True if such a label decorator was found, false otherwise</returns>
        private bool ExistsAssignableDecoratorForType(Type type, out Type assignableType) {
            foreach(var decoratorType in this.LabelDecoratorByType.Keys) {
                if(decoratorType.IsAssignableFrom(type) && !ReferenceEquals(this.LabelDecoratorByType[decoratorType], DefaultLabelDecorator)) {
                    assignableType = decoratorType;
                    return true;
                }
            }
            assignableType = null;
            return false;
        }

        /// <summary>
        /// Checkes whether type is assignable to type specified in the label decorator's configuration.
        /// </summary>
        /// <param name="type">The search type</param>
        /// <returns>True if a label decorator for an assignable type was found, false otherwise</returns>
        private bool ExistsAssignableConfigurationForType(Type type, out LabelDecoratorConfiguration cfg) {
            foreach(LabelDecoratorConfiguration configuration in this.LabelDecoratorConfigurations.Values) {
                // GetInterface searches interfaces only, so a configuration naming a class never
                // matches here.
                string fullTypeName = GetFullTypeName(configuration.TypeName);
                var interfaceType = type.GetInterface(fullTypeName);
                if(interfaceType != null) {
                    cfg = configuration;
                    return true;
                }
            }
            cfg = null;
            return false;
        }

        /// <summary>
        /// Example: "My.Space.IFoo, My.Assembly" splits to "My.Space.IFoo"; a name without a comma
        /// is returned unchanged.
        /// </summary>
        private static string GetFullTypeName(string implementationName) {
            var classNameAndAssembly = implementationName.Split(',');
            return classNameAndAssembly[0];
        }

        /// <summary>
        /// Builds a transient decorator from cfg.Implementation and configures it with cfg.Id; a
        /// null type means the decorator is cached by id only. Any exception is wrapped in
        /// PlatformConfigurationException carrying the implementation and id, so the method returns
        /// true or throws.
        /// </summary>
        private bool BuildDecoratorForType(Type type, LabelDecoratorConfiguration cfg) {
            try {
                ILabelDecorator instance = m_ObjectBuilder.BuildTransient<ILabelDecorator>(cfg.Implementation);
                instance.Configure(cfg.Id);
                if(type != null) {
                    this.LabelDecoratorByType.Add(type, instance);
                }

                // First one wins by id, so when two configurations share an id, the first built
                // instance stays in the id cache.
                if(!LabelDecoratorById.ContainsKey(cfg.Id)) {
                    LabelDecoratorById.Add(cfg.Id, instance);
                }
                return true;
            }
            catch(Exception e) {
                throw new PlatformConfigurationException(
                    String.Format(CultureInfo.InvariantCulture, "The Label Decorator '{0}' in contribution '{1}' could not be loaded.", cfg.Implementation, cfg.Id), e);
            }
        }

        /// <summary>
        /// Looks only at configuration ids, so an id known solely from an attribute decorator
        /// reports false; the call may trigger a configuration fetch.
        /// </summary>
        public bool Contains(string decoratorId) {
            return this.LabelDecoratorConfigurations.ContainsKey(decoratorId);
        }

        public override string ToString() {
            return String.Format(CultureInfo.InvariantCulture, "{0} ({1})", OriginalName, this.GetType().FullName);
        }
    }
}
