/*
 * Walks a control tree and configures each control from metadata on the data member behind it,
 * which is found in one of two ways. A control whose Tag holds a MemberInfoIdentifier is
 * configured as soon as it is registered. Any other control is configured each time its
 * DataBindings collection changes, with the member taken from the binding's data source type and
 * field. Setting Owner starts the walk, and UpdateControls repeats it. The member is resolved by
 * reflection, must be exactly one member, and is cached per identifier. Derived enforcers supply
 * the two configurator delegates that do the actual control changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

using Ixvivex.Core.Utilities;

using Ixvivex.UI.WinForms.DataBinding.Resources;

namespace Ixvivex.UI.WinForms.DataBinding.Components
{
    /// <summary>
    /// Lets callers choose the object whose type is used to resolve a binding's member, in place of
    /// the BindingSource unwrapping in GetDataSource.
    /// </summary>
    public delegate object DataSourceResolver(Binding binding);

    public delegate void ConfigureControlFromDataBinding(Control control);

    public delegate void ConfigureControl(Control control, MemberInfoIdentifier memberInfoIdentifier);

    /// <summary>
    /// A type plus a dotted property chain. It also serves as a control's Tag for configuring that
    /// control without bindings, and as the cache key, where it is compared field by field.
    /// </summary>
    public struct MemberInfoIdentifier
    {
        public Type Type;
        public string PropertyChain;

        public MemberInfoIdentifier(Type type, string propertyChain)
        {
            Type = type;
            PropertyChain = propertyChain;
        }
    }

    public class EnforcerBase : Component
    {
        /// <summary>
        /// Keyed by the identifier as it is passed in, before UpgradeMemberInfoIdentifier and
        /// simplification run. Entries are never removed.
        /// </summary>
        private readonly Dictionary<MemberInfoIdentifier, MemberInfo> m_MemberInfoCache = new Dictionary<MemberInfoIdentifier, MemberInfo>();
        
        private Control m_Owner;
        public Control Owner
        {
            get
            {
                return m_Owner;
            }

            // The old tree is unregistered before the new one is registered, so the old controls
            // stop receiving the changed-bindings handler. Assigning the same value does nothing.
            set
            {
                if (m_Owner != value)
                {
                    if (m_Owner != null)
                        UnregisterControl(m_Owner);

                    m_Owner = value;
                    if (m_Owner != null)
                        RegisterControl(m_Owner);
                }
            }
        }
        
        /// <summary>
        /// The base class never assigns this; the derived enforcers override it to return their own
        /// configuring method.
        /// </summary>
        public virtual ConfigureControlFromDataBinding DatabindingControlConfigurator
        {
            get;
            private set;
        }

        public virtual ConfigureControl ControlConfigurator
        {
            get;
            private set;
        }

        public DataSourceResolver ResolveDataSource
        {
            get;
            set;
        }

        /// <summary>
        /// Runs on any change while at least one binding remains, removals included. The
        /// configurator reprocesses all of the control's bindings, not just the one that changed.
        /// </summary>
        protected virtual void DataBindingCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            ControlBindingsCollection bindingCollection = sender as ControlBindingsCollection;
            if (bindingCollection != null && bindingCollection.Count > 0)
            {
                DatabindingControlConfigurator(bindingCollection.Control);
            }
        }
        
        /// <summary>
        /// The recursion into child controls runs whether or not the parent passes
        /// IsDesiredControl.
        /// </summary>
        protected virtual void RegisterControl(Control control)
        {
            if (IsDesiredControl(control))
            {
                if (control.Tag != null && control.Tag is MemberInfoIdentifier)
                {
                    ControlConfigurator(control, (control.Tag as MemberInfoIdentifier?) ?? default(MemberInfoIdentifier));
                }
                else
                {
                    control.DataBindings.CollectionChanged += DataBindingCollectionChanged;
                }
            }

            foreach (Control subControl in control.Controls)
            {
                RegisterControl(subControl);
            }
        }

        /// <summary>
        /// Tagged controls are skipped because RegisterControl never subscribed them.
        /// </summary>
        protected virtual void UnregisterControl(Control control)
        {
            if (IsDesiredControl(control) && !(control.Tag is MemberInfoIdentifier))
            {
                control.DataBindings.CollectionChanged -= DataBindingCollectionChanged;
            }

            foreach (Control subControl in control.Controls)
            {
                UnregisterControl(subControl);
            }
        }

        protected virtual bool IsDesiredControl(Control control)
        {
            return true;
        }

        protected virtual MemberInfoIdentifier UpgradeMemberInfoIdentifier(MemberInfoIdentifier memberInfoIdentifier)
        {
            return memberInfoIdentifier; 
        }

        protected MemberInfo ExtractMemberInfo(Binding binding)
        {
            BindingMemberInfo bindingMemberInfo = binding.BindingMemberInfo;
            // Only bindings with an empty BindingPath get past this check; any other binding
            // throws.
            if (!String.IsNullOrEmpty(bindingMemberInfo.BindingPath))
            {
                throw new InvalidOperationException(Messages.ExtractMemberInfoNoBindingPath);
            }

            object dataSource = GetDataSource(binding);
            // BindingField may itself be a dotted chain, which ResolveMemberInfos later
            // simplifies.
            MemberInfoIdentifier memberInfoIdentifier = new MemberInfoIdentifier(dataSource.GetInstanceType(), bindingMemberInfo.BindingField);

            return ExtractMemberInfo(memberInfoIdentifier);
        }

        /// <summary>
        /// ResolveDataSource, when set, takes over completely. Otherwise a BindingSource is
        /// unwrapped by one level only, so a BindingSource nested inside another BindingSource is
        /// returned as it is.
        /// </summary>
        protected virtual object GetDataSource(Binding binding)
        {
            if (ResolveDataSource != null)
                return ResolveDataSource(binding);

            object dataSource = binding.DataSource;
            if (dataSource is BindingSource)
            {
                dataSource = ((BindingSource)dataSource).DataSource;
            }

            return dataSource;
        }

        /// <summary>
        /// Resolution must yield exactly one member. A missing name (0 members) or an overloaded
        /// method name (2 or more) throws. Failed lookups are not cached, so they throw again on
        /// every call.
        /// </summary>
        protected MemberInfo ExtractMemberInfo(MemberInfoIdentifier memberInfoIdentifier)
        {
            MemberInfo memberInfo;
            if(m_MemberInfoCache.TryGetValue(memberInfoIdentifier, out memberInfo))
            {
                return memberInfo;
            }
            MemberInfo[] memberInfos = ResolveMemberInfos(memberInfoIdentifier);
            if(memberInfos.Length != 1)
            {
                throw new InvalidOperationException(String.Format(Messages.ExtractMemberInfoTooManyMemberInfosFMT, memberInfoIdentifier.PropertyChain, memberInfos.Length));  
            }

            memberInfo = memberInfos[0];
            m_MemberInfoCache.Add(memberInfoIdentifier, memberInfo);

            return memberInfo;
        }

        protected virtual MemberInfo[] ResolveMemberInfos(MemberInfoIdentifier memberInfoIdentifier)
        {
            // The upgrade hook runs first, so any identifier it rewrites is what gets simplified.
            memberInfoIdentifier = UpgradeMemberInfoIdentifier(memberInfoIdentifier);

            memberInfoIdentifier = BuildSimplifiedMemberInfoIdentifier(memberInfoIdentifier.Type, memberInfoIdentifier.PropertyChain);

            return memberInfoIdentifier.Type.GetMember(memberInfoIdentifier.PropertyChain);
        }

        /// <summary>
        /// Reduces a chain to its last segment on the type that declares it. For example, Order
        /// with "Customer.Address.City" steps to the Customer property's type, then to the Address
        /// property's type, and returns that type paired with "City". A single segment such as
        /// "Name" returns the base type unchanged.
        /// </summary>
        public static MemberInfoIdentifier BuildSimplifiedMemberInfoIdentifier(Type baseType, string propertyChain)
        {
            Type type = baseType;
            String[] propertyNames = propertyChain.Split('.');
            for (int index = 0; index < propertyNames.Length; ++index)
            {
                String propertyName = propertyNames[index];
                if (index + 1 == propertyNames.Length)
                    return new MemberInfoIdentifier(type, propertyName);

                MemberInfo[] memberInfos = type.GetMember(propertyName);
                if (memberInfos.Length != 1)
                {
                    throw new InvalidOperationException(String.Format(Messages.ExtractMemberInfoTooManyMemberInfosFMT, propertyName, memberInfos.Length));
                }

                MemberInfo memberInfo = memberInfos[0];
                if (memberInfo.MemberType == MemberTypes.Property)
                {
                    // The next segment is looked up on the return type of this property's getter.
                    type = ((PropertyInfo)memberInfo).GetGetMethod().ReturnType;
                }
                else
                {
                    throw new InvalidOperationException(String.Format(Messages.BuildSimplifiedMemberInfoIdentifierNotAPropertyFMT, propertyName, propertyChain));
                }
            }

            return default(MemberInfoIdentifier);
        }

        /// <summary>
        /// Unregistering first keeps each control to at most one handler subscription. Controls
        /// added after the last walk get picked up, and tagged controls are configured again.
        /// </summary>
        public void UpdateControls()
        {
            if (Owner == null)
                throw new InvalidOperationException(Messages.EnforcerBaseUpdateControlsOwnerNull);

            UnregisterControl(Owner);
            RegisterControl(Owner);
        }

        private void InitializeComponent()
        {
        }
    }
}
