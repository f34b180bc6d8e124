/*
 * Wraps an object, or a collection read from a property of a parent object, as a named content
 * node whose Children can be listed and optionally sorted. When the content is itself enumerable
 * it becomes the children directly. Otherwise Children reads the property from ParentContent on
 * first access and caches the result. For a dictionary, the cached children are its values rather
 * than its key/value pairs.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;


namespace Ixvivex.Core.Runtime {

    [LabelDecorator( "categoryDecorator", IconId = "defaulticons.folder.png" )]
    public class PropertyContentProvider : IContentProvider {

        public PropertyContentProvider( object content, object parentContent, PropertyInfo property, string name, string context ) {
            Content = content;
            // Enumerable content is taken as the children at once, so the property is never read
            // for it.
            m_Children = content as IEnumerable;
            ParentContent = parentContent;
            m_Property = property;
            Name = name;
            Context = context;
        }

        public PropertyContentProvider( object content, object parentContent, PropertyInfo property, string name, string context, IComparer comparer )
            : this( content, parentContent, property, name, context ) {
            m_Comparer = comparer;
        }

        [Browsable( true )]
        [EditorBrowsable( EditorBrowsableState.Always )]
        public string Name { get; private set; }

        public object Content {
            get { return m_Content; }
            private set {
                // The comparison uses object.Equals, so an equal value, or null replacing null,
                // raises no event.
                if ( Equals( m_Content, value ) ) {
                    return;
                }
                m_Content = value;
                RaiseContentChanged();
            }
        }

        public object ParentContent { get; private set; }

        public string Context { get; private set; }

        public override string ToString() {
            return Name;
        }

        [SuppressMessage( "Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode" )]
        [HierarchyDecorator( "category.collection" )]
        public IEnumerable Children {
            get {
                // The property is read only while no enumerable has been cached yet, so later
                // changes to the property value are not seen once a collection has been stored.
                if ( m_Children == null ) {
                    // assuming the property is not null
                    object value = m_Property.GetValue( ParentContent, null );
                    Trace.Assert( value is IEnumerable, "HierarchyDecoratorCategoryAttribute can only be applied to IEnumerable properties." );
                    IDictionary dictionary = value as IDictionary;
                    if ( dictionary != null ) {
                        m_Children = dictionary.Values;
                    }
                    else {
                        m_Children = value as IEnumerable;
                    }
                }
                // sort a copy
                if ( m_Comparer == null || m_Children == null ) {
                    return m_Children;
                }
                ArrayList sorted = new ArrayList();
                foreach ( object item in m_Children ) {
                    sorted.Add( item );
                }
                sorted.Sort( m_Comparer );
                return sorted;
            }
        }

        public event EventHandler<EventArgs> ContentChanged;

        private void RaiseContentChanged() {
            EventHandler<EventArgs> contentChanged = ContentChanged;
            if ( contentChanged != null ) {
                contentChanged( this, EventArgs.Empty );
            }
        }

        private readonly IComparer m_Comparer;
        private readonly PropertyInfo m_Property;
        private object m_Content;
        private IEnumerable m_Children;
    }
}
