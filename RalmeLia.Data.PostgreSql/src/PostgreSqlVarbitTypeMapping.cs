/*
 * Maps bit strings held in BitArray to varbit. It writes SQL literals and expression-tree
 * constructors from the bits, and lets bool model values through unchanged.
 */
using NpgsqlTypes;
using RalmeLia.Data;
using System;
using System.Collections;
using System.Linq.Expressions;
using System.Text;

namespace RalmeLia.Data.PostgreSql;



public class PostgreSqlVarbitTypeMapping(string dbTypeName, Type clrType) : PostgreSqlTypeMapping(dbTypeName, clrType, NpgsqlDbType.Varbit)
{
  protected override string GenerateNonNullSqlLiteral(object value)
  {
    BitArray bits = (BitArray)value;
    StringBuilder builder = new StringBuilder();
    builder.Append("VARBIT B'");
    // Bits are written from index 0 upward, e.g. true, false, true gives VARBIT B'101'; an empty
    // array gives VARBIT B''.
    for (int i = 0; i < bits.Count; i++)
    {
      builder.Append(bits[i] ? '1' : '0');
    }
    builder.Append('\'');
    return builder.ToString();
  }

  public Expression GenerateCodeLiteral(object value)
  {
    BitArray bitArray = (BitArray)value;
    Expression[] array = new Expression[bitArray.Count];
    for (int i = 0; i < bitArray.Count; i++)
    {
      array[i] = Expression.Constant(bitArray[i]);
    }

    // Produces the expression new BitArray(new bool[] { ... }) with one constant per bit, in index
    // order.
    return Expression.New(typeof(BitArray).GetConstructor([typeof(bool[])]), [Expression.NewArrayInit(typeof(bool), array)]);
  }

  protected override bool IsAssignable(Type modelType, Type dbType)
  {
    var assignable = base.IsAssignable(modelType, dbType);
    // bool is accepted even when the base rejects it, and ChangeDbType returns a bool value
    // unchanged.
    if (!assignable && modelType == typeof(bool))
    {
      return true;
    }

    return assignable;
  }

  public override object ChangeDbType(object dbValue)
  {
    return dbValue switch
    {
      bool b => b,
      _ => base.ChangeDbType(dbValue)
    };
  }

  public override TypeMapping Clone(string dbTypeName, int? size)
  {
    return new PostgreSqlVarbitTypeMapping(dbTypeName, ClrType);
  }
}
