/*
 * Base tracker contract. Each tracker reports its TrackerType, which separates model trackers
 * (IModelTracker) from other kinds (IOtherTracker).
 */
using System.ComponentModel.DataAnnotations;

namespace RalmeLia.Data
{
    internal interface IMapperTracker
    {
        TrackerType TrackerType { get; }
    }     
}
