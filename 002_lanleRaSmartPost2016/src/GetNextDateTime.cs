/*
 * Computes the next time a scheduled trigger should fire from a reference time.
 * CalculateNextRunTime picks a helper by the stored trigger's runtime type (daily, weekly, monthly
 * by day number, monthly by weekday occurrence, run-once); any other type gives now plus one day.
 * When IntervalMinutesData and DurationMinutesData are both nonzero, helpers step by the interval
 * inside a window opening at StartHourData:StartMinuteData and lasting DurationMinutesData
 * minutes; otherwise they jump to the next qualifying day at that start time. Weekdays and months
 * match when the string form of WeekDaysData or MonthsData contains the DayOfWeek name or the
 * culture-dependent "MMMM" month name.
 */
using System;
using System.Xml.Serialization;
using System.Security.Cryptography;

namespace lanleRa.SmartPost2016
{
    public class GetNextDateTime
    {
        /// <summary>
        /// Each helper casts this with `as`, and each is reached only after the matching `is` test
        /// in CalculateNextRunTime, so the cast yields the expected type there.
        /// </summary>
        TaskScheduler.Trigger _trigger;
        /// <summary>
        /// Assigned only in the constructor. When true, a daily or weekly trigger keeps a
        /// still-future input as is, and both month searches begin with the input's own month
        /// (offset 0) instead of the following one.
        /// </summary>
        private bool _isNew;

        public GetNextDateTime(TaskScheduler.Trigger trigger, bool isNew)
        {
            _trigger = trigger;
            _isNew = isNew;
        }

        /// <summary>
        /// The reference time is passed on untouched, so for a run-once trigger the result is the
        /// input itself.
        /// </summary>
        public DateTime CalculateNextRunTime(DateTime dateTimeToIncrement)
        {
            if (_trigger is TaskScheduler.DailyTrigger)
            {
                return NextDaily(dateTimeToIncrement);
            }
            else if (_trigger is TaskScheduler.WeeklyTrigger)
            {
                return NextWeekly(dateTimeToIncrement);
            }
            else if (_trigger is TaskScheduler.MonthlyTrigger)
            {
                return NextMonthly(dateTimeToIncrement);
            }
            else if (_trigger is TaskScheduler.MonthlyDOWTrigger)
            {
                return NextMonthlyDow(dateTimeToIncrement);
            }
            else if (_trigger is TaskScheduler.RunOnceTrigger)
            {
                return NextRunOnce(dateTimeToIncrement);
            }
            // Reached for any trigger type not tested above.
            return DateTime.Now.AddDays(1);
        }

        /// <summary>
        /// Same dispatch as the one-argument overload, except that a run-once trigger returns
        /// dtSelectedDateTime; the other trigger types ignore that second argument.
        /// </summary>
        public DateTime CalculateNextRunTime(DateTime dateTimeToIncrement, DateTime dtSelectedDateTime)
        {
            if (_trigger is TaskScheduler.DailyTrigger)
            {
                return NextDaily(dateTimeToIncrement);
            }
            else if (_trigger is TaskScheduler.WeeklyTrigger)
            {
                return NextWeekly(dateTimeToIncrement);
            }
            else if (_trigger is TaskScheduler.MonthlyTrigger)
            {
                return NextMonthly(dateTimeToIncrement);
            }
            else if (_trigger is TaskScheduler.MonthlyDOWTrigger)
            {
                return NextMonthlyDow(dateTimeToIncrement);
            }
            else if (_trigger is TaskScheduler.RunOnceTrigger)
            {
                return NextRunOnce(dtSelectedDateTime);
            }
            return DateTime.Now.AddDays(1);
        }

        private DateTime NextRunOnce(DateTime DateTimeToIncrement)
        {
            return DateTimeToIncrement;
        }

