/*
 * Works out the next run time of a scheduled task from its trigger. The constructor stores the
 * trigger and an _isNew flag, and CalculateNextRunTime picks a helper by the trigger's runtime
 * type. Each helper reads the trigger's start hour and minute and, where both are non-zero, its
 * repeat interval and duration in minutes. Inside the window of duration minutes from the start
 * time, the helpers step the input forward by the interval. Outside it, or with no interval, they
 * search forward for the next day, weekday or month the trigger selects. The helpers compare
 * against DateTime.Now, so the results depend on when they are called. _isNew makes a future input
 * count as its own next run and lets the monthly searches include the input's own month.
 */
using System;
using System.Data.OracleClient;
using Microsoft.Win32;

namespace lanleRa.SmartPost2016
{
    public class GetNextDateTime
    {
        /// <summary>
        /// Read by every helper through an `as` cast to the type that CalculateNextRunTime has
        /// already matched.
        /// </summary>
        private TaskScheduler.Trigger _trigger = null;
        /// <summary>
        /// Selects the first-scheduling path: a future input may be returned as is, and the monthly
        /// loops start at offset 0 instead of 1.
        /// </summary>
        private bool _isNew = false;

        public GetNextDateTime(TaskScheduler.Trigger trigger, bool isNew)
        {
            _trigger = trigger;
            _isNew = isNew;
        }

        /// <summary>
        /// A trigger of none of the five matched types gets the current time plus one day.
        /// </summary>
        public DateTime CalculateNextRunTime(DateTime dateTimeToIncrement)
        {
            if (_trigger is TaskScheduler.DailyTrigger) //daily
                return NextDaily(dateTimeToIncrement);
            else if (_trigger is TaskScheduler.WeeklyTrigger) //weekly
                return NextWeekly(dateTimeToIncrement);
            else if (_trigger is TaskScheduler.MonthlyTrigger) //monthly
                return NextMonthly(dateTimeToIncrement);
            else if (_trigger is TaskScheduler.MonthlyDOWTrigger) //monthlyDow
                return NextMonthlyDow(dateTimeToIncrement);
            else if (_trigger is TaskScheduler.RunOnceTrigger) //runonce
                return NextRunOnce(dateTimeToIncrement);
            else
                return DateTime.Now.AddDays(1); //daily
        }
        /// <summary>
        /// Same dispatch as the one-argument overload, except that a run-once trigger returns
        /// dtSelectedDateTime rather than dateTimeToIncrement.
        /// </summary>
        public DateTime CalculateNextRunTime(DateTime dateTimeToIncrement, DateTime dtSelectedDateTime)
        {
            if (_trigger is TaskScheduler.DailyTrigger) //daily
                return NextDaily(dateTimeToIncrement);
            else if (_trigger is TaskScheduler.WeeklyTrigger) //weekly
                return NextWeekly(dateTimeToIncrement);
            else if (_trigger is TaskScheduler.MonthlyTrigger) //monthly
                return NextMonthly(dateTimeToIncrement);
            else if (_trigger is TaskScheduler.MonthlyDOWTrigger) //monthlyDow
                return NextMonthlyDow(dateTimeToIncrement);
            else if (_trigger is TaskScheduler.RunOnceTrigger) //runonce
                return NextRunOnce(dtSelectedDateTime);
            else
                return DateTime.Now.AddDays(1); //daily
        }

        /// <summary>
        /// A run-once trigger has no recurrence, so the given time is the answer.
        /// </summary>
        private DateTime NextRunOnce(DateTime dateTimeToIncrement)
        {
            return dateTimeToIncrement;
        }

