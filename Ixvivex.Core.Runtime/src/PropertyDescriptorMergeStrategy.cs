/*
 * Merges property descriptors that share a name into one descriptor per name. Merge groups the
 * descriptors by name with Arrange, then takes out names with a single descriptor through
 * RemoveUniques. It passes each remaining group to DoMerge, which checks the attribute filter and
 * keeps the descriptor whose component type sorts first under MergeDecision. The result lists the
 * single-descriptor entries first, followed by one merged descriptor per shared name; groups that
 * fail the filter are dropped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;


namespace Ixvivex.Core.Runtime {

    public class PropertyDescriptorMergeStrategy : IPropertyDescriptorMergeStrategy {

        public PropertyDescriptorMergeStrategy() {
            // By default the descriptor declared on the most derived component type wins.
            MergeDecision = PropertyDescriptorMergeDecision.MostConcrete;
        }

        public PropertyDescriptorMergeDecision MergeDecision { get; set; }

        public virtual PropertyDescriptorCollection Merge( PropertyDescriptorCollection descriptors, Attribute[] filter, Type objectType ) {
            // RemoveUniques must run before the group merge because it deletes the single-entry
            // names from arranged, so the merge sees only names with two or more descriptors.
            IDictionary<string, IList<PropertyDescriptor>> arranged = Arrange( descriptors );
            List<PropertyDescriptor> uniqueDescriptors = RemoveUniques( arranged, filter );
            IList<PropertyDescriptor> merged = Merge( arranged, filter, objectType );
            // Passing false keeps the new collection writable so the merged descriptors can be
            // added to it.
            PropertyDescriptorCollection merge = new PropertyDescriptorCollection( uniqueDescriptors.ToArray(), false );
            foreach ( PropertyDescriptor mergee in merged ) {
                merge.Add( mergee );
            }
            return merge;
        }

        protected virtual IList<PropertyDescriptor> Merge( IDictionary<string, IList<PropertyDescriptor>> arranged, Attribute[] filter, Type objectType ) {
            List<PropertyDescriptor> merged = new List<PropertyDescriptor>();
            foreach ( var pair in arranged ) {
                PropertyDescriptor descriptor = DoMerge( pair.Value, filter );
                if ( descriptor != null ) {
                    merged.Add( descriptor );
                }
            }
            return merged;
        }

        protected virtual PropertyDescriptor DoMerge( IList<PropertyDescriptor> descriptors, Attribute[] filter ) {
            if ( !ApplyFilter( descriptors, filter ) ) {
                return null;
            }
            switch ( MergeDecision ) {
                case PropertyDescriptorMergeDecision.MostAbstract:
                    return GetSingleMerged( descriptors, MostAbstractFirst );
                case PropertyDescriptorMergeDecision.MostConcrete:
                    return GetSingleMerged( descriptors, MostConcreteFirst );
                default:
                    // A MergeDecision outside the two handled values is rejected instead of
                    // picking a descriptor.
                    throw new ArgumentOutOfRangeException();
            }
        }

        protected static PropertyDescriptor GetSingleMerged( IEnumerable<PropertyDescriptor> descriptors, Comparison<Type> comparison ) {
            return GetSinglePropertyDescriptor( descriptors, comparison );
        }

        /// <summary>
        /// Sorting the component types with the comparison puts the winning type at index 0, and
        /// the first descriptor with that type is returned. For example, with B derived from A,
        /// MostConcreteFirst(A, B) returns 1, so B sorts ahead of A. Groups passed in by Merge are
        /// never empty, so types[0] exists.
        /// </summary>
        private static PropertyDescriptor GetSinglePropertyDescriptor( IEnumerable<PropertyDescriptor> descriptors, Comparison<Type> comparison ) {
            List<Type> types = new List<Type>();
            foreach ( PropertyDescriptor descriptor in descriptors ) {
                types.Add( descriptor.ComponentType );
            }
            types.Sort( comparison );
            foreach ( PropertyDescriptor descriptor in descriptors ) {
                if ( descriptor.ComponentType == types[ 0 ] ) {
                    return descriptor;
                }
            }
            return null;
        }

        /// <summary>
        /// Derived types sort before their bases: the method returns 1 when x is a base of y, which
        /// moves x later. Unrelated types compare as -1 whichever of them comes first.
        /// </summary>
        protected static int MostConcreteFirst( Type x, Type y ) {
            if ( x == y ) {
                return 0;
            }
            if ( x.IsAssignableFrom( y ) ) {
                return 1;
            }
            return -1;
        }

        /// <summary>
        /// Reverse rule: a base type returns -1 against a type derived from it, so it sorts ahead
        /// of that type.
        /// </summary>
        protected static int MostAbstractFirst( Type x, Type y ) {
            if ( x == y ) {
                return 0;
            }
            if ( x.IsAssignableFrom( y ) ) {
                return -1;
            }
            return 1;
        }

        protected static bool ApplyFilter( IEnumerable<PropertyDescriptor> descriptors, IEnumerable<Attribute> filter ) {
            bool postFilter = true;
            // Every descriptor carrying an attribute of the filter attribute's type must Match it.
            // A descriptor without that attribute type does not count against the group, and an
            // empty filter passes every group.
            foreach ( Attribute filtee in filter ) {
                foreach ( PropertyDescriptor descriptor in descriptors ) {
                    Attribute attribute = descriptor.Attributes[ filtee.GetType() ];
                    if ( attribute != null ) {
                        postFilter &= attribute.Match( filtee );
                    }
                }
            }
            return postFilter;
        }

        protected static IDictionary<string, IList<PropertyDescriptor>> Arrange( PropertyDescriptorCollection descriptors ) {
            Dictionary<string, IList<PropertyDescriptor>> arranged = new Dictionary<string, IList<PropertyDescriptor>>();
            // arrange by name
            foreach ( PropertyDescriptor descriptor in descriptors ) {
                // Each name's list keeps the collection's order, which decides the winner when
                // several descriptors share the winning component type.
                if ( arranged.ContainsKey( descriptor.Name ) ) {
                    arranged[ descriptor.Name ].Add( descriptor );
                }
                else {
                    arranged[ descriptor.Name ] = new List<PropertyDescriptor> { descriptor };
                }
            }
            return arranged;
        }

        protected static List<PropertyDescriptor> RemoveUniques( IDictionary<string, IList<PropertyDescriptor>> arranged, Attribute[] filter ) {
            List<PropertyDescriptor> uniqueDescriptors = new List<PropertyDescriptor>();

            List<string> toBeRemoved = new List<string>();
            // find out uniques
            foreach ( var pair in arranged ) {
                // A single-descriptor name is removed from arranged whether or not it passes the
                // filter; only the ones that pass are returned.
                if ( pair.Value.Count == 1 ) {
                    if ( ApplyFilter( pair.Value, filter ) ) {
                        uniqueDescriptors.Add( pair.Value[ 0 ] );
                    }
                    toBeRemoved.Add( pair.Key );
                }
            }

            foreach ( string key in toBeRemoved ) {
                arranged.Remove( key );
            }
            return uniqueDescriptors;
        }
    }
}