        /// <summary>
        /// Example with start 09:00, interval 30, duration 120 (window 09:00 to 11:00) and
        /// DaysIntervalData 1: input 10:00 today gives 10:30; input 10:45 gives 11:15, past the
        /// window end, so the result is 09:00 the next day.
        /// </summary>
        private DateTime NextDaily(DateTime DateTimeToIncrement)
        {
            TaskScheduler.DailyTrigger trigger = _trigger as TaskScheduler.DailyTrigger;
            int iStartHour = trigger.StartHourData;
            int iStartMinute = trigger.StartMinuteData;
            int iDayInterval = trigger.DaysIntervalData;
            int IntervalMinutes = trigger.IntervalMinutesData;
            DateTime begin, end, dtCurrent;

            // For a new trigger the interval and duration are ignored: a future input is kept, and
            // a past one moves to the start time on the following calendar day, one day regardless
            // of DaysIntervalData. E.g. input yesterday 14:00 with start 08:00 gives today 08:00.
            if (_isNew == true)
            {
                if (DateTimeToIncrement > DateTime.Now)
                {
                    return DateTimeToIncrement;
                }
                DateTime dtNext = new DateTime(DateTimeToIncrement.Year, DateTimeToIncrement.Month, DateTimeToIncrement.Day, iStartHour, iStartMinute, 0);
                return dtNext.AddDays(1);
            }

            //If the 'Recur every x minutes' and  'Duration in minutes field' are not set then 
            if (trigger.IntervalMinutesData == 0 || trigger.DurationMinutesData == 0)
            {
                // No repeating window: the time of day becomes the start time and the date steps
                // DaysIntervalData days, e.g. input day 3 at 17:20, start 08:00, interval 2 gives
                // day 5 at 08:00.
                DateTime dtInterval = new DateTime(DateTimeToIncrement.Year, DateTimeToIncrement.Month, DateTimeToIncrement.Day, iStartHour, iStartMinute, 0);
                return dtInterval.AddDays(iDayInterval);
            }

            // begin and end bound the repeat window on the input's calendar date; dtCurrent is the
            // candidate one interval later.
            begin = new DateTime(DateTimeToIncrement.Year, DateTimeToIncrement.Month, DateTimeToIncrement.Day, iStartHour, iStartMinute, 0);
            end = begin.AddMinutes(trigger.DurationMinutesData);
            dtCurrent = DateTimeToIncrement.AddMinutes(IntervalMinutes);

            //If the current date + Interval Minutes value is greater than end datetime then move to the enxt day.
            if (DateTimeToIncrement.AddMinutes(IntervalMinutes) > end)
            {
                // The next step would leave the window, so restart at the start time
                // DaysIntervalData days after the input's date.
                DateTime dtNext = new DateTime(DateTimeToIncrement.Year, DateTimeToIncrement.Month, DateTimeToIncrement.Day, iStartHour, iStartMinute, 0);
                return dtNext.AddDays(iDayInterval);
            }
            //If the current date + Interval Minutes value is less than the begin date then set the date one day ahead.
            else if (dtCurrent < begin && dtCurrent > end.AddDays(-1))
            {
                // The candidate lies between yesterday's window end and today's window start, so
                // the next run is a window opening; with DaysIntervalData 1 this is today's begin.
                // E.g. window 09:00 to 11:00, input 06:00, interval 30: 06:30 falls in that gap,
                // giving 09:00 the same day.
                return begin.AddDays(iDayInterval - 1);
            }

            // Midnight of the input's date, used to tell whether the input belongs to a day before
            // today.
            DateTime dtMorning = new DateTime(DateTimeToIncrement.Year, DateTimeToIncrement.Month, DateTimeToIncrement.Day);

            if (dtMorning < DateTime.Today)
            {
                // An input from a previous day is replaced by now minus one interval, so the
                // addition below yields the current time instead of a time on that past day.
                DateTimeToIncrement = DateTime.Now.AddMinutes(-IntervalMinutes);
            }

            return DateTimeToIncrement.AddMinutes(IntervalMinutes);

        }

