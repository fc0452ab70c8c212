namespace PowerBuilder.CodeAnalysis
{
    /// <summary>
    /// The kind of an object stored in a .pbl library, told by its name's extension (PblEnt).
    /// </summary>
    public enum PbObjectType
    {
        PB_Unknow,
        PB_Application,
        PB_DataWindow,
        PB_Function,
        PB_Menu,
        PB_Window,
        PB_UserObject,
        PB_Struct,
        PB_ProxyObject,
        PB_Query,
        PB_Project,
        PB_PipeLine,
        PB_Binary,
    }

    /// <summary>
    /// The format of a .pbl library, told by its header (PblHeader): single-byte text before PB10,
    /// UTF-16 from PB10 on; Unknow when the file is missing.
    /// </summary>
    public enum PblVersion
    {
        Unknow,
        Early,
        PB10,
    }
}
