/*
 * Holds the compiled parts of one for-query: the raw argument text, the selector and its declared
 * return type, and optional group key, row predicate and distinct comparer.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.ComponentModel.DataAnnotations;
using System.Reflection.Emit;

namespace DallaVo.Data;

public class ForQuery : IForQuery
{
    public string RawArgs { get; internal set; }

    public Type SelectorReturnType { get; internal set; }

    public Func<IDwRow, object> Selector { get; internal set; }

    public Func<IDwRow, object> Group { get; internal set; }

    public Func<IDwRow, bool> Predicate { get; internal set; }

    public IEqualityComparer<IDwRow> Distinct { get; internal set; }
}
