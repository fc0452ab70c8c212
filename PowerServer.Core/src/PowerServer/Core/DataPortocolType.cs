namespace PowerServer.Core;

/// <summary>
/// è¡¨ç¤ºç±»  DataPortocolType
/// </summary>
public sealed class DataPortocolType
{
	/// <summary>
	/// æ•°æ®æ£€ç´¢
	/// </summary>
	public const int DataWindowRetrieve = 1;

	/// <summary>
	/// è¿™æ˜¯åŸºäº?SQL Builder çš„æ•°æ®çª—å£åˆ·æ–°æ“ä½œï¼ˆInsertRow åä¿å­˜è¿”å›çš„å€?
	/// </summary>
	public const int DataWindowReselectRow = 2;

	/// <summary>
	/// æ•°æ®çª—å£ä¿å­˜ã€?
	/// </summary>
	public const int DataWindowUpdate = 3;

	/// <summary>
	/// å°†  SQL Builder è½¬æ¢ä¸?SQL è¯­å¥ã€?
	/// </summary>
	public const int SyntaxFromSQL = 4;

	/// <summary>
	/// SQL é¢„è§ˆ
	/// </summary>
	public const int SqlPreview = 5;

	/// <summary>
	/// è¿æ¥æ•°æ®åº“ã€?
	/// </summary>
	public const int Connect = 7;

	/// <summary>
	/// æ–­å¼€æ•°æ®åº“è¿æ¥ã€?
	/// </summary>
	public const int Disconnect = 8;

	/// <summary>
	/// æäº¤äº‹åŠ¡ã€?
	/// </summary>
	public const int Commit = 9;

	/// <summary>
	/// å›æ»šäº‹åŠ¡ã€?
	/// </summary>
	public const int Rollback = 10;

	/// <summary>
	/// æ‰§è¡ŒåµŒå…¥å¼ Select æŸ¥è¯¢ã€?
	/// </summary>

	public const int ESQLSelect = 11;

	/// <summary>
	/// æ‰§è¡ŒåµŒå…¥å¼ Insert é™æ€æ’å…¥ã€?
	/// </summary>
	public const int ESQLInsert = 12;

	/// <summary>
	/// æ‰§è¡ŒåµŒå…¥å¼ Update é™æ€æ›´æ–°ã€?
	/// </summary>
	public const int ESQLUpdate = 13;

	/// <summary>
	/// æ‰§è¡ŒåµŒå…¥å¼ Delete é™æ€åˆ é™¤ã€?
	/// </summary>
	public const int ESQLDelete = 14;

	/// <summary>
	/// Values are operation codes exchanged with the client and must not be renumbered. Codes 6,
	/// 19, 20, 26, 27 and 30 have no constant.
	/// </summary>
	public const int ESQLSelectBlob = 15;

	public const int ESQLUpdateBlob = 16;

	/// <summary>
	/// æ‰§è¡ŒåµŒå…¥å¼å­˜å‚¨è¿‡ç¨?
	/// </summary>

	public const int ESQLExcuteStoredprocedure = 17;
	/// <summary>
	/// æ‰“å¼€åµŒå…¥å¼æ¸¸æ ?
	/// </summary>

	public const int ESQLOpenCursor = 18;

	/// <summary>
	/// æ‰§è¡ŒåŠ¨æ€æ’å…¥ã€?
	/// </summary>
	public const int DynamicExecuteImmediate = 21;

	/// <summary>
	/// æ‰§è¡ŒåŠ¨æ€åˆ é™¤æˆ–æ›´æ–°ã€?
	/// </summary>
	public const int DynamicExecutewithParameter = 22;

	/// <summary>
	/// è·å–åŠ¨æ€æ¸¸æ ‡çš„å…ƒæ•°æ®ã€?
	/// </summary>
	public const int DynamicDescribe = 23;

	/// <summary>
	/// æ‰§è¡ŒåŠ¨æ€å­˜å‚¨è¿‡ç¨?
	/// </summary>
	public const int DynamicExcuteProcude = 24;

