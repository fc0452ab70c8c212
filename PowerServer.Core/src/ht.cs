/*
 * Holds plain data objects for server settings and licence details, plus a result that merges
 * several request results into one response. The settings and licence classes are property bags
 * whose accessors only read and write their backing fields; their only logic is in their defaults
 * and in LicenseInfo2's two helper methods. MergeRequestResult builds its header once, in its
 * constructor, from the entities it is given. It derives its success flag and log text from those
 * same entities on each read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Text.Json.Serialization;
using System.Runtime.CompilerServices;
using PowerServer.Core;

/// <summary>
/// Every field starts at its type default, so the strings are null and the timeout is zero until
/// set.
/// </summary>
internal sealed class ServerSettings
{
    private SessionInfo sessionInfo;

    private LicenseReminder gracePeriod;

    private string psVersion;
    private string watermark;
    private string licenseMode;
    private string secureString;
    /// <summary>
    /// No range is enforced, so zero or negative timeouts are stored as given.
    /// </summary>
    private int requestTimeout;

    public ServerSettings()
    {
    }

    public SessionInfo SessionInfo
    {
        get
        {
            return sessionInfo;
        }
        set
        {
            sessionInfo = value;
        }
    }

    public LicenseReminder GracePeriod
    {
        get
        {
            return gracePeriod;
        }
        set
        {
            gracePeriod = value;
        }
    }

    public string PsVersion
    {
        get
        {
            return psVersion;
        }
        set
        {
            psVersion = value;
        }
    }

    public string Watermark
    {
        get
        {
            return watermark;
        }
        set
        {
            watermark = value;
        }
    }

    public string LicenseMode
    {
        get
        {
            return licenseMode;
        }
        set
        {
            licenseMode = value;
        }
    }

    public string SecureString
    {
        get
        {
            return secureString;
        }
        set
        {
            secureString = value;
        }
    }

    public int RequestTimeout
    {
        get
        {
            return requestTimeout;
        }
        set
        {
            requestTimeout = value;
        }
    }
}

/// <summary>
/// Starts as a Subscription licence with empty text fields, zero dates and counts, and IsUsable
/// false, so a new instance reads as unusable until it is set.
/// </summary>
internal sealed class LicenseInfo2
{
    private string categoryName = string.Empty;

    private LicenseType type = LicenseType.Subscription;

    public LicenseInfo2()
    {
    }

    public string CategoryName
    {
        get
        {
            return categoryName;
        }
        set
        {
            categoryName = value;
        }
    }

    public LicenseType Type
    {
        get
        {
            return type;
        }
        set
        {
            type = value;
        }
    }

    private int sessionNumber;

    private int instanceNumber;

    public int SessionNumber
    {
        get
        {
            return sessionNumber;
        }
        set
        {
            sessionNumber = value;
        }
    }

    public int InstanceNumber
    {
        get
        {
            return instanceNumber;
        }
        set
        {
            instanceNumber = value;
        }
    }

    /// <summary>
    /// Dates are stored as given; nothing keeps StartDate before ExpireDate or inside the Min and
    /// Max bounds below.
    /// </summary>
    private long startDate;

    private long expireDate;

    public long StartDate
    {
        get
        {
            return startDate;
        }
        set
        {
            startDate = value;
        }
    }

    public long ExpireDate
    {
        get
        {
            return expireDate;
        }
        set
        {
            expireDate = value;
        }
    }

    private long minStartDate;

    private long maxExpireDate;

    private long supportStartDate;

    private long supportExpireDate;

    public long MinStartDate
    {
        get
        {
            return minStartDate;
        }
        set
        {
            minStartDate = value;
        }
    }

    public long MaxExpireDate
    {
        get
        {
            return maxExpireDate;
        }
        set
        {
            maxExpireDate = value;
        }
    }

    public long SupportStartDate
    {
        get
        {
            return supportStartDate;
        }
        set
        {
            supportStartDate = value;
        }
    }

    public long SupportExpireDate
    {
        get
        {
            return supportExpireDate;
        }
        set
        {
            supportExpireDate = value;
        }
    }

    private long minSupportStartDate;

    private long maxSupportExpireDate;

    public long MinSupportStartDate
    {
        get
        {
            return minSupportStartDate;
        }
        set
        {
            minSupportStartDate = value;
        }
    }

    public long MaxSupportExpireDate
    {
        get
        {
            return maxSupportExpireDate;
        }
        set
        {
            maxSupportExpireDate = value;
        }
    }

    private string watermark = string.Empty;

    public string Watermark
    {
        get
        {
            return watermark;
        }
        set
        {
            watermark = value;
        }
    }

    private bool isUsable;

    public bool IsUsable
    {
        get
        {
            return isUsable;
        }
        set
        {
            isUsable = value;
        }
    }

    private string unusableMessage = string.Empty;

    public string UnusableMessage
    {
        get
        {
            return unusableMessage;
        }
        set
        {
            unusableMessage = value;
        }
    }

    /// <summary>
    /// The grace the licence server allows, sent with the licence's settings.
    /// </summary>
    public int SessionGracePercent { get; set; }

    /// <summary>
    /// Like the percent above, this has no range check and defaults to zero.
    /// </summary>
    public int LicenseGracePeriodDay { get; set; }

    public int ClientOfflineGracePeriodHour { get; set; }

    /// <summary>
    /// The licence's own text, sent back to the licence server where it asks for the licence.
    /// </summary>
    public string Attachment { get; set; } = string.Empty;

    /// <summary>
    /// The edition is the category name itself, so it is empty on a new instance.
    /// </summary>
    public string GetEdition() => CategoryName;

    /// <summary>
    /// The expiry date as yyyy-MM-dd, or empty when the licence has none.
    /// </summary>
    public string GetExpiration() => UnixTimeConverter.ToText(ExpireDate, "yyyy-MM-dd") ?? string.Empty;
}

internal sealed class MergeRequestResult : BaseResult, IMergeRequestResult
{
    // CreateResponse and GetLogInfo are overridden below, so no payload is ever built.
    protected override ResultEnvelope CreatePayload() => null;

    private readonly IList<object> header;

    private readonly IReadOnlyList<MergeRequestResultEntity> responses;

    /// <summary>
    /// The header always starts with the base's Version and Type, followed by exactly one error
    /// code and one message.
    /// </summary>
    public MergeRequestResult(List<MergeRequestResultEntity> entities, RequestMainData mainData) : base(mainData, null)
    {
        responses = entities;
        header = new List<object>
        {
            Version,
            Type
        };

        // The first entity with a nonzero session error code supplies the header error; codes 0,
        // -1, 5 give -1 and its message. With no such entity, the base's ErrorCode and
        // ErrorMessage are used.
        var firstError = Responses.FirstOrDefault(x => x.Data.Session.ErrCode != 0);

        if (firstError != null)
        {
            Header.Add(firstError.Data.Session.ErrCode);
            Header.Add(firstError.Data.Session.ErrMsg);
        }
        else
        {
            Header.Add(ErrorCode);
            Header.Add(ErrorMessage);
        }
    }

    public IList<object> Header
    {
        get
        {
            return header;
        }
    }

    public IReadOnlyList<MergeRequestResultEntity> Responses
    {
        get
        {
            return responses;
        }
    }

    /// <summary>
    /// The merged result is its own response object, so callers receive this instance with its
    /// Header and Responses.
    /// </summary>
    public override IResponseResult CreateResponse()
    {
        return this;
    }

    /// <summary>
    /// Computed on each read; it is true when no entity carries a nonzero error code, and so also
    /// true for an empty list.
    /// </summary>
    public bool IsSuccess
    {
        get
        {
            return !Responses.Any(x => x.Data.Session.ErrCode != 0);
        }
    }

    public string LogInfo
    {
        get
        {
            return GetLogInfo();
        }
    }

    /// <summary>
    /// Concatenates each entity's log text in order. Every entry but the last gets a separator and
    /// a line break, so entities a, b, c give a+sep, newline, b+sep, newline, c. An empty list
    /// gives an empty string.
    /// </summary>
    public override string GetLogInfo()
    {
        var builder = new StringBuilder();

        for (var i = 0; i < Responses.Count; i++)
        {
            // An entity whose data is itself a response result uses that result's LogInfo. Null
            // data serializes the whole entity to JSON, and any other data supplies its own log
            // text.
            var text = Responses[i].Data switch
            {
                IResponseResult r => r.LogInfo,
                null => System.Text.Json.JsonSerializer.Serialize(Responses[i], jsonOptions),
                var data => data.GetLogInfo()
            };

            if (Responses.Count > 1 && i < Responses.Count - 1)
            {
                text += StringResolver.Resolve(-1034290120);
            }

            if (i == Responses.Count - 1)
            {
                builder.Append(text);
            }
            else
            {
                builder.AppendLine(text);
            }
        }

        return builder.ToString();
    }
}
