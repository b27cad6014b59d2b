namespace OAELinkDelegator {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class GlobalStringsLinkDelegator {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal GlobalStringsLinkDelegator() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("OAELinkDelegator.GlobalStringsLinkDelegator", typeof(GlobalStringsLinkDelegator).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Die Datei existiert nicht mehr:{0}{1}.
        /// </summary>
        internal static string DateiExistiertNichtMehr {
            get {
                return ResourceManager.GetString("DateiExistiertNichtMehr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eine E-Mail ist gerade in Bearbeitung. ...
        /// </summary>
        internal static string EmailInBearbeitung {
            get {
                return ResourceManager.GetString("EmailInBearbeitung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fehler.
        /// </summary>
        internal static string Fehler {
            get {
                return ResourceManager.GetString("Fehler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ein unerwarteter Fehler ist aufgetreten. ...
        /// </summary>
        internal static string UnerwarteterFehler {
            get {
                return ResourceManager.GetString("UnerwarteterFehler", resourceCulture);
            }
        }
    }
}
