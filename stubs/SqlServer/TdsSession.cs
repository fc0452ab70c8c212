// A stand-in for SQL Server, for the tests on this machine: one client connection, answered message by
// message (pre-login without encryption, login, SQL batches, RPC requests for sp_executesql and
// transaction-manager requests), with a PostgreSQL connection that runs its statements.
using System.Data;
using System.Net.Sockets;
using System.Text;
using Npgsql;

namespace SqlServerStandIn;

internal sealed class TdsSession(TcpClient client, string postgreSql, ushort processId)
{
    private const byte Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF, EnvChange = 0xE3;
    private const int DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
    private const byte Select = 0xC1;
    private const ushort ExecuteSql = 10;

    private Stream _stream;
    private NpgsqlConnection _postgreSql;
    private int _packetSize = 4096, _loginPacketSize = 4096;
    private long _transaction, _lastTransaction, _rowCount;
    private bool _noCount, _formatOnly, _noExec;

    public void Run()
    {
        using (client)
        {
            _stream = client.GetStream();
            try
            {
                while (Receive() is (byte type, bool reset, byte[] body))
                {
                    var response = new TdsWriter();
                    if (reset)
                    {
                        Reset(response);
                    }
                    switch (type)
                    {
                        case 0x12: PreLogin(response); break;
                        case 0x10: Login(body, response); break;
                        case 0x01: Batch(new TdsReader(body), response); break;
                        case 0x03: Rpc(new TdsReader(body), response); break;
                        case 0x0E: TransactionRequest(new TdsReader(body), response); break;
                        case 0x06: DoneToken(response, Done, DoneAttention, 0, 0); break;
                        default:
                            Error(response, $"The stand-in serves no TDS message of type {type}.");
                            DoneToken(response, Done, DoneError, 0, 0);
                            break;
                    }
                    response.Send(_stream, _packetSize, processId);
                    _packetSize = _loginPacketSize;
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                _postgreSql?.Dispose();
            }
        }
    }

    /// <summary>
    /// The next message, its packets joined; null when the client has closed the connection.
    /// </summary>
    private (byte Type, bool Reset, byte[] Body)? Receive()
    {
        var body = new MemoryStream();
        var header = new byte[8];
        while (true)
        {
            if (_stream.ReadAtLeast(header, 8, throwOnEndOfStream: false) < 8)
            {
                return null;
            }
            var data = new byte[(header[2] << 8 | header[3]) - 8];
            _stream.ReadExactly(data);
            body.Write(data);
            if ((header[1] & 0x01) != 0)
            {
                // The reset flag (0x08) marks the first message of a connection taken again from the client's pool.
                return (header[0], (header[1] & 0x08) != 0, body.ToArray());
            }
        }
    }

    private void Reset(TdsWriter response)
    {
        if (_transaction != 0)
        {
            Execute("ROLLBACK");
            _transaction = 0;
        }
        _noCount = _formatOnly = _noExec = false;
        response.Token(EnvChange, t => t.Byte(18).Byte(0).Byte(0));
    }

    /// <summary>
    /// Pre-login answer: version 16.0, encryption not supported, no instance, no MARS.
    /// </summary>
    private static void PreLogin(TdsWriter response)
    {
        byte[][] options = [[16, 0, 0x10, 0, 0, 0], [2], [0], [], [0]];
        int offset = options.Length * 5 + 1;
        for (int option = 0; option < options.Length; option++)
        {
            response.Byte((byte)option).Byte((byte)(offset >> 8)).Byte((byte)offset).Byte(0).Byte((byte)options[option].Length);
            offset += options[option].Length;
        }
        response.Byte(0xFF);
        foreach (var value in options)
        {
            response.Bytes(value);
        }
    }

    /// <summary>
    /// LOGIN7: opens the PostgreSQL connection of the settings and answers with the database, collation,
    /// language, packet size and LOGINACK for TDS 7.4.
    /// </summary>
    private void Login(byte[] login, TdsWriter response)
    {
        string database = Encoding.Unicode.GetString(login, BitConverter.ToUInt16(login, 68), BitConverter.ToUInt16(login, 70) * 2);
        try
        {
            _postgreSql = new NpgsqlConnection(postgreSql);
            _postgreSql.Open();
        }
        catch (Exception e)
        {
            Error(response, e.Message, 18456);
            DoneToken(response, Done, DoneError, 0, 0);
            return;
        }
        int packetSize = BitConverter.ToInt32(login, 8);
        _loginPacketSize = packetSize is >= 512 and <= 32767 ? packetSize : 4096;
        response.Token(EnvChange, t => t.Byte(1).BVarChar(database.Length > 0 ? database : _postgreSql.Database).BVarChar("master"));
        response.Token(EnvChange, t => t.Byte(7).Byte(5).Bytes(TdsValues.Collation).Byte(0));
        response.Token(EnvChange, t => t.Byte(2).BVarChar("us_english").BVarChar(""));
        response.Token(EnvChange, t => t.Byte(4).BVarChar(_loginPacketSize.ToString()).BVarChar("4096"));
        response.Token(0xAD, t => t.Byte(1).Bytes([0x74, 0, 0, 4]).BVarChar("SQL Server stand-in").Bytes([16, 0, 0x10, 0]));
        DoneToken(response, Done, 0, 0, 0);
    }

    private void Batch(TdsReader request, TdsWriter response)
    {
        request.SkipAllHeaders();
        bool ok = RunStatements(request.Unicode(request.Remaining / 2), [], response, Done);
        DoneToken(response, Done, ok ? 0 : DoneError, 0, 0);
    }

    /// <summary>
    /// RPC requests: sp_executesql runs its statement with its typed parameters; procedures by name
    /// are not served.
    /// </summary>
    private void Rpc(TdsReader request, TdsWriter response)
    {
        request.SkipAllHeaders();
        while (request.Remaining > 0)
        {
            bool ok;
            try
            {
                int nameLength = request.UShort();
                string procedure = nameLength != 0xFFFF ? request.Unicode(nameLength)
                    : request.UShort() is var id && id == ExecuteSql ? "sp_executesql" : "id " + id;
                request.UShort();
                var parameters = new List<NpgsqlParameter>();
                while (request.Remaining > 0 && request.Peek() is not (0xFF or 0xFE))
                {
                    parameters.Add(TdsValues.ReadParameter(request));
                }
                if (!procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                {
                    throw new NotSupportedException($"The stand-in runs no procedure {procedure}.");
                }
                // SET options inside sp_executesql last until it ends, as in SQL Server.
                var options = (_noCount, _formatOnly, _noExec);
                ok = RunStatements((string)parameters[0].Value, parameters.Skip(2).ToList(), response, DoneInProc);
                (_noCount, _formatOnly, _noExec) = options;
                if (ok)
                {
                    response.Byte(0x79).Int(0);
                }
            }
            catch (NotSupportedException e)
            {
                Error(response, e.Message);
                request.Position += request.Remaining;
                ok = false;
            }
            if (request.Remaining > 0)
            {
                request.Byte();
            }
            DoneToken(response, DoneProc, (ok ? 0 : DoneError) | (request.Remaining > 0 ? DoneMore : 0), 0, 0);
        }
    }

    /// <summary>
    /// Begin, commit and rollback of a transaction, each answered with its ENVCHANGE.
    /// </summary>
    private void TransactionRequest(TdsReader request, TdsWriter response)
    {
        request.SkipAllHeaders();
        int kind = request.UShort();
        try
        {
            switch (kind)
            {
                case 5:
                    Execute("BEGIN" + request.Byte() switch
                    {
                        1 => " ISOLATION LEVEL READ UNCOMMITTED",
                        2 => " ISOLATION LEVEL READ COMMITTED",
                        3 or 5 => " ISOLATION LEVEL REPEATABLE READ",
                        4 => " ISOLATION LEVEL SERIALIZABLE",
                        _ => "",
                    });
                    _transaction = ++_lastTransaction;
                    response.Token(EnvChange, t => t.Byte(8).Byte(8).Long(_transaction).Byte(0));
                    break;
                case 7 or 8:
                    Execute(kind == 7 ? "COMMIT" : "ROLLBACK");
                    response.Token(EnvChange, t => t.Byte((byte)(kind == 7 ? 9 : 10)).Byte(0).Byte(8).Long(_transaction));
                    _transaction = 0;
                    break;
                default:
                    throw new NotSupportedException($"The stand-in serves no transaction request {kind}.");
            }
            DoneToken(response, Done, 0, 0, 0);
        }
        catch (Exception e) when (e is NpgsqlException or NotSupportedException)
        {
            Error(response, Message(e));
            DoneToken(response, Done, DoneError, 0, 0);
        }
    }

    /// <summary>
    /// Runs each statement on PostgreSQL and writes its result set and count. Stops at the first
    /// error, which it writes as an ERROR token with PostgreSQL's message, and answers false.
    /// </summary>
    private bool RunStatements(string sql, List<NpgsqlParameter> parameters, TdsWriter response, byte doneToken)
    {
        foreach (var statement in SqlText.Split(sql))
        {
            var words = SqlText.Words(statement);
            if (SqlText.IsSetOption(words))
            {
                // The stand-in keeps these options itself.
                bool on = words[2] == "ON";
                _noCount = words[1] == "NOCOUNT" ? on : _noCount;
                _formatOnly = words[1] == "FMTONLY" ? on : _formatOnly;
                _noExec = words[1] == "NOEXEC" ? on : _noExec;
                _rowCount = 0;
                DoneToken(response, doneToken, DoneMore, 0, 0);
                continue;
            }
            try
            {
                using var command = new NpgsqlCommand(SqlText.Rewrite(statement, _rowCount), _postgreSql);
                command.Parameters.AddRange(parameters.Select(p => p.Clone()).ToArray());
                // FMTONLY and NOEXEC only describe the statement, as PostgreSQL does for SchemaOnly.
                using var reader = command.ExecuteReader(_formatOnly || _noExec ? CommandBehavior.SchemaOnly : CommandBehavior.Default);
                bool rows = reader.FieldCount > 0 && !_noExec;
                long count = rows ? TdsValues.WriteResult(response, reader, _formatOnly) : Close(reader);
                _rowCount = Math.Max(count, 0);
                var kind = (byte)(rows ? Select : words.FirstOrDefault() switch { "INSERT" => 0xC3, "DELETE" => 0xC4, "UPDATE" => 0xC5, _ => 0 });
                DoneToken(response, doneToken, DoneMore | (count >= 0 && !_noCount && !_noExec ? DoneCount : 0), kind, _rowCount);
            }
            catch (Exception e) when (e is NpgsqlException or NotSupportedException or InvalidCastException)
            {
                Error(response, Message(e));
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The rows a statement changed, known once its reader is closed; -1 for one that changes none.
    /// </summary>
    private static long Close(NpgsqlDataReader reader)
    {
        reader.Close();
        return reader.RecordsAffected;
    }

    private void Execute(string sql)
    {
        using var command = new NpgsqlCommand(sql, _postgreSql);
        command.ExecuteNonQuery();
    }

    private static string Message(Exception e) => e is PostgresException postgres ? postgres.MessageText : e.Message;

    private static void DoneToken(TdsWriter response, byte token, int status, byte command, long count) =>
        response.Byte(token).UShort(status).UShort(command).Long(count);

    /// <summary>
    /// An ERROR token of severity 16, which SqlClient raises as a SqlException with this message.
    /// </summary>
    private static void Error(TdsWriter response, string message, int number = 50000) =>
        response.Token(0xAA, t => t.Int(number).Byte(1).Byte(16).USVarChar(message.Length > 4000 ? message[..4000] : message)
            .BVarChar("SqlServerStandIn").BVarChar("").Int(1));
}