        private DateTime NextDaily(DateTime dateTimeToIncrement)
        {
            TaskScheduler.DailyTrigger trigger = _trigger as TaskScheduler.DailyTrigger;
            Int32 hour = trigger.StartHourData;
            Int32 minute = trigger.StartMinuteData;
            Int32 dayInt = trigger.DaysIntervalData;
            Int32 mintuesInt = trigger.IntervalMinutesData;

            // On the _isNew path the next day is always one day later, whatever DaysIntervalData
            // holds.
            if (_isNew)
            {
                if (dateTimeToIncrement > DateTime.Now)
                    return dateTimeToIncrement;
                else
                {
                    DateTime dte = new DateTime(dateTimeToIncrement.Year, dateTimeToIncrement.Month, dateTimeToIncrement.Day, hour, minute, 0);
                    return dte.AddDays(1);
                }
            }
            else
            {
                // With no repeat window, the next run is the start time on the input's date moved
                // on DaysIntervalData days.
                if (trigger.IntervalMinutesData == 0 || trigger.DurationMinutesData == 0)
                {
                    DateTime dte = new DateTime(dateTimeToIncrement.Year, dateTimeToIncrement.Month, dateTimeToIncrement.Day, hour, minute, 0);
                    return dte.AddDays(dayInt);
                }

                // The window runs from the start time on the input's date for DurationMinutesData
                // minutes. For example, a start of 08:00 and a duration of 120 give a window from
                // 08:00 to 10:00.
                DateTime taskStart = new DateTime(dateTimeToIncrement.Year, dateTimeToIncrement.Month, dateTimeToIncrement.Day, hour, minute, 0);
                DateTime taskFinish = taskStart.AddMinutes(trigger.DurationMinutesData);
                DateTime nextRun = dateTimeToIncrement.AddMinutes(mintuesInt);

                //if the next run after addig up minutes is beyond the ending duration, then return a date for the start time for the next task
                if (dateTimeToIncrement.AddMinutes(mintuesInt) > taskFinish)
                {
                    DateTime dte = new DateTime(dateTimeToIncrement.Year, dateTimeToIncrement.Month, dateTimeToIncrement.Day, hour, minute, 0);
                    return dte.AddDays(dayInt);
                }

                // This catches a step that lands after the end of the previous day's window but
                // before today's start. For example, 06:00 plus 30 gives 06:30, which is before
                // 08:00 and after yesterday's 10:00. The result is today's start when
                // DaysIntervalData is 1, and later starts for larger intervals.
                if (nextRun < taskStart && nextRun > taskFinish.AddDays(-1))
                {
                    return taskStart.AddDays(dayInt - 1);
                }
                else
                {
                    DateTime checkDateToday = new DateTime(dateTimeToIncrement.Year, dateTimeToIncrement.Month, dateTimeToIncrement.Day);
                    // If the input lies on an earlier date, it is set to now minus the interval,
                    // so the addition below gives the current time.
                    if (checkDateToday < DateTime.Today)
                        dateTimeToIncrement = DateTime.Now.AddMinutes(-mintuesInt);
                    return dateTimeToIncrement.AddMinutes(mintuesInt);
                }
            }
        }

