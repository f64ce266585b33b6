/*
 * Computes the next date and time at which a scheduled task should run, from its trigger and a
 * starting time. CalculateNextRunTime picks a helper by the trigger's runtime type. Each helper
 * either steps forward by IntervalMinutesData while still inside the window of DurationMinutesData
 * minutes after the start time, or jumps to the next qualifying day, week or month at
 * StartHourData:StartMinuteData. Selected weekdays and months are matched by looking for the
 * DayOfWeek name or the "MMMM" month name inside the text of WeekDaysData or MonthsData. The
 * _isNew flag, fixed at construction, changes how the helpers treat the starting time, and the
 * searches skip candidates earlier than DateTime.Now.
 */
using lanleRa.SmartPost2016.TaskScheduler;
using System;
using System.Linq;

namespace lanleRa.SmartPost2016
{
    public class GetNextDateTime
    {
        /// <summary>
        /// Set only by the constructor; its runtime subtype decides which helper runs, and each
        /// helper casts it back to that subtype.
        /// </summary>
        Trigger _trigger;

        /// <summary>
        /// When true, the daily and weekly helpers keep a starting time that is still ahead, the
        /// daily helper adds one day instead of DaysIntervalData, the month searches also consider
        /// the starting month, and the weekday-of-month helper checks a stepped time against the
        /// chosen week.
        /// </summary>
        bool _isNew = false;
        public GetNextDateTime(Trigger trigger, bool isNew)
        {
            _trigger = trigger;
            _isNew = isNew;
        }

        /// <summary>
        /// A trigger of none of the five listed types gets a time one day from now; a run-once
        /// trigger gets the input back.
        /// </summary>
        public DateTime CalculateNextRunTime(DateTime dateTimeToIncrement)
        {
            if (_trigger is DailyTrigger)
                return NextDaily(dateTimeToIncrement);
            else if (_trigger is WeeklyTrigger)
                return NextWeekly(dateTimeToIncrement);
            else if (_trigger is MonthlyTrigger)
                return NextMonthly(dateTimeToIncrement);
            else if (_trigger is MonthlyDOWTrigger)
                return NextMonthlyDow(dateTimeToIncrement);
            else if (_trigger is RunOnceTrigger)
                return NextRunOnce(dateTimeToIncrement);
            else
                return DateTime.Now.AddDays(1);
        }

        /// <summary>
        /// Same dispatch as the single-argument overload, except that a run-once trigger returns
        /// dtSelectedDateTime; every other trigger ignores that argument.
        /// </summary>
        public DateTime CalculateNextRunTime(DateTime dateTimeToIncrement, DateTime dtSelectedDateTime)
        {
            if (_trigger is DailyTrigger)
                return NextDaily(dateTimeToIncrement);
            else if (_trigger is WeeklyTrigger)
                return NextWeekly(dateTimeToIncrement);
            else if (_trigger is MonthlyTrigger)
                return NextMonthly(dateTimeToIncrement);
            else if (_trigger is MonthlyDOWTrigger)
                return NextMonthlyDow(dateTimeToIncrement);
            else if (_trigger is RunOnceTrigger)
                return NextRunOnce(dtSelectedDateTime);
            else
                return DateTime.Now.AddDays(1);
        }
        #region RunOnce

        /// <summary>
        /// A run-once trigger has no further step, so the given time is passed back unchanged.
        /// </summary>
        private DateTime NextRunOnce(DateTime dateTimeToIncrement)
        {
            return dateTimeToIncrement;
        }

        #endregion
        #region Daily

