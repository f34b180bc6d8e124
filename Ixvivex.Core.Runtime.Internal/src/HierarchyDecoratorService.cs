/*
 * Collects the child objects of an arbitrary object for hierarchy display by combining several
 * decorators. For each instance type, GetHierarchyDecorators builds and caches one ordered list:
 * configured extension decorators whose type is assignable from the object's runtime type, plus
 * HierarchyDecoratorAttribute markers found on the object's own properties, with a single default
 * decorator when neither yields anything. GetChildren and HasChildren walk that list, optionally
 * filtered by decorator id through a DecoratorSet, and consult each decorator that accepts the
 * object. Configuration elements are fetched lazily from the extension registry, and StopCore
 * discards only the per-type list cache.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Security.Permissions;
using System.Xml.Schema;
using Ixvivex.Core.Runtime.Filters;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.Internal {
    [LabelDecorator("hierarchyDecoratorService.labeler", IconId="defaulticons.service.png")]
    [Service(typeof(IHierarchyDecoratorService), typeof(HierarchyDecoratorService), "ixvivex.core.runtime.hierarchyDecoratorService", "ixvivex.core.runtime.internal", Name="Hierarchy Decorator Service")]
    internal sealed class HierarchyDecoratorService : Service, IHierarchyDecoratorService {
        public const string OriginalName = "Hierarchy Decorator Service";

        /// <summary>
        /// Used both to resolve each configuration's TypeName and to build the configured decorator
        /// implementations.
        /// </summary>
        private readonly IObjectBuilderService m_ObjectBuilder;
        private readonly IExtensionRegistry m_Registry;
        /// <summary>
        /// Created once in the constructor and shared by every instance type whose list would
        /// otherwise be empty.
        /// </summary>
        private readonly IHierarchyDecorator m_DefaultHierarchyDecorator;
        /// <summary>
        /// Holds the first decorator built for each configuration id; BuildHierarchyDecorator adds
        /// entries and nothing in this class removes them, not even StopCore.
        /// </summary>
        private readonly IDictionary<string, IHierarchyDecorator> m_HierarchyDecoratorsById
            = new Dictionary<string, IHierarchyDecorator>();
        /// <summary>
        /// Sorted decorator lists keyed by the object's instance type, filled lazily by
        /// GetHierarchyDecorators and emptied by StopCore.
        /// </summary>
        private readonly Dictionary<Type, List<IHierarchyDecorator>> m_HierarchyDecoratorMap
            = new Dictionary<Type, List<IHierarchyDecorator>>();
        private IDictionary<string, HierarchyDecoratorConfiguration> m_ConfigElementsById;

        public HierarchyDecoratorService(IObjectBuilderService objectBuilder, IExtensionRegistry registry) {
            m_ObjectBuilder = objectBuilder;
            m_Registry = registry;
            m_DefaultHierarchyDecorator = new DefaultHierarchyDecorator();
        }

        private IDictionary<string, HierarchyDecoratorConfiguration> ConfigElementsById {
            get {
                // Fetched on first access; a null result leaves the field null, so the next access
                // fetches again.
                if(m_ConfigElementsById == null) {
                    ConfigurationSupplier<HierarchyDecoratorConfiguration> supplier = new ConfigurationSupplier<HierarchyDecoratorConfiguration>(m_Registry);
                    m_ConfigElementsById = supplier.Fetch("ixvivex.core.runtime.hierarchyDecorators");
                }
                return m_ConfigElementsById;
            }
        }

        [HierarchyDecoratorCategory("Configurations", "hierarchyDecorator.configurations")]
        private IEnumerable<HierarchyDecoratorConfiguration> Configurations {
            get {
                return ConfigElementsById.Values;
            }
        }

        private IDictionary<string, IHierarchyDecorator> HierarchyDecoratorsById {
            get {
                return m_HierarchyDecoratorsById;
            }
        }

        /// <summary>
        /// ScanAndAddFromPropertyInfos scans non-public instance properties, so when this service
        /// object is itself decorated, this attribute is configured with this property and becomes
        /// one of its decorators.
        /// </summary>
        [HierarchyDecorator("hierarchyDecorator.map")]
        private Dictionary<Type, List<IHierarchyDecorator>> HierarchyDecoratorMap {
            get {
                return m_HierarchyDecoratorMap;
            }
        }

        /// <summary>
        /// Concatenates the children of every decorator in the cached list that accepts the object,
        /// in order-index order; duplicates from different decorators are kept, and the result is a
        /// new ArrayList that is empty when no decorator contributes.
        /// </summary>
        IEnumerable IHierarchyDecoratorService.GetChildren(object decorated) {
            ArrayList children = new ArrayList();

            foreach(IHierarchyDecorator decorator in this.GetHierarchyDecorators(decorated)) {
                if(decorator.CanDecorate(decorated)) {
                    IEnumerable tmpChildren = decorator.GetChildren(decorated);
                    // The copy runs while holding the monitor of the returned collection itself,
                    // so writers that lock the same object are held off while it is read.
                    lock(tmpChildren) {
                        foreach(object tmp in tmpChildren) {
                            children.Add(tmp);
                        }
                    }
                }
            }

            return children;
        }

        /// <summary>
        /// Same as the overload above, but decorators whose Id fails decoratorSet.MeetsCriteria are
        /// skipped; the set is checked before CanDecorate.
        /// </summary>
        IEnumerable IHierarchyDecoratorService.GetChildren(object decorated, DecoratorSet decoratorSet) {
            ArrayList children = new ArrayList();

            foreach(IHierarchyDecorator decorator in this.GetHierarchyDecorators(decorated)) {
                if(decoratorSet.MeetsCriteria(decorator.Id) && decorator.CanDecorate(decorated)) {
                    IEnumerable tmpChildren = decorator.GetChildren(decorated);
                    lock(tmpChildren) {
                        foreach(object tmp in tmpChildren) {
                            children.Add(tmp);
                        }
                    }
                }
            }

            return children;
        }


        /// <summary>
        /// Stops at the first decorator that accepts the object and reports children, so later
        /// decorators are not consulted.
        /// </summary>
        public bool HasChildren(object decorated) {
            // Rejects null before the lookup, which reads the object's instance type.
            if(decorated == null)
                throw new ArgumentNullException();
            foreach(IHierarchyDecorator decorator in this.GetHierarchyDecorators(decorated)) {
                if(decorator.CanDecorate(decorated) && decorator.HasChildren(decorated))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// CanDecorate is tested before the set criteria here; all three conditions must hold for a
        /// decorator to count.
        /// </summary>
        public bool HasChildren(object decorated, DecoratorSet decoratorSet) {
            foreach(IHierarchyDecorator decorator in this.GetHierarchyDecorators(decorated)) {
                if(decorator.CanDecorate(decorated)
                    && decoratorSet.MeetsCriteria(decorator.Id)
                    && decorator.HasChildren(decorated))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Clears only the per-type list cache, so lists are rebuilt on demand after a restart;
        /// configurations and the by-id map are kept.
        /// </summary>
        protected override void StopCore() {
            base.StopCore();
            m_HierarchyDecoratorMap.Clear();
        }

        /// <summary>
        /// Both discovery steps inspect this particular object's runtime type, and their result is
        /// stored and returned as the same list instance for every later object with the same
        /// instance type.
        /// </summary>
        private ICollection<IHierarchyDecorator> GetHierarchyDecorators(object decorated) {
            List<IHierarchyDecorator> decorators;

            if(HierarchyDecoratorMap.TryGetValue(decorated.GetInstanceType(), out decorators)) {
                return decorators;
            }
            List<IHierarchyDecorator> applicableDecorators = new List<IHierarchyDecorator>();
            AddExtensionDecorators(decorated, applicableDecorators);
            AddAttributeDecorators(decorated, applicableDecorators);
            if(applicableDecorators.Count == 0) {
                // add null decorator for running compares
                applicableDecorators.Add(m_DefaultHierarchyDecorator);
            }
            // Ascending by HierarchyDecoratorOrderIndexAttribute, with a missing attribute
            // counting as 0. Example: indexes 5, none and -1 sort to -1, 0, 5. List.Sort is
            // unstable, so decorators with equal indexes have no guaranteed relative order.
            applicableDecorators.Sort(SortDecoratorsByOrderIndex);
            HierarchyDecoratorMap.Add(decorated.GetInstanceType(), applicableDecorators);
            return applicableDecorators;
        }

        /// <summary>
        /// A null on either side compares as equal to anything.
        /// </summary>
        private static int SortDecoratorsByOrderIndex(IHierarchyDecorator a, IHierarchyDecorator b) {
            if(a == null || b == null) {
                return 0;
            }
            return GetOrderIndex(a).CompareTo(GetOrderIndex(b));
        }

        private static int GetOrderIndex(IHierarchyDecorator hierarchyDecorator) {
            int orderIndex = 0;
            // Reads the attribute from the decorator's concrete type, inherited declarations
            // included; any count other than exactly one gives 0.
            object[] customAttribute = hierarchyDecorator.GetType().GetCustomAttributes(typeof(HierarchyDecoratorOrderIndexAttribute), true);
            if(customAttribute.Length == 1) {
                orderIndex = ((HierarchyDecoratorOrderIndexAttribute)customAttribute[0]).OrderIndex;
            }
            return orderIndex;
        }

        /// <summary>
        /// For each configuration, resolves TypeName and, if the object's runtime type is that type
        /// or derives from or implements it, builds a decorator from the configuration's
        /// Implementation. The order follows the configuration dictionary's enumeration.
        /// </summary>
        private void AddExtensionDecorators(object decorated, ICollection<IHierarchyDecorator> decorators) {
            foreach(HierarchyDecoratorConfiguration cfg in this.ConfigElementsById.Values) {
                Type candidateDecoratedType = m_ObjectBuilder.ResolveType(cfg.TypeName);
                if(this.Log.IsDebugEnabled) {
                    this.Log.DebugFormat(CultureInfo.InvariantCulture, " Inspecting candidate: {0}", cfg.TypeName);
                }
                if(candidateDecoratedType.IsAssignableFrom(decorated.GetType())) {
                    IHierarchyDecorator hierarchyDecorator = BuildHierarchyDecorator(cfg);
                    decorators.Add(hierarchyDecorator);
                }
            }
        }

        /// <summary>
        /// Public and non-public instance properties of the runtime type are scanned; static
        /// properties are not.
        /// </summary>
        private static void AddAttributeDecorators(object decorated, ICollection<IHierarchyDecorator> decorators) {
            ScanAndAddFromPropertyInfos(decorated.GetType()
                .GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic), decorators);
        }

        private static void ScanAndAddFromPropertyInfos(IEnumerable<PropertyInfo> propertyInfos, ICollection<IHierarchyDecorator> decorators) {
            foreach(var propertyInfo in propertyInfos) {
                HierarchyDecoratorAttribute hierarchyDecoratorAttribute;
                // Each attribute found is configured with the PropertyInfo it sits on and is then
                // used itself as a decorator.
                if(Utils.TryGetCustomAttribute(propertyInfo, out hierarchyDecoratorAttribute, true)) {
                    ((IConfigurable<PropertyInfo>)hierarchyDecoratorAttribute).Configure(propertyInfo);
                    decorators.Add(hierarchyDecoratorAttribute);
                }
            }
        }

        private IHierarchyDecorator BuildHierarchyDecorator(HierarchyDecoratorConfiguration cfg) {
            // Builds a new transient instance per call, so one configuration matched by two
            // instance types yields two separate instances.
            IHierarchyDecorator hierarchyDecorator = m_ObjectBuilder.BuildTransient<IHierarchyDecorator>(cfg.Implementation);

            if(this.Log.IsDebugEnabled) {
                this.Log.DebugFormat(CultureInfo.InvariantCulture, "hierarchy decorator ---> '{0}' was created.", hierarchyDecorator.DecoratedType);
            }

            // First one wins: a later instance for a known id is still returned and added to the
            // type's list, but it is not recorded by id.
            if(!HierarchyDecoratorsById.ContainsKey(cfg.Id)) {
                HierarchyDecoratorsById.Add(cfg.Id, hierarchyDecorator);
            }

            return hierarchyDecorator;
        }

        public override string ToString() {
            return String.Format(CultureInfo.InvariantCulture, "{0} ({1})", OriginalName, this.GetType().FullName);
        }
    }
}