        private DateTime NextWeekly(DateTime DateTimeToIncrement)
        {
            TaskScheduler.WeeklyTrigger trigger = _trigger as TaskScheduler.WeeklyTrigger;

            // A new trigger keeps its input only when that input is still in the future and falls
            // on a selected weekday; otherwise the next selected weekday after it is used.
            if (_isNew == true)
            {
                if (trigger.WeekDaysData.ToString().Contains(DateTimeToIncrement.DayOfWeek.ToString()) && DateTimeToIncrement > DateTime.Now)
                {
                    return DateTimeToIncrement;
                }
                else
                {
                    return NextWeekDayTime(trigger, DateTimeToIncrement);
                }
            }

            //If the 'Recur every x minutes' and 'Duration in minutes' field not set then find out next day and time of the week
            if (trigger.IntervalMinutesData == 0 || trigger.DurationMinutesData == 0)
            {
                return NextWeekDayTime(trigger, DateTimeToIncrement);
            }
            else
            {
                // A step by IntervalMinutesData is taken only if it stays before the window end
                // and on the same weekday, the input's weekday is selected and the input is
                // already past; every other branch jumps to the next selected weekday.
                DateTime begin = new DateTime(DateTimeToIncrement.Year, DateTimeToIncrement.Month, DateTimeToIncrement.Day, trigger.StartHourData, trigger.StartMinuteData, 0);

                if (DateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData) < begin.AddMinutes(trigger.DurationMinutesData))
                {
                    if (DateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData).DayOfWeek == begin.DayOfWeek)
                    {
                        if (trigger.WeekDaysData.ToString().Contains(DateTimeToIncrement.DayOfWeek.ToString()) && DateTimeToIncrement < DateTime.Now)
                        {
                            return DateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData);
                        }
                        else
                        {
                            return NextWeekDayTime(trigger, DateTimeToIncrement);
                        }
                    }
                    else
                    {
                        return NextWeekDayTime(trigger, DateTimeToIncrement);
                    }
                }
                else
                {
                    return NextWeekDayTime(trigger, DateTimeToIncrement);
                }

            }
        }

        /// <summary>
        /// Finds the next selected weekday 1 to 7 days ahead at the start time. DayOfWeek runs
        /// Sunday 0 to Saturday 6, so a result not greater than the current value means the search
        /// wrapped into the next week, and (WeeksIntervalData - 1) * 7 days are added. E.g. current
        /// Friday (5), next selected Monday (1), WeeksIntervalData 2: that Monday plus 7 days. A
        /// match on the same weekday seven days later also counts as a wrap.
        /// </summary>
        private DateTime NextWeekDayTime(TaskScheduler.WeeklyTrigger trigger, DateTime currentDateTime)
        {
            DateTime nextWeekDay = GetNextWeekDay(currentDateTime, trigger);
            if (nextWeekDay.DayOfWeek <= currentDateTime.DayOfWeek)
            {
                DateTime nextDate = new DateTime(nextWeekDay.Year, nextWeekDay.Month, nextWeekDay.Day, trigger.StartHourData, trigger.StartMinuteData, 0);
                if (trigger.WeeksIntervalData > 1)
                {
                    return nextDate.AddDays((trigger.WeeksIntervalData - 1) * 7);
                }
                else
                {
                    return nextDate;
                }
            }
            else
            {
                return new DateTime(nextWeekDay.Year, nextWeekDay.Month, nextWeekDay.Day, trigger.StartHourData, trigger.StartMinuteData, 0);
            }
        }
        //finding next day and time on which trigger is to be fired
        private DateTime GetNextWeekDay(DateTime currentDateTime, TaskScheduler.WeeklyTrigger trigger)
        {
            // Starts one day ahead, so the current date is never returned; if no day in the next
            // seven matches, the default DateTime value is returned.
            for (int i = 1; i < 8; i++)
            {
                string sWeekDays = trigger.WeekDaysData.ToString();
                DateTime dtCurrent = currentDateTime.AddDays(i);
                if (sWeekDays.Contains(dtCurrent.DayOfWeek.ToString()))
                {
                    return currentDateTime.AddDays(i);
                }
            }
            return new DateTime();
        }

        private DateTime NextMonthly(DateTime DateTimeToIncrement)
        {
            TaskScheduler.MonthlyTrigger trigger = _trigger as TaskScheduler.MonthlyTrigger;

            //If the 'Recur every x minutes' and 'Duration in minutes' field not set then find out next day and time of the month

            if (trigger.IntervalMinutesData == 0 || trigger.DurationMinutesData == 0)
            {
                return GetNextMonthDate(trigger, DateTimeToIncrement);
            }

            // A step by IntervalMinutesData is returned only if it stays inside the window and on
            // the same day, that day equals DaysData[0] (only the first entry is compared) and its
            // month name is listed; every other case goes to GetNextMonthDate.
            DateTime begin = new DateTime(DateTimeToIncrement.Year, DateTimeToIncrement.Month, DateTimeToIncrement.Day, trigger.StartHourData, trigger.StartMinuteData, 0);

            if (DateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData) < begin.AddMinutes(trigger.DurationMinutesData))
            {
                if (DateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData).Day == begin.Day)
                {
                    if (DateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData).Day == trigger.DaysData[0])
                    {
                        if (trigger.MonthsData.ToString().Contains(DateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData).ToString("MMMM")) == true)
                        {
                            return DateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData);
                        }
                        else
                        {
                            return GetNextMonthDate(trigger, DateTimeToIncrement);
                        }
                    }
                    else
                    {
                        return GetNextMonthDate(trigger, DateTimeToIncrement);
                    }
                }
                else
                {
                    return GetNextMonthDate(trigger, DateTimeToIncrement);
                }
            }
            else
            {
                return GetNextMonthDate(trigger, DateTimeToIncrement);
            }
        }

        //will get next matching month day and time when trigger is to be fired
        private DateTime GetNextMonthDate(TaskScheduler.MonthlyTrigger trigger, DateTime DateTimeToIncrement)
        {
            int month, year;
            // New triggers may fire later in the input's own month (offset 0); others start from
            // the next month. Offsets run up to 12 months ahead.
            int start_iteration = _isNew ? 0 : 1;
            for (int i = start_iteration; i < 13; i++)
            {
                // The offset wraps into the next year, e.g. month 11 plus offset 3 is 14, which
                // becomes month 2 of the following year.
                int tmp = DateTimeToIncrement.Month + i;
                if (tmp > 12)
                {
                    tmp -= 12;
                    year = DateTimeToIncrement.Year + 1;
                }
                else
                {
                    year = DateTimeToIncrement.Year;
                }
                month = tmp;
                DateTime monthday = new DateTime();
                try
                {
                    // A DaysData[0] of 0 means the month's last day; a day number the month lacks
                    // (e.g. 31 in a 30-day month) makes the DateTime constructor throw, leaving
                    // monthday at its default so the month is skipped.
                    int dayOfMonth = trigger.DaysData[0];
                    if (dayOfMonth == 0) //last day
                        dayOfMonth = DateTime.DaysInMonth(year, month);
                    monthday = new DateTime(year, month, dayOfMonth, trigger.StartHourData, trigger.StartMinuteData, 0);
                }
                catch
                {
                    //null, not valid day foe the curr month
                }
                // The default DateTime marks that no valid date was built for this month.
                if (monthday != new DateTime())
                {
                    string monthOfYear = monthday.ToString("MMMM");
                    // The candidate must be in a listed month and not already past; the first such
                    // month wins.
                    if (trigger.MonthsData.ToString().Contains(monthOfYear) == true && monthday >= DateTime.Now)
                    {
                        return monthday;
                    }
                }
            }
            // No month in range gave a usable future date, so fall back to the input's date one
            // year later at the start time.
            return new DateTime(DateTimeToIncrement.Year + 1, DateTimeToIncrement.Month, DateTimeToIncrement.Day, trigger.StartHourData, trigger.StartMinuteData, 0);
        }

        private DateTime NextMonthlyDow(DateTime DateTimeToIncrement)
        {
            TaskScheduler.MonthlyDOWTrigger trigger = _trigger as TaskScheduler.MonthlyDOWTrigger;

            //If the 'Recur every x minutes' and 'Duration in minutes' field not set then find out next day and time of the month
            if (trigger.IntervalMinutesData == 0 || trigger.DurationMinutesData == 0)
            {
                return GetNextMonthDowDate(trigger, DateTimeToIncrement);
            }

            // Same window test as the monthly case, but the stepped time's weekday must be
            // selected instead of matching a day number; for a new trigger the stepped time also
            // goes through GetNextMonthDowDateNew, which keeps it only if its day is the
            // configured occurrence.
            DateTime begin = new DateTime(DateTimeToIncrement.Year, DateTimeToIncrement.Month, DateTimeToIncrement.Day, trigger.StartHourData, trigger.StartMinuteData, 0);

            if (DateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData) < begin.AddMinutes(trigger.DurationMinutesData))
            {
                if (DateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData).Day == begin.Day)
                {
                    if (trigger.WeekDaysData.ToString().Contains(DateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData).DayOfWeek.ToString()))
                    {
                        if (trigger.MonthsData.ToString().Contains(DateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData).ToString("MMMM")) == true)
                        {
                            if (_isNew)
                            {
                                return GetNextMonthDowDateNew(trigger, DateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData));
                            }
                            return DateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData);
                        }
                        else
                        {
                            return GetNextMonthDowDate(trigger, DateTimeToIncrement);
                        }
                    }
                    else
                    {
                        return GetNextMonthDowDate(trigger, DateTimeToIncrement);
                    }
                }
                else
                {
                    return GetNextMonthDowDate(trigger, DateTimeToIncrement);
                }
            }
            else
            {
                return GetNextMonthDowDate(trigger, DateTimeToIncrement);
            }
        }
        //will get next matching month, day, dayofweek time as required by trigger when it is to be fired
        private DateTime GetNextMonthDowDate(TaskScheduler.MonthlyDOWTrigger trigger, DateTime DateTimeToIncrement)
        {
            // Same month walk and offset rule for new triggers as in GetNextMonthDate.
            int start_iteration = _isNew ? 0 : 1;
            for (int i = start_iteration; i < 13; i++)
            {
                int year, month;
                int tmp = DateTimeToIncrement.Month + i;
                if (tmp > 12)
                {
                    tmp -= 12;
                    year = DateTimeToIncrement.Year + 1;
                }
                else
                {
                    year = DateTimeToIncrement.Year;
                }
                month = tmp;

                DateTime monthdow = new DateTime();
                try
                {
                    //temp var to get the iteration number
                    int iter = 0;

                    //need to have a specific weekday and month
                    if (trigger.WhichWeeksData == 1 ||
                        trigger.WhichWeeksData == 2 ||
                        trigger.WhichWeeksData == 3 ||
                        trigger.WhichWeeksData == 4)
                    {

                        //loop through the first week of the month to find the day they are looking for
                        for (iter = 1; iter < 8; iter++)
                        {
                            // This finds the first selected weekday among days 1 to 7. The second
                            // to fourth occurrences are 7, 14 and 21 days later, e.g. a first
                            // Tuesday on day 3 gives a third Tuesday on day 17. A result already
                            // past is skipped, as in the last week.
                            monthdow = new DateTime(year, month, iter, trigger.StartHourData, trigger.StartMinuteData, 0);
                            if (trigger.WeekDaysData.ToString().Contains(monthdow.DayOfWeek.ToString()))
                            {
                                break;
                            }
                        }
                        // The first matching weekday lies in the same month as every later
                        // occurrence, so its month name decides whether this month is listed; an
                        // unlisted month is skipped.
                        if (trigger.MonthsData.ToString().Contains(monthdow.ToString("MMMM")) == true)
                        {
                            if (monthdow.AddDays(7 * (trigger.WhichWeeksData - 1)) < DateTime.Now)
                                continue;

                            if (trigger.WhichWeeksData == 1)
                                return monthdow;

                            if (trigger.WhichWeeksData == 2)
                                return monthdow.AddDays(7);

                            if (trigger.WhichWeeksData == 3)
                                return monthdow.AddDays(14);

                            if (trigger.WhichWeeksData == 4)
                                return monthdow.AddDays(21);

                        }
                        else
                        {
                            continue;
                        }
                    }

                    // Reached when WhichWeeksData is not 1 to 4 and treated as the last
                    // occurrence: stepping back 1 to 7 days from the first of the next month finds
                    // the month's last selected weekday. E.g. in a 30-day month ending on a
                    // Tuesday, a Friday is found at iter2 5, day 26.
                    monthdow = new DateTime(year, month, 1, trigger.StartHourData, trigger.StartMinuteData, 0);
                    for (int iter2 = 1; iter2 < 8; iter2++)
                    {
                        if (trigger.WeekDaysData.ToString().Contains(monthdow.AddMonths(1).AddDays(-iter2).DayOfWeek.ToString()))
                        {
                            monthdow = monthdow.AddMonths(1).AddDays(-iter2);
                            break;
                        }
                    }
                    if (trigger.MonthsData.ToString().Contains(monthdow.ToString("MMMM")) == true && monthdow >= DateTime.Now)
                    {
                        return monthdow;
                    }
                    else
                    {
                        continue;
                    }
                }
                catch
                {
                    // Any exception while building this month's dates, such as an invalid day,
                    // moves on to the next month.
                    continue;
                }
            }
            // Fallback when no month in range qualifies: the input's date one year later at the
            // start time.
            return new DateTime(DateTimeToIncrement.Year + 1, DateTimeToIncrement.Month, DateTimeToIncrement.Day, trigger.StartHourData, trigger.StartMinuteData, 0);
        }

        /// <summary>
        /// Checks whether the input's day is the occurrence chosen by WhichWeeks (1 to 4 for first
        /// to fourth, 5 for last) of the first selected weekday in the input's month; if so the
        /// input is returned unchanged, otherwise the search continues in GetNextMonthDowDate. Days
        /// are compared by Day number only.
        /// </summary>
        private DateTime GetNextMonthDowDateNew(TaskScheduler.MonthlyDOWTrigger trigger, DateTime DateTimeToIncrement)
        {
            // Loop through all this month's days in week to see if the curDay settings are found
            DateTime monthdownew = new DateTime();
            for (int iter = 1; iter < 8; iter++)
            {
                monthdownew = new DateTime(DateTimeToIncrement.Year, DateTimeToIncrement.Month, iter, trigger.StartHourData, trigger.StartMinuteData, 0);
                if (trigger.WeekDaysData.ToString().Contains(monthdownew.DayOfWeek.ToString()))
                {
                    break;
                }
            }
            // E.g. a first selected weekday on day 3 with WhichWeeks 3 matches only an input on
            // day 17.
            if (trigger.WhichWeeks == 1) { if (DateTimeToIncrement.Day == monthdownew.Day) { return DateTimeToIncrement; } }
            else if (trigger.WhichWeeks == 2) { if (DateTimeToIncrement.Day == monthdownew.AddDays(7).Day) { return DateTimeToIncrement; } }
            else if (trigger.WhichWeeks == 3) { if (DateTimeToIncrement.Day == monthdownew.AddDays(14).Day) { return DateTimeToIncrement; } }
            else if (trigger.WhichWeeks == 4) { if (DateTimeToIncrement.Day == monthdownew.AddDays(21).Day) { return DateTimeToIncrement; } }
            if (trigger.WhichWeeks == 5)
            {
                monthdownew = new DateTime(monthdownew.Year, monthdownew.Month, 1, trigger.StartHourData, trigger.StartMinuteData, 0);
                for (int iter2 = 1; iter2 < 8; iter2++)
                {
                    if (trigger.WeekDaysData.ToString().Contains(monthdownew.AddMonths(1).AddDays(-iter2).DayOfWeek.ToString()))
                    {
                        monthdownew = monthdownew.AddMonths(1).AddDays(-iter2);
                        break;
                    }
                }
                if (DateTimeToIncrement.Day == monthdownew.Day) { return DateTimeToIncrement; }
            }
            return GetNextMonthDowDate(trigger, DateTimeToIncrement);
        }


    }
}
