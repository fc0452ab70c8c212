namespace PowerServer.NetBuild.UpdateConfiguration {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Lang {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Lang() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PowerServer.NetBuild.UpdateConfiguration.Properties.Lang", typeof(Lang).Assembly);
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
        ///   Looks up a localized string similar to The application configuration file {0} was updated..
        /// </summary>
        internal static string UPDATECONFIGURATION_APPCONFIG_UPDATED {
            get {
                return ResourceManager.GetString("UPDATECONFIGURATION_APPCONFIG_UPDATED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The launch settings file {0} was not found..
        /// </summary>
        internal static string UPDATECONFIGURATION_LAUNCHFILE_NOTFOUND {
            get {
                return ResourceManager.GetString("UPDATECONFIGURATION_LAUNCHFILE_NOTFOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The launch settings file {0} was updated..
        /// </summary>
        internal static string UPDATECONFIGURATION_LAUNCHFILE_UPDATED {
            get {
                return ResourceManager.GetString("UPDATECONFIGURATION_LAUNCHFILE_UPDATED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating the launch settings file {0}..
        /// </summary>
        internal static string UPDATECONFIGURATION_LAUNCHFILE_UPDATING {
            get {
                return ResourceManager.GetString("UPDATECONFIGURATION_LAUNCHFILE_UPDATING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The application URL is now {0}..
        /// </summary>
        internal static string UPDATECONFIGURATION_LAUNCHFILE_URL_UPDATED {
            get {
                return ResourceManager.GetString("UPDATECONFIGURATION_LAUNCHFILE_URL_UPDATED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The project file {0} was not found..
        /// </summary>
        internal static string UPDATECONFIGURATION_PROJECTFILE_NOTFOUND {
            get {
                return ResourceManager.GetString("UPDATECONFIGURATION_PROJECTFILE_NOTFOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The project file {0} was updated..
        /// </summary>
        internal static string UPDATECONFIGURATION_PROJECTFILE_UPDATED {
            get {
                return ResourceManager.GetString("UPDATECONFIGURATION_PROJECTFILE_UPDATED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server settings file {0} was not found..
        /// </summary>
        internal static string UPDATECONFIGURATION_SERVERFILE_NOTFOUND {
            get {
                return ResourceManager.GetString("UPDATECONFIGURATION_SERVERFILE_NOTFOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server settings file {0} was updated..
        /// </summary>
        internal static string UPDATECONFIGURATION_SERVERFILE_UPDATED {
            get {
                return ResourceManager.GetString("UPDATECONFIGURATION_SERVERFILE_UPDATED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The authentication authority is now {0}..
        /// </summary>
        internal static string UPDATECONFIGURATION_SEVERSETTINGFILE_AUTHORITY_UPDATED {
            get {
                return ResourceManager.GetString("UPDATECONFIGURATION_SEVERSETTINGFILE_AUTHORITY_UPDATED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The authentication settings file {0} was updated..
        /// </summary>
        internal static string UPDATECONFIGURATION_SEVERSETTINGFILE_UPDATED {
            get {
                return ResourceManager.GetString("UPDATECONFIGURATION_SEVERSETTINGFILE_UPDATED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating the authentication settings file {0}..
        /// </summary>
        internal static string UPDATECONFIGURATION_SEVERSETTINGFILE_UPDATING {
            get {
                return ResourceManager.GetString("UPDATECONFIGURATION_SEVERSETTINGFILE_UPDATING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating the API URL failed: {0}.
        /// </summary>
        internal static string UPDATECONFIGURATION_URL_UPDATE_FAILED {
            get {
                return ResourceManager.GetString("UPDATECONFIGURATION_URL_UPDATE_FAILED", resourceCulture);
            }
        }
    }
}
