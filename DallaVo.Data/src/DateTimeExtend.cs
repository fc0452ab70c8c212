/*
 * Static helpers that turn strings, DateTime and TimeSpan values into dates, times of day and
 * their parts. Null input gives null, except in IsTime, which returns false. Parsing methods try
 * both a culture-default parse and the fixed format lists below. When nothing matches, Date and
 * Time return a fixed placeholder rather than null, so a non-null result does not prove the parse
 * succeeded. Times of day are TimeSpan values, and parses that carry a day component are rejected.
 * The only shared state is the two read-only format arrays.
 */
using System;
using System.Globalization;

namespace DallaVo.Data;

internal class DateTimeExtend
{
    #region Constant
    
    /// <summary>
    /// Formats for TimeSpan.TryParseExact in IsTime and Time, mixing custom patterns with the
    /// standard "c", "g" and "G". Patterns with a day field can yield Days &gt; 0, which both
    /// callers then reject.
    /// </summary>
    private static readonly string[] _timeFormats = {
        "%h", "%s", "c",
        "h\\:m", "h\\:m\\:s\\:f", "h\\:m\\:s\\.fff", "h\\:m\\:s\\,fff", "h\\:m\\:s\\,ffff", "h\\:m\\:s\\,fffff",
        "h\\:m\\:s\\,ffffff", "h\\:m\\:s\\,fff", "h\\,m", "h\\,m\\,s", "h\\,m\\,s\\,f", "h\\,m\\,s\\,ff", "h\\,m\\,s\\,fff",
        "h\\,m\\,s\\,ffff", "h\\,m\\,s\\,fffff", "h\\,m\\,s\\,ffffff",
        "h\\ m", "h\\ m\\ s", "h\\ m\\ s\\ f", "h\\ m\\ s\\ ffffff",
        "h\\/m", "h\\/m\\/s", "h\\/m\\/s\\/f", "h\\/m\\/s\\/ffffff",
        "h\\-m", "h\\-m\\-s", "h\\-m\\-s\\-f", "h\\-m\\-s\\-ffffff",
        "h\\.m", "h\\.m\\.s", "h\\.m\\.s\\.f", "h\\.m\\.s\\.ffffff",
        "h\\:m\\,s\\:f", "h\\:m\\,s\\:ffffff",
        "d\\:h\\:m\\:s\\.ffffff",
        "g",
        "G"
    };
    
    /// <summary>
    /// Exact date patterns used by Date, after a general parse fails, and by IsDate, before one.
    /// The null provider means the current culture, so MMM and MMMM month names follow it.
    /// </summary>
    private static readonly string[] _dateFormats = {
        "yyyy-MM-dd", "yyyy-M-d", "yy-MM-dd", "yy-M-d",
        "yyyy/MM/dd", "yyyy/M/d", "yy/MM/dd", "yy/M/d",
        "MM-dd-yyyy", "M-d-yyyy", "MM-dd-yy", "M-d-yy",
        "MM/dd/yyyy", "M/d/yyyy", "MM/dd/yy", "M/d/yy",
        "MMM dd, yyyy", "MMMM dd, yyyy",
        "yyyy:M:d", "yyyy:M,d", "yyyy.M.d", "yy.M.d"
    };

    #endregion
    
    /// <summary>
    /// Always returns a value with the time stripped, and falls back to a constructed placeholder
    /// date when neither parse succeeds.
    /// </summary>
    public static DateTime? Date(string? date)
    {
        if (date == null) return null;
        
        DateTime dt;
        // Date/ Datetime 형식
        if (System.DateTime.TryParse(date, out dt))
        {
            return Date(dt);
        }
        // 숫자 Format
        if (System.DateTime.TryParseExact(date, _dateFormats, null, DateTimeStyles.None, out dt))
        {
            return Date(dt);
        }

        // Unparseable text returns this fixed date, not null, so callers cannot tell failure apart
        // from a real occurrence of it.
        dt = new DateTime(1900, 1, 1);
        return Date(dt);
    }
    
    public static DateTime? Date(DateTime? date)
    {
        if (date == null) return null;
        
        return date.Value.Date;
    }
    
    /// <summary>
    /// Unlike Date(string), this uses Parse, so unparseable text throws FormatException instead of
    /// falling back.
    /// </summary>
    public static DateTime? DateTime(string? datetime)
    {
        if (datetime == null) return null;

        return System.DateTime.Parse(datetime);
    }
    
    public static DateTime? DateTime(DateTime? date)
    {
        if (date == null) return null;

        // Same date as Date(DateTime?), but built from year, month and day, so the Kind is
        // Unspecified, whereas .Date keeps the input's Kind.
        return new DateTime(date.Value.Year, date.Value.Month, date.Value.Day);
    }
    
    public static DateTime? DateTime(DateTime? date, TimeSpan? time)
    {
        if (date == null || time == null ) return null;

        // Ignores time.Days and sub-millisecond ticks. A negative time gives negative Hours, which
        // the constructor rejects by throwing.
        return new DateTime(date.Value.Year, date.Value.Month, date.Value.Day, time.Value.Hours, time.Value.Minutes, time.Value.Seconds, time.Value.Milliseconds);
    }

    public static int? Day(DateTime? date)
    {
        if (date == null) return null;

        return date.Value.Day;
    }
    
    public static string? DayName(DateTime? dateTime)
    {
        if (dateTime == null) return null;
        // Day name in the current culture.
        return dateTime.Value.ToString("dddd");
    }
    
    public static int? DayNumber(DateTime? dateTime)
    {
        if (dateTime == null) return null;
        // DayOfWeek counts Sunday as 0, so Sunday maps to 1 and Saturday to 7.
        return (int)dateTime.Value.DayOfWeek + 1;
    }

