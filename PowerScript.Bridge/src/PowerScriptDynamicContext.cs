/*
 * Two internal delegates produce an IPropertyAccessor from an access key, a source, and a manager
 * or method name.
 */
using RalmeLia.Data;

namespace PowerScript.Bridge;

internal delegate IPropertyAccessor AccessorGetDelegate(
    AccessKey accessKey,
    object source,
    DallaVo.Data.IDwExpressionManager manager);

internal delegate IPropertyAccessor DsAccessorDeletgate(AccessKey accesskey, object source, string method);
