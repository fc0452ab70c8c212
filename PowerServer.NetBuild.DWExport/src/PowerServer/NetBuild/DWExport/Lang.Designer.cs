namespace PowerServer.NetBuild.DWExport {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PowerServer.NetBuild.DWExport.Properties.Lang", typeof(Lang).Assembly);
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
        ///   Looks up a localized string similar to The database configuration cannot be read: {0}.
        /// </summary>
        internal static string DATAWINDOW_CONNECTION_ERROR {
            get {
                return ResourceManager.GetString("DATAWINDOW_CONNECTION_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No database connector serves the database type '{0}'..
        /// </summary>
        internal static string DATAWINDOW_CONNECTION_ERROR1 {
            get {
                return ResourceManager.GetString("DATAWINDOW_CONNECTION_ERROR1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No database connection of the active environment is configured; the DataWindows ....
        /// </summary>
        internal static string DATAWINDOW_CONNECTION_ERROR4 {
            get {
                return ResourceManager.GetString("DATAWINDOW_CONNECTION_ERROR4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A column of the DataWindow's select has no known type..
        /// </summary>
        internal static string DATAWINDOW_DB_PARSER_COLUMN_UNKNOWN_ERROR {
            get {
                return ResourceManager.GetString("DATAWINDOW_DB_PARSER_COLUMN_UNKNOWN_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The column {0} of the DataWindow's select has no known type..
        /// </summary>
        internal static string DATAWINDOW_DB_PARSER_COLUMN_UNKNOWN_ERROR1 {
            get {
                return ResourceManager.GetString("DATAWINDOW_DB_PARSER_COLUMN_UNKNOWN_ERROR1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No database connection serves the DataWindow..
        /// </summary>
        internal static string DATAWINDOW_DB_PARSER_DBSCHEMANULL_ERROR {
            get {
                return ResourceManager.GetString("DATAWINDOW_DB_PARSER_DBSCHEMANULL_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} models created, {1} overwritten, {2} kept..
        /// </summary>
        internal static string DATAWINDOW_EXPORT_COUNT {
            get {
                return ResourceManager.GetString("DATAWINDOW_EXPORT_COUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: {1}.
        /// </summary>
        internal static string DATAWINDOW_EXPORT_PROGRESS {
            get {
                return ResourceManager.GetString("DATAWINDOW_EXPORT_PROGRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exporting the DataWindow models..
        /// </summary>
        internal static string DATAWINDOW_EXPORT_START {
            get {
                return ResourceManager.GetString("DATAWINDOW_EXPORT_START", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} DataWindows parsed, {1} repeated, {2} failed..
        /// </summary>
        internal static string DATAWINDOW_PARSER_COUNT {
            get {
                return ResourceManager.GetString("DATAWINDOW_PARSER_COUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A DataWindow reads the database, but no database connection is configured..
        /// </summary>
        internal static string DATAWINDOW_PARSER_DB_ERROR {
            get {
                return ResourceManager.GetString("DATAWINDOW_PARSER_DB_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The DataWindow {1} of {0} has the name of {2} of {3}; it is not exported..
        /// </summary>
        internal static string DATAWINDOW_PARSER_DW_REPEAT {
            get {
                return ResourceManager.GetString("DATAWINDOW_PARSER_DW_REPEAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The library path is empty..
        /// </summary>
        internal static string DATAWINDOW_PARSER_PBL_ERROR {
            get {
                return ResourceManager.GetString("DATAWINDOW_PARSER_PBL_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parsed {1} of {0}..
        /// </summary>
        internal static string DATAWINDOW_PARSER_PROGRESS {
            get {
                return ResourceManager.GetString("DATAWINDOW_PARSER_PROGRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The DataWindow source is empty..
        /// </summary>
        internal static string DATAWINDOW_PARSER_SRD_ERROR {
            get {
                return ResourceManager.GetString("DATAWINDOW_PARSER_SRD_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parsing the DataWindows..
        /// </summary>
        internal static string DATAWINDOW_PARSER_START {
            get {
                return ResourceManager.GetString("DATAWINDOW_PARSER_START", resourceCulture);
            }
        }
    }
}