	/// <summary>
	/// æ‰“å¼€åŠ¨æ€æ¸¸æ ?
	/// </summary>
	public const int DynamicOpenCursor = 25;

	/// <summary>
	/// è®¾ç½®äº‹åŠ¡å±æ€?
	/// </summary>
	public const int SetTransactionProperties = 28;

	/// <summary>
	/// æ‰§è¡Œ RPC
	/// </summary>
	public const int RPCFunction = 29;

	/// <summary>
	/// è·å– CreateSession çš„è¿æ¥ ID
	/// </summary>
	public const int CreateSession = 31;

	/// <summary>
	/// æ ¹æ®ç»™å®šçš„ ConnectionID é”€æ¯ä¼šè¯•
	/// </summary>
	public const int DestroySession = 32;

	/// <summary>
	/// æ‰§è¡ŒåµŒå…¥å¼ SelectSP
	/// </summary>
	public const int ESQLSelectStoredprocedure = 33;

	/// <summary>
	/// æ‰§è¡ŒåµŒå…¥å¼ Select æŸ¥è¯¢å•æ¡è®°å½•
	/// </summary>
	public const int ESQLSelectOne = 34;

	/// <summary>
	/// åˆå¹¶è¯·æ±‚
	/// </summary>
	public const int MergeRequest = 99;

	/// <summary>
	/// æ ¹æ®åè®® ID è·å–åè®®åç§°
	/// </summary>
	public static string GetPortocolType(int type)
	{
		// Maps a code to a display name. Any code without a case, including the gaps in the
		// numbering, yields "Unknown". Several names differ from the constant names, e.g. 11 gives
		// "SQL Select", so the result cannot be used to find a constant.
		string result;
		switch (type)
		{

			case DataWindowRetrieve:
				result = "DataWindowRetrieve";
				break;
			case DataWindowReselectRow:
				result = "DataWindowReselectRow";
				break;
			case DataWindowUpdate:
				result = "DataWindowUpdate";
				break;
			case SyntaxFromSQL:
				result = "SyntaxFromSQL";
				break;
			case Connect:
				result = "Connect";
				break;
			case Disconnect:
				result = "Disconnect";
				break;
			case Commit:
				result = "Commit";
				break;
			case Rollback:
				result = "Rollback";
				break;
			case ESQLSelect:
				result = "SQL Select";
				break;
			case ESQLInsert:
				result = "SQL Insert";
				break;
			case ESQLUpdate:
				result = "SQL Update";
				break;
			case ESQLDelete:
				result = "SQL Delete";
				break;
			case ESQLSelectBlob:
				result = "SQL Close";
				break;
			case ESQLUpdateBlob:
				result = "ESQLUpdateBlob";
				break;
			case ESQLExcuteStoredprocedure:
				result = "SQL Execute";
				break;
			case ESQLOpenCursor:
				result = "SQL Declare/Open";
				break;
			case DynamicExecuteImmediate:
				result = "Execute Immediate";
				break;
			case DynamicExecutewithParameter:
				result = "Execute ? using descriptor";
				break;
			case DynamicDescribe:
				result = "Dynamic Describe";
				break;
			case DynamicExcuteProcude:
				result = "Execute Procedure using Descriptor";
				break;
			case DynamicOpenCursor:
				result = "Dynamic Declare/Open";
				break;
			case SetTransactionProperties:
				result = "Set DBMS Specific Transaction Properties";
				break;
			case RPCFunction:
				result = "RPC Function";
				break;
			case CreateSession:
				result = "CreateSessionWithParm";
				break;
			case DestroySession:
				result = "DestorySession";
				break;
			case ESQLSelectStoredprocedure:
				result = "Esql Select Storedprocedure";
				break;
			case ESQLSelectOne:
				result = "Esql Select One";
				break;
			case MergeRequest:
				result = "Merge Request";
				break;
			// Case order does not affect the result, so this case can stay after the others.
			case SqlPreview:
				result = "SqlPreview";
				break;
			default:
				result = "Unknown";
				break;
		}
		return result;
	}
}
