//------------------------------------------------------------------------------
// Strongly-typed resource class for the strings in Messages.resx.
//------------------------------------------------------------------------------

namespace Ixvivex.GraphMediator.UI.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Messages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Messages() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Ixvivex.GraphMediator.UI.Resources.Messages", typeof(Messages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No graph net change was recorded for the operation.
        /// </summary>
        internal static string CheckForExactlyOneSingleEventNoEventArgs {
            get {
                return ResourceManager.GetString("CheckForExactlyOneSingleEventNoEventArgs", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The graph net change recorded for the operation is not of type '{0}'.
        /// </summary>
        internal static string CheckForExactlyOneSingleEventWrongTypeFMT {
            get {
                return ResourceManager.GetString("CheckForExactlyOneSingleEventWrongTypeFMT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The connect arguments contain no parameter '{0}'.
        /// </summary>
        internal static string ConnectArgumentsParameterNotFoundFMT {
            get {
                return ResourceManager.GetString("ConnectArgumentsParameterNotFoundFMT", resourceCulture);
            }
        }
    }
}
