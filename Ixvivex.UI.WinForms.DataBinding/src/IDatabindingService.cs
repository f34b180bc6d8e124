/*
 * Contract for the data-binding service. It returns type descriptors for an instance, optionally
 * chosen by id. It wraps generic lists, domain collections or untyped lists (the last with an
 * explicit view type) as binding lists, optionally under a name, an id or a sample instance. It
 * also registers type description providers by id and adds property filter configurations by id,
 * optionally tied to an implementing class and with a flag to ignore class properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Ixvivex.Core.Runtime.Filters;
using Ixvivex.DomainModel.Default;

namespace Ixvivex.UI.WinForms.DataBinding
{
    public interface IDatabindingService
    {
        ICustomTypeDescriptor GetTypeDescriptor(object instance);
        ICustomTypeDescriptor GetTypeDescriptor(object instance, string id);

        IBindingList GetTypedBindingList<T>(IList<T> content);
        IBindingList GetTypedBindingList<T>(IList<T> content, string id);
        IBindingList GetTypedBindingList<T>(IList<T> content, string id, T instance);
        IBindingList GetTypedBindingList<T>(IList<T> content, string name, string id);

        IBindingList GetTypedBindingList<T>(IDomainCollection<T> content) where T : IDomainBase;
        IBindingList GetTypedBindingList<T>(IDomainCollection<T> content, string id) where T : IDomainBase;
        IBindingList GetTypedBindingList<T>(IDomainCollection<T> content, string name, string id) where T : IDomainBase;

        IBindingList GetTypedBindingList(IList content, Type viewType);
        IBindingList GetTypedBindingList(IList content, Type viewType, string id);
        IBindingList GetTypedBindingList(IList content, Type viewType, string name, string id);

        void RegisterTypeDescriptionProvider(string id, TypeDescriptionProvider provider);

        bool HasTypeDescriptionProvider(string id);

        void AddPropertyFilterConfiguration(string id, IFilter<PropertyDescriptor> filterConfiguration,
                                            bool ignoreClassProperties);

        void AddPropertyFilterConfiguration(string id, IFilter<PropertyDescriptor> filterConfiguration,
                                            Type implementingClass, bool ignoreClassProperties);
    }
}
