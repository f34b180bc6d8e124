namespace Vellalia.Umberto.LCAPlus.UI.Internal.Properties
{
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Resources;

    using System.CodeDom.Compiler;
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse, in der eine Zeichenfolge je Lokalität angefordert wird. dies ermöglicht die Verwendung dieser Klasse mit der integrierten
    ///   Lokalisierung von ASP.NET.
    /// </summary>
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [DebuggerNonUserCode]
    internal class Resources {
        
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;
        
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager {
            get {
                if (ReferenceEquals(resourceMan, null)) {
                    ResourceManager temp = new ResourceManager("Vellalia.Umberto.LCAPlus.UI.Internal.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string NewLCAPlusProjectDatabaseCommandDescription {
            get {
                return ResourceManager.GetString("NewLCAPlusProjectDatabaseCommandDescription", resourceCulture);
            }
        }
    }
}
