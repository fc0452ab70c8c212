/*
 * Wraps a type code and a result, and builds a response whose header lists the result type
 * followed by transaction status values.
 */
namespace PowerServer.Core;

public class MergeRequestResultEntity
{
    private readonly int _type;
    private readonly IBaseResult _data;

    public MergeRequestResultEntity(int type, IBaseResult data)
    {
        _type = type;
        _data = data;
    }



    public int Type
    {
        get
        {
            return this._type;
        }
    }

    public IBaseResult Data
    {
        get
        {
            return this._data;
        }
    }

    public object GetResult()
    {
        IResponseResult result = Data.CreateResponse();
        // Clearing first leaves exactly seven header entries in fixed positions. With no
        // transaction, the six transaction slots hold null but are still added.
        result.Header.Clear();
        result.Header.Add(Data.Type);
        result.Header.Add(Data.Transaction?.TransactionId?.ToString());
        result.Header.Add(Data.Transaction?.SQLCode);
        result.Header.Add(Data.Transaction?.SQLDBCode);
        result.Header.Add(Data.Transaction?.SQLErrText);
        result.Header.Add(Data.Transaction?.SQLNRows);
        result.Header.Add(Data.Transaction?.SQLReturnData);

        return result;
    }
}
