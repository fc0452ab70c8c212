using RalmeLia.Data;

namespace DallaVo.Data
{
    /// <summary>
    /// Provides extension methods for configuring internal options on a DataWindow data context options instance.
    /// </summary>
    /// <remarks>These methods are intended for internal use to enable or disable specific behaviors on the
    /// <see cref="DataContextOptions"/> object. They do not have any effect if the provided options do not belong to a
    /// <see cref="DataContextOptions"/> instance.</remarks>
    public static class DataContextOptionsExtensions
    {
        /// <summary>
        /// Sets DisableBind; options of any other implementation are silently ignored, as in every
        /// method of this class.
        /// </summary>
        public static void SetDisableBind(this IDataContextOptions contextOptions, bool disableBind)
        {
            if (contextOptions is DataContextOptions dwContextOptions)
            {
                dwContextOptions.DisableBind = disableBind;
            }
        }

        /// <summary>
        /// Sets the outer join syntax used for these options; ignored for other option
        /// implementations.
        /// </summary>
        public static void SetOutJoinSyntax(this IDataContextOptions contextOptions, OutJoinSyntax outJoinSyntax)
        {
            if (contextOptions is DataContextOptions dwContextOptions)
            {
                dwContextOptions.OutJoinSyntax = outJoinSyntax;
            }
        }

        /// <summary>
        /// Sets NCharBind; ignored for other option implementations.
        /// </summary>
        public static void SetNCharBind(this IDataContextOptions contextOptions, bool nCharBind)
        {
            if (contextOptions is DataContextOptions dwContextOptions)
            {
                dwContextOptions.NCharBind = nCharBind;
            }
        }

        internal static void UseStringConversion(this IDataContextOptions contextOptions, bool useStringConversion)
        {
            if (contextOptions is DataContextOptions dwContextOptions)
            {
                dwContextOptions.UseStringConversion = useStringConversion;
            }
        }

        internal static void SetLongConnection(this IDataContextOptions contextOptions, bool longConnection)
        {
            if (contextOptions is DataContextOptions dwContextOptions)
            {
                dwContextOptions.LongConnection = longConnection;
            }
        }

        /// <summary>
        /// Switches CreatorKind to PowerBuilder; there is no parameter, so this method cannot
        /// switch it back.
        /// </summary>
        internal static void UsePowerServerCreator(this IDataContextOptions contextOptions)
        {
            if (contextOptions is DataContextOptions dwContextOptions)
            {
                dwContextOptions.CreatorKind = CreatorKind.PowerServer;
            }
        }
    }
}
