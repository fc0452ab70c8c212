/*
 * Builds run-time classes that have one public get/set property per DynamicProperty and caches
 * them in one process-wide dynamic assembly. GetDynamicClass takes the write lock, looks up the
 * property list by its DynamicSignature, and emits a new class only on a miss, so equal property
 * lists share one type. Each emitted class has a private backing field and emitted accessors for
 * every property. Class names come from a running counter.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;

namespace RalmeLia.Expressions
{
    internal class DynamicFactory
    {
        /// <summary>
        /// Single shared instance, so every caller uses the same module, cache and counter.
        /// </summary>
        public static readonly DynamicFactory Instance = new DynamicFactory();

        private readonly ModuleBuilder _module;
        private readonly ReaderWriterLockSlim _rwLock;
        private readonly IDictionary<DynamicSignature, Type> _classList;
        /// <summary>
        /// Incremented only inside the write lock, which keeps generated names unique.
        /// </summary>
        private int _classCount = 0;

        private DynamicFactory()
        {
            AssemblyBuilder aBuilder = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("RalmeLia.Expressions.Dynamics^z"), AssemblyBuilderAccess.Run);
            _module = aBuilder.DefineDynamicModule("Module");
            _classList = new ConcurrentDictionary<DynamicSignature, Type>();
            _rwLock = new ReaderWriterLockSlim();
        }

        public Type GetDynamicClass(IEnumerable<DynamicProperty> properties)
        {
            try
            {
                // Lookup and creation run under the same write lock, so two threads that ask for
                // the same signature cannot both emit a class for it.
                _rwLock.EnterWriteLock();
                var signature = new DynamicSignature(properties);
                if (!_classList.TryGetValue(signature, out Type type))
                {
                    type = CreateDynamicClass(properties);
                    _classList.Add(signature, type);
                }

                return type;
            }
            finally
            {
                _rwLock.ExitWriteLock();
            }
        }

        private Type CreateDynamicClass(IEnumerable<DynamicProperty> properties)
        {
            // For example, the third class created is named z`2.
            var typeName = "z`" + _classCount++;
            var tb = _module.DefineType(typeName, TypeAttributes.Public);
            GenerateProperties(tb, properties.ToArray());
            return tb.CreateTypeInfo().AsType();
        }

        private FieldInfo[] GenerateProperties(TypeBuilder tb, DynamicProperty[] properties)
        {
            FieldInfo[] fields = new FieldBuilder[properties.Length];
            for (int i = 0; i < properties.Length; ++i)
            {
                var dp = properties[i];
                // The backing field takes an underscore prefix, so a property named Age is stored
                // in _Age.
                var fb = tb.DefineField("_" + dp.Name, dp.Type, FieldAttributes.Private);
                var pb = tb.DefineProperty(dp.Name, PropertyAttributes.HasDefault, dp.Type, null);

                // Within the access mask, FamANDAssem (2) OR Family (4) gives 6, which is the
                // value of Public, so the accessors are public. This lets type.GetProperty(name)
                // in NewExpressionVisitor find the property.
                var mbGet = tb.DefineMethod("get_" + dp.Name, MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig | MethodAttributes.SpecialName, dp.Type, Type.EmptyTypes);
                var ilGet = mbGet.GetILGenerator();
                // Getter body: load this, read the backing field, return it.
                ilGet.Emit(OpCodes.Ldarg_0);
                ilGet.Emit(OpCodes.Ldfld, fb);
                ilGet.Emit(OpCodes.Ret);

                var mbSet = tb.DefineMethod("set_" + dp.Name, MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig | MethodAttributes.SpecialName, null, new Type[] { dp.Type });
                var ilSet = mbSet.GetILGenerator();
                // Setter body: load this, load the incoming value, store it in the backing field.
                ilSet.Emit(OpCodes.Ldarg_0);
                ilSet.Emit(OpCodes.Ldarg_1);
                ilSet.Emit(OpCodes.Stfld, fb);
                ilSet.Emit(OpCodes.Ret);

                // Attaching the accessors makes reflection and Expression.Bind see a read/write
                // property.
                pb.SetGetMethod(mbGet);
                pb.SetSetMethod(mbSet);
                fields[i] = fb;
            }

            return fields;
        }
    }
}
