using System;
using System.Globalization;

namespace Intel.FlexServices.Components.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        ///   Gets the last day count for the specified month.
        /// </summary>
        /// <remarks>
        ///   This extension method is short-hand for domain specific usage.
        /// </remarks>
        /// <param name="value">Month of for which to get the last day.</param>
        /// <returns>Last day for the month.</returns>
        public static int GetLastDayInMonth(this DateTime value)
        {
            // Building from day 1 and stepping back one day from next month yields 28 to 31, with
            // leap years handled by the calendar.
            var firstOfTheMonth = new DateTime(value.Year, value.Month, 1);
            var firstOfNextMonth = firstOfTheMonth.AddMonths(1);
            var lastOfTheMonth = firstOfNextMonth.AddDays(-1);
            return lastOfTheMonth.Day;
        }

        /// <summary>
        ///   Gets the last day for the specified month.
        /// </summary>
        /// <remarks>
        ///   This extension method is short-hand for domain specific usage.
        /// </remarks>
        /// <param name="value">Month of for which to get the last day.</param>
        /// <returns>Last day for the month.</returns>
        public static DateTime GetLastDateOfMonth(this DateTime value)
        {
            var lastDayNumber = value.GetLastDayInMonth();

            var lastDate = new DateTime(value.Year, value.Month, lastDayNumber);
            return lastDate;
        }

        /// <summary>
        ///   Gets the first date of the specified year reference.
        /// </summary>
        /// <remarks>
        ///   This extension method is short-hand for domain specific usage.
        /// </remarks>
        /// <param name="value">Date reference from which to extract the year.</param>
        /// <returns>First date of the year.</returns>
        public static DateTime GetFirstDateOfYear(this DateTime value)
        {
            var firstDateOfYear = new DateTime(value.Year, 1, 1);
            return firstDateOfYear;
        }

        /// <summary>
        ///   Gets the last date of the specified year reference.
        /// </summary>
        /// <remarks>
        ///   This extension method is short-hand for domain specific usage.
        /// </remarks>
        /// <param name="value">Date reference from which to extract the year.</param>
        /// <returns>Last date of the year.</returns>
        public static DateTime GetLastDateOfYear(this DateTime value)
        {
            var firstDayOfYear = value.GetFirstDateOfYear();
            // For 2023 this is 2024-01-01 minus one day, 2023-12-31; the time of day is always
            // dropped.
            return firstDayOfYear.AddYears(1).AddDays(-1);
        }

        /// <summary>
        ///   Gets the first date of the specified year reference.
        /// </summary>
        /// <remarks>
        ///   This extension method is short-hand for domain specific usage.
        /// </remarks>
        /// <param name="value">Date reference from which to extract the year.</param>
        /// <returns>First date of the year.</returns>
        public static DateTime GetFirstDateOfIntelYear(this DateTime value)
        {
            // The company year starts on the Saturday on or before December 31 of the prior year,
            // so it can begin in late December.
            return GetFirstDayOfYear(value.Year);
        }

        /// <summary>
        ///   Gets the last date of the specified year reference.
        /// </summary>
        /// <remarks>
        ///   This extension method is short-hand for domain specific usage.
        /// </remarks>
        /// <param name="value">Date reference from which to extract the year.</param>
        /// <returns>Last date of the year.</returns>
        public static DateTime GetLastDateOfIntelYear(this DateTime value)
        {
            return GetLastDayOfYear(value.Year);
        }

        public static DateTime AddWeek(this DateTime value, int weekCount)
        {
            // Week arithmetic uses the current culture's calendar, so the result can differ
            // between machines with different cultures.
            return CultureInfo.CurrentCulture.Calendar.AddWeeks(value, weekCount);
        }

        /// <summary>
        ///   Provides the year + week of year for the given date
        ///   using the current calendar with weeks starting on Sunday.
        /// </summary>
        /// <remarks>
        ///   This extension method is a domain specific shortcut.
        /// </remarks>
        /// <param name="dateTime">Date to obtain the week of year from.</param>
        public static int Yyyyww(this DateTime dateTime)
        {
            // Year times 100 plus week, e.g. 2024 week 5 gives 202405; the year is the calendar
            // year, even for late-December dates that fall in week 1.
            return (dateTime.Year * 100) +
                    (CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(dateTime, CalendarWeekRule.FirstDay, DayOfWeek.Sunday));
        }

        /// <summary>
        ///   Provides the year + week of year for the given date
        ///   given Intel (Sat.) - Fri. work week standard.
        /// </summary>
        /// <remarks>
        ///   This extension method is a domain specific shortcut.
        /// </remarks>
        /// <param name="dateTime">Date to obtain Intel work rule based work week from.</param>
        public static int IntelYyyyww(this DateTime dateTime)
        {
            // Uses the company year rather than the calendar year, so a late-December date counted
            // in the next company year carries that year.
            return (AdjustIntelYear(dateTime) * 100) +
                    (dateTime.IntelWorkWeek());
        }

        /// <summary>
        ///   Determines the number of WORK days between two dates.
        /// </summary>
        /// <remarks>
        ///   This extension method provides work day difference which does not take into account any defined holidays.
        /// </remarks>
        /// <param name="startDate">Start date to count work days from.</param>
        /// <param name="endDate">End date to count work days until.</param>
        /// <returns>Number of work days between start date to end date.</returns>
        public static int WorkDaysBetween(this DateTime startDate, DateTime endDate)
        {
            return startDate.WorkDaysBetween(endDate, 0);
        }

        /// <summary>
        ///   Determines the number of WORK days between two dates.
        /// </summary>
        /// <remarks>
        ///   This extension method provides the difference of work days
        ///   as determined by number of holiday days between 2 dates by
        ///   the holiday number specified.
        /// </remarks>
        /// <param name="startDate">Start date to count work days from.</param>
        /// <param name="endDate">End date to count work days until.</param>
        /// <param name="numberOfHolidays">Holidays to discount from the difference of work days</param>
        /// <returns>Number of work days between start date to end date.</returns>
        public static int WorkDaysBetween(this DateTime startDate, DateTime endDate, int numberOfHolidays)
        {
            // Whole days only; DaysAdjustment adds 1 to make the range inclusive, except for a
            // zero- or one-day span starting on a weekend.
            var totalDays = (int)((endDate - startDate).TotalDays) + DaysAdjustment(startDate, endDate);
            var fullWeekendDays = totalDays / 7;

            // DayOfWeek runs Sunday = 0 to Saturday = 6, and each test removes one weekend day
            // falling in the leftover partial week.
            if ((7 - (totalDays % 7)) <= (int)startDate.DayOfWeek)
            {
                totalDays--;
            }

            if ((7 - (totalDays % 7)) <= (int)startDate.DayOfWeek)
            {
                totalDays--;
            }

            // Every full 7-day block holds exactly two weekend days.
            totalDays -= fullWeekendDays * 2;

            // Discount holidays before checking if negative
            totalDays -= numberOfHolidays;

            // A reversed range yields a negative count, so the magnitude is returned; holidays
            // were taken off before this flip.
            if (totalDays >= 0)
            {
                return totalDays;
            }

            return totalDays * -1;
        }

        /// <summary>
        ///   Converts date to an Xml valid date.
        /// </summary>
        /// <remarks>
        ///   This extension method provides the date formatting required
        ///   for all xml date fields.
        /// </remarks>
        /// <param name="value">Date to transform to an Xml valid date.</param>
        /// <returns>Xml valid timestamp.</returns>
        public static string ToXmlDate(this DateTime value)
        {
            // The 'Z' is a literal and no conversion to UTC is done, so a local time is written as
            // if it were UTC.
            return value.ToString("yyyy-MM-dd'T'HH:mm:ss.fffffffZ");
        }

        private static int DaysAdjustment(DateTime startDate, DateTime endDate)
        {
            var totalDays = (int)((endDate - startDate).TotalDays);
            // Only spans of zero or one whole day starting on Saturday or Sunday skip the
            // inclusive extra day.
            if (totalDays >= 0 && totalDays <= 1)
            {
                if (startDate.DayOfWeek == DayOfWeek.Saturday || startDate.DayOfWeek == DayOfWeek.Sunday)
                {
                    return 0;
                }
            }

            return 1;
        }

        public static int IntelWorkWeek(this DateTime dateTime)
        {
            var year = AdjustIntelYear(dateTime);
            var firstDayOfYearForWeek = GetFirstDayOfYear(year);

            // Week 1 is the seven days starting at the company year's first Saturday; each further
            // 7 days adds one.
            return (dateTime - firstDayOfYearForWeek).Days / 7 + 1;
        }

        /// <summary>
        ///   Adjusts year for Intel year (starts on Saturday).
        /// </summary>
        /// <remarks>
        ///   This method is domain specific.
        /// </remarks>
        /// <param name="dateTime">Date to obtain adjusted intel year from.</param>
        /// <returns>Intel adjusted year.</returns>
        private static int AdjustIntelYear(DateTime dateTime)
        {
            var year = dateTime.Year;
            var firstDateOfIntelYear = dateTime.GetFirstDateOfIntelYear();
            var lastDateOfIntelYear = dateTime.GetLastDateOfIntelYear();

            // Dates before that year's first Saturday belong to the prior company year; dates
            // after its last day belong to the next.
            if (dateTime < firstDateOfIntelYear)
            {
                year--;
            }
            else if (dateTime.Date > lastDateOfIntelYear)
            {
                year ++;
            }

            return year;
        }

        private static DateTime GetFirstDayOfYear(int year)
        {

            // Starts at December 31 of the prior year and steps back to the Saturday on or before
            // it.
            var dateTime = new DateTime(year - 1, 12, 31);
            var firstDayOfWeek = dateTime.DayOfWeek;
            if (firstDayOfWeek != DayOfWeek.Saturday)
            {
                // Intel week start on Saturday...
                dateTime = dateTime.AddDays(((int)firstDayOfWeek + 1) * -1);
            }

            return dateTime;
        }

        private static DateTime GetLastDayOfYear(int year)
        {

            // The Saturday on or before December 31 starts the next year, so this year ends the
            // day before it.
            var dateTime = new DateTime(year, 12, 31);
            var firstDayOfWeek = dateTime.DayOfWeek;
            if (firstDayOfWeek != DayOfWeek.Saturday)
            {
                // Intel week start on Saturday...
                dateTime = dateTime.AddDays(((int)firstDayOfWeek + 1) * -1);
            }

            return dateTime.AddDays(-1);
        }
    }
}
