using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Http;
using PowerServer.Core;

/// <inheritdoc cref="IBaseResult"/>
internal abstract partial class BaseResult : IBaseResult
{
	/// <summary>
	/// برای تولید پاسخ
	/// </summary>
	protected readonly ResultBase dbResponse;

	/// <summary>
	/// پاسخ سیکوئل
	/// </summary>
	protected readonly TransactionResponse transactionInfo;

	/// <summary>
	/// آیا عملیات موفقیت آمیز بوده یا خیر.
	/// </summary>
	private readonly bool _isSuccess;

	/// <summary>
	/// در صورت بروز خطا، کد خطای مربوط به آن.
	/// </summary>
	private readonly int _errorCode;

	/// <summary>
	/// در صورت بروز خطا، پیغام توضیحی مربوط به آن.
	/// </summary>
	private readonly string _errorMessage;

	/// <summary>
	/// نسخه وب سرویس
	/// </summary>
	private string _version = null!;

	/// <summary>
	/// شماره درخواست
	/// </summary>
	private string _requestId = null!;

	/// <summary>
	/// نام اپ
	/// </summary>
	private string _appName = null!;

	/// <summary>
	/// اطلاعات نشست کاربر
	/// </summary>
	private ISessionValidationResult? _session;

	/// <summary>
	/// نوع درخواست
	/// </summary>
	private int _type;

	private object? _content;

	private string? _namespace;

	/// <summary>
	/// سیکوئل
	/// </summary>
	private string? _sqlId;

	/// <summary>
	/// دستور اصلی
	/// </summary>
	private string? _sqlStatement;

	/// <summary>
	/// نام ماجول
	/// </summary>
	private string? _moduleOrModelName;
	protected abstract ResultEnvelope CreatePayload();

	protected JsonSerializerOptions jsonOptions = new()
	{
		PropertyNameCaseInsensitive = true,
		WriteIndented = true,
		Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
	};

	/// <summary>
	/// This constructor is for replies built without a request: the error code and text go both
	/// into the transaction info and into the error fields.
	/// </summary>
	protected BaseResult(bool isSuccess, int errorCode, string errorText)
	{
		_isSuccess = isSuccess;
		transactionInfo = new TransactionResponse
		{
			SQLDBCode = errorCode,
			SQLErrText = errorText
		};
		_errorCode = errorCode;
		_errorMessage = errorText;
	}

	/// <summary>
	/// On failure the error message is set only when FailedException is present; otherwise
	/// _errorMessage stays null even though its type is non-nullable.
	/// </summary>
	protected BaseResult(RequestMainDataBase reqData, ResultBase? dbResponse)
	{
		AppName = reqData.AppName;
		Namespace = reqData.NamespaceName;
		RequestId = reqData.RequestId;
		Version = reqData.Version;
		Type = reqData.Type;
		transactionInfo = new TransactionResponse
		{
			TransactionId = reqData.Transaction?.TransactionId,
			TransactionName = reqData.Transaction?.TransactionName
		};
		// With a null dbResponse, IsSuccess stays false and SQLCode keeps its default, while the
		// request fields are still copied.
		if (dbResponse is not null)
		{
			this.dbResponse = dbResponse;
			_isSuccess = dbResponse.IsSuccess;
			if (!dbResponse.IsSuccess)
			{
				_errorCode = dbResponse.ErrorCode;
				if (dbResponse.FailedException is not null)
				{
					_errorMessage = dbResponse.FailedException.Message;
				}

				transactionInfo.SQLCode = -1;
			}
			else
			{
				transactionInfo.SQLCode = 0;
			}

			// The database code and text are copied on both success and failure, so a successful
			// reply may still carry driver text.
			transactionInfo.SQLDBCode = dbResponse.SqlDbCode;
			transactionInfo.SQLErrText = dbResponse.SqlErrText;
		}
		SetRequestInfo(reqData);
	}

	/// <inheritdoc/>
	public bool IsSuccess => _isSuccess;

	/// <inheritdoc/>
	[JsonIgnore]
	public int ErrorCode => _errorCode;

	/// <inheritdoc/>
	[JsonIgnore]
	public string ErrorMessage => _errorMessage;

	/// <inheritdoc/>
	public string Version
	{
		get => _version;
		set => _version = value;
	}

	/// <inheritdoc/>
	public string RequestId
	{
		get => _requestId;
		set => _requestId = value;
	}

	/// <inheritdoc/>
	public string AppName
	{
		get => _appName;
		set => _appName = value;
	}

	/// <inheritdoc/>
	public ISessionValidationResult? Session
	{
		get => _session;
		set => _session = value;
	}

	/// <inheritdoc/>
	public int Type
	{
		get => _type;
		set => _type = value;
	}

	/// <inheritdoc/>
	public IResponseTransaction? Transaction => transactionInfo;

	/// <inheritdoc/>
	public object? Content
	{
		get => _content;
		set => _content = value;
	}

	/// <inheritdoc/>
	public string Namespace
	{
		// The null-forgiving getter can still hand back null when the request had no namespace
		// name.
		get => _namespace!;
		set => _namespace = value;
	}
	private string? SqlId
	{
		get => _sqlId;
		set => _sqlId = value;
	}

	private string? SqlStatement
	{
		get => _sqlStatement;
		set => _sqlStatement = value;
	}

	private string? ModuleOrModelName
	{
		get => _moduleOrModelName;
		set => _moduleOrModelName = value;
	}

	/// <inheritdoc/>
	public virtual IResponseResult CreateResponse()
	{
		// The objects, the head and the payload are built in this order for every reply, and each
		// subclass supplies its payload through CreatePayload.
		var objects = GetObjects();
		var head = GetHead();
		var content = CreatePayload();
		return new ResponseEnvelope(IsSuccess, objects, head, content);
	}
	public virtual string GetLogInfo()
	{
		// The log text is a fresh payload serialized with the shared options: indented and with
		// relaxed escaping, so non-ASCII text stays readable.
		return JsonSerializer.Serialize(CreatePayload(), jsonOptions);
	}
}