    public static int? DaysAfter(DateTime? date1, DateTime? date2)
    {
        if (date1 == null || date2 == null) return null;

        // Compares only the date parts: 23:00 on one day to 01:00 on the next gives 1. The result
        // is negative when date2 is earlier.
        return (int)(date2.Value.Date - date1.Value.Date).TotalDays;
    }

    public static int? Hour(DateTime? dateTime)
    {
        if (dateTime == null) return null;
        
        return dateTime.Value.Hour;
    }
    
    public static int? Hour(TimeSpan? time)
    {
        if (time == null) return null;

        return time.Value.Hours;
    }
        
    public static bool? IsDate(string? datevalue)
    {
        if (datevalue == null) return null;
        
        var isDate = false;
        DateTime dt;
        if (System.DateTime.TryParseExact(datevalue, _dateFormats, null, DateTimeStyles.None, out dt))
        {
            isDate = true;
        }
        else if (System.DateTime.TryParse(datevalue, out dt))
        {
            isDate = true;
        }

        // A string carrying a non-midnight time is not counted as a pure date, but an explicit
        // midnight time still passes.
        if (isDate && dt.TimeOfDay != TimeSpan.Zero) isDate = false;
        
        return isDate;
    }

    public static bool? IsTime(string? datevalue)
    {
        if (datevalue == null) return false;
        
        // Trailing AM/PM letters are removed without being applied, so "10:30 PM" is checked as
        // 10:30.
        datevalue = datevalue.TrimEnd('a', 'A', 'p', 'P', 'M', 'm');
        TimeSpan ts;
        if (TimeSpan.TryParseExact(datevalue, _timeFormats, null, TimeSpanStyles.None, out ts))
        {
            // Text such as "1.02:00:00", which parses with the "c" format, is rejected because it
            // exceeds a single day.
            if (ts.Days > 0) return false;
            return true;
        }
        if (TimeSpan.TryParse(datevalue, out ts))
        {
            if (ts.Days > 0) return false;
            return true;
        }
        return false;
    }

    public static int? Minute(DateTime? dateTime)
    {
        if (dateTime == null) return null;
        
        return dateTime.Value.Minute;
    }

    public static int? Minute(TimeSpan? time)
    {
        if (time == null) return null;

        return time.Value.Minutes;
    }
    
    public static int? Month(DateTime? dateTime)
    {
        if (dateTime == null) return null;

        return dateTime.Value.Month;
    }

    public static TimeSpan Now()
    {
        var dt = System.DateTime.Now;
        // Current local time of day, with sub-millisecond ticks dropped.
        return new TimeSpan(0, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
    }

    public static DateTime? RelativeDate(DateTime? date, long? n)
    {
        if (date == null || n == null) return null;

        // AddDays throws if the result leaves the DateTime range.
        return date.Value.AddDays(n.Value);
    }
    
    public static DateTime? RelativeDate(DateTime? date, decimal? n)
    {
        return RelativeDate(date, (double?)n);
    }
    
    public static DateTime? RelativeDate(DateTime? date, double? n)
    {
        if (date == null || n == null) return null;

        // The cast truncates toward zero: 2.9 moves two days and -2.9 moves back two.
        return RelativeDate(date, (long)(n.Value));
    }

    public static TimeSpan? RelativeTime(TimeSpan? time, long? n)
    {
        if (time == null || n == null) return null;

        // The result is not wrapped to 24 hours: 23:59:30 plus 60 gives 1.00:00:30.
        return time.Value.Add(new TimeSpan(0, 0, (int)n.Value));
    }
    
    public static TimeSpan? RelativeTime(TimeSpan? time, decimal? n)
    {
        return RelativeTime(time, (double?)n);
    }
    
    public static TimeSpan? RelativeTime(TimeSpan? time, double? n)
    {
        if (time == null || n == null) return null;

        // Truncates toward zero to whole seconds, so 1.9 adds one second.
        return RelativeTime(time, (long?)((int)n.Value));
    }

    public static int? Second(DateTime? dateTime)
    {
        if (dateTime == null) return null;

        return dateTime.Value.Second;
    }

    public static int? Second(TimeSpan? time)
    {
        if (time == null) return null;

        return time.Value.Seconds;
    }
    
    public static int? SecondsAfter(TimeSpan? time1, TimeSpan? time2)
    {
        if (time1 == null || time2 == null) return null;

        var tmp = time2.Value;
        // time2 minus time1, negative when time1 is later. Fractional seconds are truncated toward
        // zero.
        tmp = tmp.Subtract(time1.Value);
        return (int)tmp.TotalSeconds;
    }

    public static TimeSpan? Time(string? time)
    {
        if (time == null) return null;

        TimeSpan ts;
        // 숫자 Format
        if (TimeSpan.TryParseExact(time, _timeFormats, null, TimeSpanStyles.None, out ts))
        {
            // Multi-day and unparseable input both return zero, which looks the same as midnight.
            if (ts.Days > 0) return new TimeSpan(0, 0, 0);
            return ts;
        }
        if (TimeSpan.TryParse(time, out ts))
        {
            if (ts.Days > 0) return new TimeSpan(0, 0, 0);
            return ts;
        }

        return new TimeSpan(0, 0, 0);
    }
    
    public static TimeSpan? Time(DateTime? time)
    {
        if (time == null) return null;
        
        // Keeps only the time of day, with days set to 0.
        return new TimeSpan(0, time.Value.Hour, time.Value.Minute, time.Value.Second, time.Value.Millisecond);
    }

    public static DateTime Today()
    {
        // Local date at midnight.
        return System.DateTime.Now.Date;
    }

    public static int? Year(DateTime? dateTime)
    {
        if (dateTime == null) return null;
        
        return dateTime.Value.Year;
    }
}