        private DateTime NextDaily(DateTime dateTimeToIncrement)
        {
            DailyTrigger trigger = _trigger as DailyTrigger;

            int startHour = trigger.StartHourData;
            int startMinute = trigger.StartMinuteData;
            int daysInterval = trigger.DaysIntervalData;
            int minutesInterval = trigger.IntervalMinutesData;

            // A new schedule keeps a start that is still ahead; a past one moves to the start time
            // on the day after the given date, whatever DaysIntervalData is.
            if (_isNew)
            {
                if (dateTimeToIncrement  > DateTime.Now)
                    return dateTimeToIncrement;
                else
                {
                    DateTime dtTmp = new DateTime(dateTimeToIncrement.Year, dateTimeToIncrement.Month, dateTimeToIncrement.Day, startHour, startMinute, 0);
                    return dtTmp.AddDays(1);
                }

            }
            else
            {

                // Without both an interval and a duration there is one run per day: given 14:20 on
                // the 5th, start 09:00 and DaysIntervalData 2, the result is 09:00 on the 7th.
                if (trigger.IntervalMinutesData == 0 || trigger.DurationMinutesData == 0)
                {
                    DateTime dt = new DateTime(dateTimeToIncrement.Year, dateTimeToIncrement.Month, dateTimeToIncrement.Day, startHour, startMinute, 0);

                    return dt.AddDays(daysInterval);
                }
                else
                {
                    // The window runs from the start time on the given date to DurationMinutesData
                    // minutes later; nextRun is the candidate one interval after the given time.
                    DateTime taskStart = new DateTime(dateTimeToIncrement.Year, dateTimeToIncrement.Month, dateTimeToIncrement.Day, startHour, startMinute, 0);

                    DateTime taskFinish = taskStart.AddMinutes(trigger.DurationMinutesData);

                    DateTime nextRun = dateTimeToIncrement.AddMinutes(minutesInterval);

                    // Stepping past the window's end ends that day's repetitions: with start
                    // 09:00, duration 120 and interval 30, a given 10:45 steps to 11:15, past
                    // 11:00, so the result is 09:00 plus DaysIntervalData days.
                    if (dateTimeToIncrement.AddMinutes(minutesInterval) > taskFinish)
                    {
                        DateTime dtTmp = new DateTime(dateTimeToIncrement.Year, dateTimeToIncrement.Month, dateTimeToIncrement.Day, startHour, startMinute, 0);

                        return dtTmp.AddDays(daysInterval);

                    }
                    else if (nextRun < taskStart && nextRun > taskFinish.AddDays(-1))
                    {

                        // The step fell in the gap between yesterday's window end and today's
                        // start: with start 09:00, duration 600, interval 30 and a given 07:00,
                        // 07:30 lies between 19:00 the day before and 09:00, so with
                        // DaysIntervalData 1 this is 09:00 today.
                        return taskStart.AddDays(daysInterval - 1);


                    }
                    else
                    {
                        // dt3 drops the time of day so that only the date is compared with today.
                        DateTime dt3 = new DateTime(dateTimeToIncrement.Year, dateTimeToIncrement.Month, dateTimeToIncrement.Day);

                        // A given time from an earlier day is reset to now minus one interval, so
                        // the result becomes one interval from now rather than a time already
                        // past.
                        if (dt3 < DateTime.Today)
                            dateTimeToIncrement = DateTime.Now.AddMinutes(-minutesInterval);

                        return dateTimeToIncrement.AddMinutes(minutesInterval);

                    }

                }
            }
        }

        #endregion
        #region Weekly