        private DateTime NextWeekly(DateTime dateTimeToIncrement)
        {
            TaskScheduler.WeeklyTrigger trigger = _trigger as TaskScheduler.WeeklyTrigger;

            if (_isNew)
            {
                // The test checks whether the string form of WeekDaysData contains the English day
                // name from DayOfWeek, for example "Monday".
                if (trigger.WeekDaysData.ToString().Contains(dateTimeToIncrement.DayOfWeek.ToString()) && dateTimeToIncrement > DateTime.Now)
                    return dateTimeToIncrement;
                else
                    return NextWeekDayTime(trigger, dateTimeToIncrement);
            }
            else
            {
                // With no repeat window, the next run is simply the next selected weekday at the
                // start time.
                if (trigger.IntervalMinutesData == 0 || trigger.DurationMinutesData == 0)
                {
                    return NextWeekDayTime(trigger, dateTimeToIncrement);
                }

                DateTime start = new DateTime(dateTimeToIncrement.Year, dateTimeToIncrement.Month, dateTimeToIncrement.Day, trigger.StartHourData, trigger.StartMinuteData, 0);
                // A repeat step is taken only while input plus interval stays before the window
                // end. The step must also fall on the start's weekday, the input's day must be
                // selected, and the input must not be in the future.
                if (dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData) < start.AddMinutes(trigger.DurationMinutesData))
                {
                    if (dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData).DayOfWeek == start.DayOfWeek
                        && trigger.WeekDaysData.ToString().Contains(dateTimeToIncrement.DayOfWeek.ToString())
                        && dateTimeToIncrement < DateTime.Now)
                    {
                        return dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData);
                    }
                    else return NextWeekDayTime(trigger, dateTimeToIncrement);
                }
                else return NextWeekDayTime(trigger, dateTimeToIncrement);
            }
        }

        /// <summary>
        /// Finds the next selected weekday after currentDateTime and sets the trigger's start time
        /// on it. When the search wraps into the following week, WeeksIntervalData minus one extra
        /// weeks are added.
        /// </summary>
        private DateTime NextWeekDayTime(TaskScheduler.WeeklyTrigger trigger, DateTime currentDateTime)
        {
            DateTime returnDate = GetNextWeekDay(currentDateTime, trigger);
            // DayOfWeek counts Sunday as 0, so a result whose number is not greater than the
            // current one has crossed into the next week. For example, from Friday (5) with only
            // Monday (1) selected, the next Monday is 1, which is at most 5, so with
            // WeeksIntervalData 2 it moves 7 days further.
            if ((int)returnDate.DayOfWeek <= (int)currentDateTime.DayOfWeek)
            {
                DateTime temp = new DateTime(returnDate.Year, returnDate.Month, returnDate.Day, trigger.StartHourData, trigger.StartMinuteData, 0);
                if (trigger.WeeksIntervalData > 1)
                {
                    return temp.AddDays(7 * (trigger.WeeksIntervalData - 1));
                }
                return temp;
            }
            else
                return new DateTime(returnDate.Year, returnDate.Month, returnDate.Day, trigger.StartHourData, trigger.StartMinuteData, 0);
        }

        /// <summary>
        /// Looks 1 to 7 days ahead of currentDateTime, so the current day can only match as the
        /// same weekday a week later. The matching date keeps currentDateTime's time of day, which
        /// the caller replaces.
        /// </summary>
        private DateTime GetNextWeekDay(DateTime currentDateTime, TaskScheduler.WeeklyTrigger trigger)
        {
            for (int i = 1; i < 8; i++)
            {
                string weeks = trigger.WeekDaysData.ToString();
                DateTime temp = currentDateTime.AddDays(i);
                if (weeks.Contains(temp.DayOfWeek.ToString()))
                {
                    return currentDateTime.AddDays(i);
                }
            }
            // When no weekday name in WeekDaysData matches, the default DateTime value is
            // returned.
            return new DateTime();
        }

        private DateTime NextMonthly(DateTime dateTimeToIncrement)
        {
            TaskScheduler.MonthlyTrigger trigger = _trigger as TaskScheduler.MonthlyTrigger;
            // With no repeat window, the next run comes from the month search.
            if (trigger.IntervalMinutesData == 0 || trigger.DurationMinutesData == 0)
            {
                return GetNextMonthDate(trigger, dateTimeToIncrement);
            }

            DateTime start = new DateTime(dateTimeToIncrement.Year, dateTimeToIncrement.Month, dateTimeToIncrement.Day, trigger.StartHourData, trigger.StartMinuteData, 0);
            if (dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData) < start.AddMinutes(trigger.DurationMinutesData))
            {
                // A repeat step is kept only if it stays on the start's day and that day equals
                // the first entry of DaysData. Its month name must also appear in MonthsData, and
                // the input must not be in the future.
                if ((dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData).Day == start.Day
                    && dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData).Day == trigger.DaysData[0])
                    && (trigger.MonthsData.ToString().Contains((dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData)).ToString("MMMM")))
                    && dateTimeToIncrement < DateTime.Now)
                {
                    return dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData);
                }
                else return GetNextMonthDate(trigger, dateTimeToIncrement);
            }
            else return GetNextMonthDate(trigger, dateTimeToIncrement);
        }

        /// <summary>
        /// Tries months at offsets 0 or 1 through 12 from the input's month and returns the first
        /// one listed in MonthsData whose date is not in the past. It uses only the first entry of
        /// DaysData.
        /// </summary>
        private DateTime GetNextMonthDate(TaskScheduler.MonthlyTrigger trigger, DateTime dateTimeToIncrement)
        {
            for (int i = _isNew ? 0 : 1; i < 13; i++)
            {
                int mo = dateTimeToIncrement.Month + i;
                int yr;
                // An offset that passes December wraps into the next year, so November (11) plus 3
                // gives 14, which becomes month 2 of the following year.
                if (mo > 12)
                {
                    mo = mo - 12;
                    yr = dateTimeToIncrement.Year + 1;
                }
                else
                {
                    yr = dateTimeToIncrement.Year;
                }

                DateTime dtCheck = new DateTime();
                try
                {
                    Int32 day = trigger.DaysData[0];
                    // A day the month lacks, such as 31 in a 30-day month, makes the constructor
                    // throw. The empty catch then leaves dtCheck at its default, and the check
                    // below skips that month.
                    dtCheck = new DateTime(yr, mo, day, trigger.StartHourData, trigger.StartMinuteData, 0);

                }
                catch
                {
                }

                if (dtCheck == new DateTime())
                    continue;

                string month = dtCheck.ToString("MMMM");
                if (trigger.MonthsData.ToString().Contains(month))
                    if (dtCheck >= DateTime.Now)
                        return dtCheck;
            }
            // When no month qualifies, the fallback is the input's date one year later at the
            // start time.
            return new DateTime(dateTimeToIncrement.Year + 1, dateTimeToIncrement.Month, dateTimeToIncrement.Day, trigger.StartHourData, trigger.StartMinuteData, 0);
        }

        private DateTime NextMonthlyDow(DateTime dateTimeToIncrement)
        {
            TaskScheduler.MonthlyDOWTrigger trigger = _trigger as TaskScheduler.MonthlyDOWTrigger;

            // With no repeat window, the next run comes from the month search for the chosen week
            // and weekday.
            if (trigger.IntervalMinutesData == 0 || trigger.DurationMinutesData == 0)
            {
                return GetNextMonthDowDate(trigger, dateTimeToIncrement);
            }

            DateTime start = new DateTime(dateTimeToIncrement.Year, dateTimeToIncrement.Month, dateTimeToIncrement.Day, trigger.StartHourData, trigger.StartMinuteData, 0);
            if (dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData) < start.AddMinutes(trigger.DurationMinutesData))
            {
                // A repeat step is kept only if it stays on the start's day and falls on a
                // selected weekday in a listed month. Unlike the other repeating helpers, this
                // path does not compare the input with the current time.
                if ((dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData).Day == start.Day
                    && trigger.WeekDaysData.ToString().Contains(dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData).DayOfWeek.ToString()))
                    && (trigger.MonthsData.ToString().Contains(dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData).ToString("MMMM"))))
                {
                    // On the _isNew path, the stepped time is first checked against the chosen
                    // week of its month.
                    if (_isNew)
                        return GetNextMonthDowDateNew(trigger, dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData));
                    else
                        return dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData);
                }
                else return GetNextMonthDowDate(trigger, dateTimeToIncrement);
            }
            else return GetNextMonthDowDate(trigger, dateTimeToIncrement);
        }

        /// <summary>
        /// Searches forward month by month, like GetNextMonthDate, for the occurrence that
        /// WhichWeeksData selects. The values 1 to 4 mean the first to fourth week and are handled
        /// in the region; any other value falls through to the last-week search.
        /// </summary>
        private DateTime GetNextMonthDowDate(TaskScheduler.MonthlyDOWTrigger trigger, DateTime dateTimeToIncrement)
        {
            for (int i = _isNew ? 0 : 1; i < 13; i++)
            {
                int mo = dateTimeToIncrement.Month + i;
                int yr;
                if (mo > 12)
                {
                    mo = mo - 12;
                    yr = dateTimeToIncrement.Year + 1;
                }
                else
                {
                    yr = dateTimeToIncrement.Year;
                }
                DateTime dt = new DateTime();
                try
                {
                    #region Which Weeks between: 1 and 4
                    // For weeks 1 to 4, the first matching weekday in days 1 to 7 is moved on 0,
                    // 7, 14 or 21 days. The latest possible result is day 28, so it stays in the
                    // same month. A result already past is skipped, as in the last week.
                    if (trigger.WhichWeeksData == 1 ||
                        trigger.WhichWeeksData == 2 ||
                        trigger.WhichWeeksData == 3 ||
                        trigger.WhichWeeksData == 4)
                    {
                        for (int x = 1; x < 8; x++)
                        {
                            dt = new DateTime(yr, mo, x, trigger.StartHourData, trigger.StartMinuteData, 0);
                            if (trigger.WeekDaysData.ToString().Contains(dt.DayOfWeek.ToString()))
                            {
                                break;
                            }
                        }
                        // The month is tested on the first-week date, which lies in the same month
                        // as the shifted result.
                        if (!trigger.MonthsData.ToString().Contains(dt.ToString("MMMM")))
                            continue;
                        if (dt.AddDays(7 * (trigger.WhichWeeksData - 1)) < DateTime.Now)
                            continue;

                        if (trigger.WhichWeeksData == 1)
                            return dt;
                        else if (trigger.WhichWeeksData == 2)
                            return dt.AddDays(7);
                        else if (trigger.WhichWeeksData == 3)
                            return dt.AddDays(14);
                        else if (trigger.WhichWeeksData == 4)
                            return dt.AddDays(21);
                    }
                    #endregion

                    // Only values outside 1 to 4 reach this block, because the region either
                    // returns or moves on to the next month.
                    dt = new DateTime(yr, mo, 1, trigger.StartHourData, trigger.StartMinuteData, 0);
                    for (int x = 1; x < 8; x++)
                    {
                        string weeks = trigger.WeekDaysData.ToString();
                        // Walking back from the first day of the next month checks the month's
                        // last seven days from the end. For example, in a 30-day month it checks
                        // day 30, then 29, and so on, so the first match is the last occurrence of
                        // a selected weekday.
                        DateTime temp = dt.AddMonths(1).AddDays(-x);
                        if (weeks.Contains(temp.DayOfWeek.ToString()))
                        {
                            dt = temp;
                            break;
                        }
                    }

                    if (!trigger.MonthsData.ToString().Contains(dt.ToString("MMMM")))
                        continue;
                    if (dt < DateTime.Now)
                        continue;

                    return dt;
                }
                catch
                {
                    // Any exception while building a date makes the loop move on to the next
                    // month.
                    continue;
                }
            }

            return new DateTime(dateTimeToIncrement.Year + 1, dateTimeToIncrement.Month, dateTimeToIncrement.Day, trigger.StartHourData, trigger.StartMinuteData, 0);
        }

        /// <summary>
        /// Checks whether dateTimeToIncrement already falls on the week that WhichWeeks chooses in
        /// its own month, and if so returns it unchanged with its own time. Otherwise the month
        /// search starts from it.
        /// </summary>
        private DateTime GetNextMonthDowDateNew(TaskScheduler.MonthlyDOWTrigger trigger, DateTime dateTimeToIncrement)
        {
            DateTime dtCheck = new DateTime();
            //create monthlydate..
            for (int x = 1; x < 8; x++)
            {
                dtCheck = new DateTime(dateTimeToIncrement.Year, dateTimeToIncrement.Month, x, trigger.StartHourData, trigger.StartMinuteData, 0);
                if (trigger.WeekDaysData.ToString().Contains(dtCheck.DayOfWeek.ToString()))
                {
                    break;
                }
            }

            //determine which wek we are in
            //1 = first week
            if (trigger.WhichWeeks == 1)
            {
                // Only the day of the month is compared, so the input's time of day does not take
                // part in the match.
                if (dateTimeToIncrement.Day == dtCheck.Day)
                {
                    return dateTimeToIncrement;
                }
            }
            else if (trigger.WhichWeeks == 2)
            {//2 = second week
                if (dateTimeToIncrement.Day == dtCheck.AddDays(7).Day)
                {
                    return dateTimeToIncrement;
                }
            }
            else if (trigger.WhichWeeks == 3)
            {//3 = third week
                if (dateTimeToIncrement.Day == dtCheck.AddDays(14).Day)
                {
                    return dateTimeToIncrement;
                }
            }
            else if (trigger.WhichWeeks == 4)
            {//4 = fourth week
                if (dateTimeToIncrement.Day == dtCheck.AddDays(21).Day)
                {
                    return dateTimeToIncrement;
                }
            }

            if (trigger.WhichWeeks == 5)
            {//5 = last week
                // The rebuilt date is only a base for the backward walk, and only its Day is
                // compared afterwards.
                dtCheck = new DateTime(dtCheck.Year, dtCheck.Month, 1, trigger.StartHourData, trigger.StartMinuteData, 0);
                for (int x = 1; x < 8; x++)
                {
                    string weeks = trigger.WeekDaysData.ToString();
                    DateTime temp = dtCheck.AddMonths(1).AddDays(-x);
                    if (weeks.Contains(temp.DayOfWeek.ToString()))
                    {
                        dtCheck = temp;
                        break;
                    }
                }
                if (dateTimeToIncrement.Day == dtCheck.Day)
                {
                    return dateTimeToIncrement;
                }
            }

            // Reached when the input is not on the chosen occurrence or WhichWeeks is outside 1 to
            // 5.
            return GetNextMonthDowDate(trigger, dateTimeToIncrement);
        }
    }
}
