/*
 * Supplies the metadata types for the refactor node tree. Two attributes can flag parameters and
 * return values, and a collection rejects direct registration because each of its Add overrides
 * returns false. A manager creates that collection and merges method overloads. Method and
 * parameter info types carry ReturnType, IsReturnIndex and IsIndex.
 * RefactorPolicyProvider.TryInvokeMethod reads those flags when it decides how index arguments and
 * results are treated.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DallaVo.Data
{
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
    class DwIndexAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.ReturnValue, AllowMultiple = false)]
    public class DwReturnIndexAttribute : Attribute
    {
        public DwReturnIndexAttribute()
        {
        }
    }

    /// <summary>
    /// Every Add override returns false, so groups, methods, parameters and variables offered
    /// through this collection are refused and nothing is stored by these calls.
    /// </summary>
    class RefactorMetadataCollection : MetadataCollection<RefactorNode>
    {
        public override bool AddGroup(string key, IEnumerable<string> conditions)
        {
            return false;
        }

        public override bool AddGroup(string key, Func<object, object> keySelector)
        {
            return false;
        }

        public override bool AddMethod<TClass>()
        {
            return false;
        }

        public override bool AddMethod<TClass>(TClass instance)
        {
            return false;
        }

        public override bool AddMethod(string key, Delegate method)
        {
            return false;
        }

        public override bool AddParameter(string key, Type type)
        {
            return false;
        }

        public override bool AddVariable(string key, object value)
        {
            return false;
        }
    }

    class RefactorMetadataManager : MetadataManager<RefactorNode>
    {
        public RefactorMetadataManager(IServiceProvider provider, Microsoft.Extensions.Logging.ILogger<RefactorMetadataManager> logger)
            : base(provider, logger)
        {
        }

        protected override MetadataCollection<RefactorNode> CreateCollection()
        {
            return new RefactorMetadataCollection();
        }

        /// <summary>
        /// Only method metadata of the refactor type is merged; any other pairing leaves the
        /// existing metadata untouched and returns it.
        /// </summary>
        protected override Metadata<RefactorNode> MergeMethodMetadata(Metadata<RefactorNode> metadata, Metadata<RefactorNode> from)
        {
            if (from.Type == MetadataType.Method)
            {
                if (from is RefactorMethodMetadata methodFrom)
                {
                    // When both sides are refactor method metadata, the base AddMethods copies the
                    // overloads of from into the existing entry, and that same entry is returned
                    // so earlier registrations keep their overloads.
                    if (metadata is RefactorMethodMetadata methodMetadata)
                    {
                        AddMethods(methodMetadata, methodFrom);
                        return methodMetadata;
                    }
                    // With no compatible existing entry, a new wrapper built from from replaces
                    // metadata entirely.
                    return new RefactorMethodMetadata(methodFrom);
                }
            }
            return metadata;
        }
    }

    class RefactorMethodMetadata : MethodMetadata<RefactorNode, ParameterInfo>
    {
        public RefactorMethodMetadata(MethodMetadata<RefactorNode, ParameterInfo> metadata) 
            : base(metadata)
        {
        }

        public RefactorMethodMetadata(string name, RefactorMethodDataInfo method)
            : base(name, method)
        {
        }
    }

    class RefactorMethodDataInfo : MethodDataInfo<RefactorNode, ParameterInfo>
    {
        public RefactorMethodDataInfo(MethodInfo method, Func<Type[], RefactorMethodDataInfo> makeGeneric) : base(method, makeGeneric)
        {
        }

        /// <summary>
        /// The base receives null in place of a MethodInfo, and the parameter list is recast to the
        /// base element type; the variable and optional indices pass through unchanged.
        /// </summary>
        public RefactorMethodDataInfo(string name, List<RefactorMethodParamInfo> parameters, Type returnType,
                                      bool isReturnIndex = false, int variableParamIndex = -1, int optionalParamIndex = -1)
            : base(name, null, parameters.Cast<MethodParamInfo<ParameterInfo>>().ToList(), variableParamIndex, optionalParamIndex)
        {
            ReturnType = returnType;
            IsReturnIndex = isReturnIndex;
        }

        /// <summary>
        /// TryInvokeMethod uses this as the type of the method node it builds.
        /// </summary>
        public Type ReturnType { get; }

        /// <summary>
        /// When true, TryInvokeMethod sets HasIndex on the resulting node, so a call result counts
        /// as index-bearing for later operators.
        /// </summary>
        public bool IsReturnIndex { get; }
    }

    class RefactorMethodParamInfo : MethodParamInfo<ParameterInfo>
    {
        public RefactorMethodParamInfo(string name, ParameterInfo value, Type type, bool isNotNull, bool isIndex = false, bool isOptional = false, object defaultOptional = null)
            : base(name, value, type, isNotNull, isOptional, defaultOptional)
        {
            IsIndex = isIndex;
        }

        /// <summary>
        /// Marks a parameter position whose argument TryInvokeMethod reconciles: index-bearing
        /// arguments with an unknown branch are synchronized, and arguments without an index are
        /// passed through MinusOne.
        /// </summary>
        public bool IsIndex { get; }
    }
}