        private DateTime NextWeekly(DateTime dateTimeToIncrement)
        {
            WeeklyTrigger trigger = _trigger as WeeklyTrigger;
            if (_isNew)
            {
                // For a new schedule the given time stands only if its weekday is selected and it
                // is still ahead; otherwise the next selected weekday at the start time is used.
                if (trigger.WeekDaysData.ToString().Contains(dateTimeToIncrement.DayOfWeek.ToString()) && dateTimeToIncrement > DateTime.Now)
                    return dateTimeToIncrement;
                else
                    return NextWeekDayTime(trigger, dateTimeToIncrement);

            }
            else
            {
                // Without repetition each selected day has a single run, so the search goes
                // straight to the next selected weekday.
                if (trigger.IntervalMinutesData == 0 || trigger.DurationMinutesData == 0)
                {
                    return NextWeekDayTime(trigger, dateTimeToIncrement);
                }
                else
                {
                    // dt1 is the start time on the given date, so dt1 plus the duration is that
                    // day's window end.
                    DateTime dt1 = new DateTime(dateTimeToIncrement.Year, dateTimeToIncrement.Month, dateTimeToIncrement.Day, trigger.StartHourData, trigger.StartMinuteData, 0);

                    if (dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData) < dt1.AddMinutes(trigger.DurationMinutesData))
                    {
                        // The step is kept only if it stays on dt1's weekday (does not cross
                        // midnight), the given weekday is selected and the given time is already
                        // past; any other case jumps to the next selected weekday.
                        if (dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData).DayOfWeek == dt1.DayOfWeek && (trigger.WeekDaysData.ToString().Contains(dateTimeToIncrement.DayOfWeek.ToString()) && dateTimeToIncrement < DateTime.Now))
                        {
                            return dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData);
                        }

                        else
                            return NextWeekDayTime(trigger, dateTimeToIncrement);
                    }
                    else
                        return NextWeekDayTime(trigger, dateTimeToIncrement);

                }
            }
        }
        /// <summary>
        /// Builds the run on the next selected weekday at the start time, adding extra weeks only
        /// when the search wrapped into a new week.
        /// </summary>
        private DateTime NextWeekDayTime(WeeklyTrigger trigger, DateTime currentDateTime)
        {
            DateTime nextWeekDay = GetNextWeekDay(currentDateTime, trigger);

            // DayOfWeek counts Sunday as 0, so a found day whose value is not above the current
            // one lies in the next week; from Friday with only Monday selected and
            // WeeksIntervalData 2, the result is the Monday after next.
            if (!(nextWeekDay.DayOfWeek > currentDateTime.DayOfWeek))
            {
                DateTime nextRunTime = new DateTime(nextWeekDay.Year, nextWeekDay.Month, nextWeekDay.Day, trigger.StartHourData, trigger.StartMinuteData, 0);

                if (trigger.WeeksIntervalData > 1)
                {
                    return nextRunTime.AddDays(7 * (trigger.WeeksIntervalData - 1));
                }
                else
                    return nextRunTime;
            }
            else
                return new DateTime(nextWeekDay.Year, nextWeekDay.Month, nextWeekDay.Day, trigger.StartHourData, trigger.StartMinuteData, 0);
        }

        private DateTime GetNextWeekDay(DateTime currentDateTime, WeeklyTrigger trigger)
        {
            // Checks the following seven days in order, so when only the current weekday is
            // selected the same weekday one week later is found.
            for (int i = 1; i < 8; i++)
            {
                string weekDays = trigger.WeekDaysData.ToString();
                var dtTmp = currentDateTime.AddDays(i);
                if (weekDays.Contains(dtTmp.DayOfWeek.ToString()))
                {
                    return currentDateTime.AddDays(i);
                }
            }
            // When no day matches WeekDaysData the search returns default(DateTime), and
            // NextWeekDayTime builds its result from that value.
            return default(DateTime);
        }

        #endregion
        #region Monthly

        private DateTime NextMonthly(DateTime dateTimeToIncrement)
        {

            MonthlyTrigger trigger = _trigger as MonthlyTrigger;
            // Without repetition the search goes straight to the next selected month.
            if (trigger.IntervalMinutesData == 0 || trigger.DurationMinutesData == 0)
            {
                return GetNextMonthDate(trigger, dateTimeToIncrement);
            }
            else
            {
                DateTime dt1 = new DateTime(dateTimeToIncrement.Year, dateTimeToIncrement.Month, dateTimeToIncrement.Day, trigger.StartHourData, trigger.StartMinuteData, 0);
                if (dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData) < dt1.AddMinutes(trigger.DurationMinutesData))
                {
                    // The step is kept only if it stays on the same day, that day equals the first
                    // entry of DaysData, and its month name appears in MonthsData; only
                    // DaysData[0] is used here and in GetNextMonthDate.
                    if (dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData).Day == dt1.Day && dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData).Day == trigger.DaysData[0] && trigger.MonthsData.ToString().Contains(dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData).ToString("MMMM")))
                    {
                        return dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData);
                    }
                    else
                        return GetNextMonthDate(trigger, dateTimeToIncrement);
                }
                else
                    return GetNextMonthDate(trigger, dateTimeToIncrement);
            }
        }

        private DateTime GetNextMonthDate(MonthlyTrigger trigger, DateTime dateTimeToIncrement)
        {
            int year;

            // Scans up to twelve months ahead, starting with the given month for a new schedule
            // and with the following month otherwise.
            for (int i = _isNew ? 0 : 1; i < 13; i++)
            {
                // Months past December wrap into the next year: from November, i = 3 gives month
                // 14, which becomes February of the following year.
                int month = dateTimeToIncrement.Month + i;
                if (month > 12)
                {
                    month = month - 12;
                    year = dateTimeToIncrement.Year + 1;
                }
                else
                {
                    year = dateTimeToIncrement.Year;
                }

                DateTime dt = new DateTime();

                // A day beyond the month's length, such as 31 in April, makes the constructor
                // throw; the catch leaves dt at its default value so the month is skipped below.
                try
                {
                    int day = trigger.DaysData[0];

                    dt = new DateTime(year, month, day, trigger.StartHourData, trigger.StartMinuteData, 0);

                }
                catch { }

                if (dt == default(DateTime))
                    continue;
                string strMonthName = dt.ToString("MMMM");

                // The month name comes from the "MMMM" format in the current culture and must
                // appear in the text of MonthsData.
                if (trigger.MonthsData.ToString().Contains(strMonthName))
                {
                    // A qualifying date that is already past is skipped, so the current month only
                    // counts while its run day is still ahead.
                    if (dt < DateTime.Now)
                        continue;
                    else
                    {
                        return dt;
                    }

                }
            }

            // When no month qualifies, the result is the given day and month one year later at the
            // start time.
            return new DateTime(dateTimeToIncrement.Year + 1, dateTimeToIncrement.Month, dateTimeToIncrement.Day, trigger.StartHourData, trigger.StartMinuteData, 0);
        }

        #endregion
        #region MonthlyDow

        private DateTime NextMonthlyDow(DateTime dateTimeToIncrement)
        {
            MonthlyDOWTrigger trigger = _trigger as MonthlyDOWTrigger;

            if (trigger.IntervalMinutesData == 0 || trigger.DurationMinutesData == 0)
            {
                return GetNextMonthDowDate(trigger, dateTimeToIncrement);
            }
            else
            {
                DateTime dt1 = new DateTime(dateTimeToIncrement.Year, dateTimeToIncrement.Month, dateTimeToIncrement.Day, trigger.StartHourData, trigger.StartMinuteData, 0);
                if (dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData) < dt1.AddMinutes(trigger.DurationMinutesData))
                {
                    // Same stepping rule as the monthly trigger, except that the stepped weekday
                    // must be in WeekDaysData instead of matching a day number.
                    if (dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData).Day == dt1.Day && trigger.WeekDaysData.ToString().Contains(dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData).DayOfWeek.ToString()) && trigger.MonthsData.ToString().Contains(dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData).ToString("MMMM")))
                    {
                        // For a new schedule the stepped time must also fall in the chosen week of
                        // the month, which GetNextMonthDowDateNew checks.
                        if (_isNew)
                            return GetNextMonthDowDateNew(trigger, dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData));
                        else
                            return dateTimeToIncrement.AddMinutes(trigger.IntervalMinutesData);
                    }
                    else
                        return GetNextMonthDowDate(trigger, dateTimeToIncrement);
                }
                else
                    return GetNextMonthDowDate(trigger, dateTimeToIncrement);
            }
        }

        /// <summary>
        /// Scans up to twelve months ahead in the same way as GetNextMonthDate, looking for the
        /// selected weekday in week WhichWeeksData of each selected month.
        /// </summary>
        private DateTime GetNextMonthDowDate(MonthlyDOWTrigger trigger, DateTime dateTimeToIncrement)
        {
            for (int i = _isNew ? 0 : 1; i < 13; i++)
            {
                int month = dateTimeToIncrement.Month + i;
                int year;
                if (month > 12)
                {
                    month = month - 12;
                    year = dateTimeToIncrement.Year + 1;
                }
                else
                {
                    year = dateTimeToIncrement.Year;
                }

                DateTime dt = new DateTime();
                try
                {
                    

                    // For weeks 1 to 4, this finds the first selected weekday among days 1 to 7
                    // and then adds whole weeks. If the first Monday is the 3rd, week 3 gives the
                    // 17th. A result already past is skipped, as in the last week.
                    if ((trigger.WhichWeeksData == 1 || trigger.WhichWeeksData == 2 || trigger.WhichWeeksData == 3) || trigger.WhichWeeksData == 4)
                    {

                        for (int j = 1; j < 8; j++)
                        {
                            dt = new DateTime(year, month, j, trigger.StartHourData, trigger.StartMinuteData, 0);

                            if (trigger.WeekDaysData.ToString().Contains(dt.DayOfWeek.ToString()))
                            {
                                break;
                            }
                        }
                        if (trigger.MonthsData.ToString().Contains(dt.ToString("MMMM")))
                        {
                            // The past test uses the shifted date, so a first Monday already gone
                            // does not skip a fourth Monday that is still ahead.
                            if (dt.AddDays(7 * (trigger.WhichWeeksData - 1)) < DateTime.Now)
                                continue;
                            if (trigger.WhichWeeksData == 1)
                            {
                                return dt;
                            }
                            else if (trigger.WhichWeeksData == 2)
                            {
                                return dt.AddDays(7);
                            }
                            else if (trigger.WhichWeeksData == 3)
                            {
                                return dt.AddDays(14);
                            }
                            else if (trigger.WhichWeeksData == 4)
                            {
                                return dt.AddDays(21);
                            }

                        }
                    }
                    


                    else
                    {
                        // Any WhichWeeksData other than 1 to 4 is treated as the last occurrence
                        // in the month.
                        dt = new DateTime(year, month, 1, trigger.StartHourData, trigger.StartMinuteData, 0);

                        for (int j = 1; j < 8; j++)
                        {
                            // From the 1st, AddMonths(1).AddDays(-j) walks back from the month's
                            // last day, so for March it tries the 31st, 30th and so on down to the
                            // 25th.
                            if (trigger.WeekDaysData.ToString().Contains(dt.AddMonths(1).AddDays(-j).DayOfWeek.ToString()))
                            {
                                dt = dt.AddMonths(1).AddDays(-j);
                                break;

                            }
                        }

                        // An exception while building these dates is caught below and moves the
                        // search on to the next month.
                        if (trigger.MonthsData.ToString().Contains(dt.ToString("MMMM")))
                        {
                            if (dt < DateTime.Now)
                                continue;
                            else
                            {
                                return dt;
                            }

                        }
                    }
                }
                catch { continue; }
            }
            // Same fallback as the monthly search: the given day and month one year later at the
            // start time.
            return new DateTime(dateTimeToIncrement.Year + 1, dateTimeToIncrement.Month, dateTimeToIncrement.Day, trigger.StartHourData, trigger.StartMinuteData, 0);

        }

        /// <summary>
        /// Finds the first selected weekday among days 1 to 7 of the given month and keeps the
        /// given time only if its day of month is the chosen occurrence; otherwise it hands over to
        /// GetNextMonthDowDate.
        /// </summary>
        private DateTime GetNextMonthDowDateNew(MonthlyDOWTrigger trigger, DateTime dateTimeToIncrement)
        {
            DateTime dt = new DateTime();
            for (int j = 1; j < 8; j++)
            {
                dt = new DateTime(dateTimeToIncrement.Year, dateTimeToIncrement.Month, j, trigger.StartHourData, trigger.StartMinuteData, 0);

                if (trigger.WeekDaysData.ToString().Contains(dt.DayOfWeek.ToString()))
                {
                    break;
                }
            }


            // Only day numbers are compared: if the first selected Tuesday is the 4th and
            // WhichWeeks is 3, the given time stands only when it falls on the 18th.
            if (trigger.WhichWeeks == 1 && dateTimeToIncrement.Day == dt.Day)
            {
                return dateTimeToIncrement;
            }
            else if (trigger.WhichWeeks == 2 && dateTimeToIncrement.Day == dt.AddDays(7).Day)
            {
                return dateTimeToIncrement;
            }
            else if (trigger.WhichWeeks == 3 && dateTimeToIncrement.Day == dt.AddDays(14).Day)
            {
                return dateTimeToIncrement;
            }
            else if (trigger.WhichWeeks == 4 && dateTimeToIncrement.Day == dt.AddDays(21).Day)
            {
                return dateTimeToIncrement;
            }
            else if (trigger.WhichWeeks == 5)
            {

                // For the last occurrence the search restarts at the 1st and walks back from the
                // month's end, as in GetNextMonthDowDate.
                dt = new DateTime(dt.Year, dt.Month, 1, trigger.StartHourData, trigger.StartMinuteData, 0);

                for (int j = 1; j < 8; j++)
                {
                    if (trigger.WeekDaysData.ToString().Contains(dt.AddMonths(1).AddDays(-j).DayOfWeek.ToString()))
                    {
                        dt = dt.AddMonths(1).AddDays(-j);
                        break;
                    }
                }
                if (dateTimeToIncrement.Day == dt.Day)
                    return dateTimeToIncrement;
            }


                // Reached when the given day is not the chosen occurrence; the month search then
                // supplies the next matching date.
                return GetNextMonthDowDate(trigger, dateTimeToIncrement);


            #endregion
        }



    }
}
