/*
 * Tears down an Npgsql reader and command at most once, in the same order for Dispose and
 * DisposeAsync. It closes the reader, copies output parameter values and disposes the reader. Then
 * it cancels and disposes the command if its connection is not closed.
 */
using Npgsql;
using RalmeLia.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace RalmeLia.Data.PostgreSql;

public class PostgreSqlAdoDbDataVisitor(NpgsqlCommand npgsqlCommand, NpgsqlDataReader sqlDataReader, IEnumerable<IAdoDbParameter> parameters, IDataContextOptions contextOptions) : AdoDbDataVisitor(npgsqlCommand, sqlDataReader, parameters, contextOptions)
{
  public override void Dispose()
  {
    if (_isDisposed)
    {
      return;
    }

    _isDisposed = true;
    if (_reader != null)
    {
      if (!_reader.IsClosed)
      {
        _reader.Close();
      }

      // ADO.NET fills output parameters only after the reader is closed, so this step must follow
      // Close and precede Dispose.
      SetValueForOutputParameters();

      _reader.Dispose();
    }

    if (_command != null && _command.Connection.State != ConnectionState.Closed)
    {
      _command.Cancel();
      _command.Dispose();
    }
  }

  public override async Task DisposeAsync()
  {
    if (_isDisposed)
    {
      return;
    }

    _isDisposed = true;
    if (_reader != null)
    {
      if (!_reader.IsClosed)
      {
        await _reader.CloseAsync();
      }

      SetValueForOutputParameters();

      await _reader.DisposeAsync();
    }

    if (_command != null && _command.Connection.State != ConnectionState.Closed)
    {
      _command.Cancel();
      await _command.DisposeAsync();
    }
  }
}
