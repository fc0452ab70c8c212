/*
 * Reports whether an operation succeeded, along with an error code and message. Instances cannot
 * change after creation and come only from the two factory methods, because the constructor is
 * private.
 */
namespace PowerServer.Core;

public class HandleResult
{
    private readonly int _errorCode;
    private readonly bool _succeeded;
    private readonly string _errorMessage;

    private HandleResult(bool flag, int errorCode, string errorMessage)
    {
        _errorMessage = errorMessage;
        _succeeded = flag;
        _errorCode = errorCode;
    }

    public int ErrorCode
    {
        get
        {
            return _errorCode;
        }
    }

    public bool IsSuccess
    {
        get
        {
            return _succeeded;
        }
    }

    public string ErrorMessage
    {
        get
        {
            return _errorMessage;
        }
    }

    public static HandleResult Succeed()
    {
        // Success always carries code 0 and an empty message, while Failure stores whatever code
        // and message it is given.
        return new HandleResult(true, 0, string.Empty);
    }
    public static HandleResult Failure(int errorCode, string message)
    {
        return new HandleResult(false, errorCode, message);
    }
}
