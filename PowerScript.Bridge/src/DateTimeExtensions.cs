/*
 * Adds date extension methods that accept plain or nullable DateTime values. DayNumber computes
 * the weekday itself, while DaysAfter and RelativeDate pass both of their overloads straight to
 * DateTimeExtend.
 */
using System;

using DallaVo.Data;

namespace PowerScript.Bridge;

public static class DateTimeExtensions
{
    public static short? DayNumber(this DateTime dateTime) => DayNumber((DateTime?)dateTime);

    public static short? DayNumber(this DateTime? dateTime)
    {
        if (dateTime == null)
        {
            return null;
        }

        // DayOfWeek counts Sunday as 0, so adding 1 gives Sunday 1 through Saturday 7; e.g. a
        // Wednesday (3) yields 4.
        return (short)((int)dateTime.Value.DayOfWeek + 1);
    }

    public static int? DaysAfter(this DateTime date1, DateTime? date2) => DateTimeExtend.DaysAfter(date1, date2);

    public static int? DaysAfter(this DateTime? date1, DateTime? date2) => DateTimeExtend.DaysAfter(date1, date2);

    public static DateTime? RelativeDate(this DateTime date, int? n) => DateTimeExtend.RelativeDate(date, n);

    public static DateTime? RelativeDate(this DateTime? date, int? n) => DateTimeExtend.RelativeDate(date, n);
}
