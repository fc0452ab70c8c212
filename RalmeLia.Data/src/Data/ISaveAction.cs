/*
 * Holds the optional callbacks to run before and after a save, flags saying whether each one is
 * set, and the target type.
 */
using System;

namespace RalmeLia.Data
{
    internal interface ISaveAction
    {        
        Action<ISaveContext> BeforeSaveAction { get; }
        
        Action<ISaveContext> AfterSaveAction { get; }
        
        bool HasBeforeAction { get; }
        
        bool HasAfterAction { get; }
        
        Type TargetType { get; }
    }
}
