using System;

namespace lanleRa.SmartPost2016.TaskScheduler
{
    #region - Enumerations -

    /// <summary>
    /// Days of the week, combinable. Each name is the DayOfWeek name, which GetNextDateTime looks
    /// for in the text of a combination.
    /// </summary>
    [Flags]
    public enum DaysOfTheWeek : short
    {
        Sunday = 0x1,
        Monday = 0x2,
        Tuesday = 0x4,
        Wednesday = 0x8,
        Thursday = 0x10,
        Friday = 0x20,
        Saturday = 0x40
    }

    /// <summary>
    /// Months of the year, combinable. Each name is the month's full name as "MMMM" writes it.
    /// </summary>
    [Flags]
    public enum MonthsOfTheYear : short
    {
        January = 0x1,
        February = 0x2,
        March = 0x4,
        April = 0x8,
        May = 0x10,
        June = 0x20,
        July = 0x40,
        August = 0x80,
        September = 0x100,
        October = 0x200,
        November = 0x400,
        December = 0x800
    }

    /// <summary>
    /// The week of the month of a monthly day-of-week trigger: 1 to 4 the first to fourth, 5 the
    /// last.
    /// </summary>
    public enum WhichWeek : short
    {
        FirstWeek = 1,
        SecondWeek = 2,
        ThirdWeek = 3,
        FourthWeek = 4,
        LastWeek = 5
    }

    #endregion

    #region - Triggers -

    /// <summary>
    /// When a task runs. The schedule's values are given to the constructor, DurationMinutes and
    /// IntervalMinutes, and read back through the *Data properties. A repeat runs every
    /// IntervalMinutes for DurationMinutes from the start time; zero for both means no repeat.
    /// </summary>
    public abstract class Trigger : EntityBase
    {
        private Guid _id;
        private short _startHour;
        private short _startMinute;
        private int _durationMinutes;
        private int _intervalMinutes;

        protected Trigger() { }

        protected Trigger(short hour, short minutes)
        {
            _startHour = hour;
            _startMinute = minutes;
        }

        public virtual Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public virtual short StartHourData
        {
            get { return _startHour; }
            protected set { _startHour = value; }
        }

        public virtual short StartMinuteData
        {
            get { return _startMinute; }
            protected set { _startMinute = value; }
        }

        public virtual int DurationMinutes
        {
            get { return _durationMinutes; }
            set { _durationMinutes = value; }
        }

        public virtual int IntervalMinutes
        {
            get { return _intervalMinutes; }
            set { _intervalMinutes = value; }
        }

        public virtual int DurationMinutesData
        {
            get { return _durationMinutes; }
        }

        public virtual int IntervalMinutesData
        {
            get { return _intervalMinutes; }
        }

        public override void HandleDerivedSetup()
        {
        }

        public override bool CheckRequired()
        {
            return true;
        }
    }

    /// <summary>
    /// Runs on every posting cycle while the routine is active; it has no next run time.
    /// </summary>
    public class ImmediateTrigger : Trigger
    {
    }

    /// <summary>
    /// Runs at the start time every DaysIntervalData days.
    /// </summary>
    public class DailyTrigger : Trigger
    {
        private short _daysInterval;

        protected DailyTrigger() { }

        public DailyTrigger(short hour, short minutes, short daysInterval) : base(hour, minutes)
        {
            _daysInterval = daysInterval;
        }

        public virtual short DaysIntervalData
        {
            get { return _daysInterval; }
            protected set { _daysInterval = value; }
        }
    }

    /// <summary>
    /// Runs at the start time on the chosen weekdays every WeeksIntervalData weeks.
    /// </summary>
    public class WeeklyTrigger : Trigger
    {
        private DaysOfTheWeek _weekDays;
        private short _weeksInterval;

        protected WeeklyTrigger() { }

        public WeeklyTrigger(short hour, short minutes, DaysOfTheWeek days, short weeksInterval) : base(hour, minutes)
        {
            _weekDays = days;
            _weeksInterval = weeksInterval;
        }

        public virtual DaysOfTheWeek WeekDaysData
        {
            get { return _weekDays; }
            protected set { _weekDays = value; }
        }

        public virtual short WeeksIntervalData
        {
            get { return _weeksInterval; }
            protected set { _weeksInterval = value; }
        }
    }

    /// <summary>
    /// Runs at the start time on the given days of the chosen months.
    /// </summary>
    public class MonthlyTrigger : Trigger
    {
        private int[] _days = new int[0];
        private MonthsOfTheYear _months;

        protected MonthlyTrigger() { }

        public MonthlyTrigger(short hour, short minutes, int[] daysOfMonth, MonthsOfTheYear months) : base(hour, minutes)
        {
            _days = daysOfMonth;
            _months = months;
        }

        public virtual int[] DaysData
        {
            get { return _days; }
        }

        /// <summary>
        /// DaysData as it is stored: the days separated by commas.
        /// </summary>
        public virtual string Days
        {
            get { return string.Join(",", _days); }
            protected set { _days = Array.ConvertAll(value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), int.Parse); }
        }

        public virtual MonthsOfTheYear MonthsData
        {
            get { return _months; }
            protected set { _months = value; }
        }
    }

    /// <summary>
    /// Runs at the start time on one weekday of the given week (first to fourth, or last) of the
    /// chosen months.
    /// </summary>
    public class MonthlyDOWTrigger : Trigger
    {
        private DaysOfTheWeek _weekDays;
        private short _whichWeeks;
        private MonthsOfTheYear _months;

        protected MonthlyDOWTrigger() { }

        public MonthlyDOWTrigger(short hour, short minutes, DaysOfTheWeek days, WhichWeek which, MonthsOfTheYear months) : base(hour, minutes)
        {
            _weekDays = days;
            _whichWeeks = (short)which;
            _months = months;
        }

        public virtual DaysOfTheWeek WeekDaysData
        {
            get { return _weekDays; }
            protected set { _weekDays = value; }
        }

        public virtual short WhichWeeksData
        {
            get { return _whichWeeks; }
            protected set { _whichWeeks = value; }
        }

        public virtual short WhichWeeks
        {
            get { return _whichWeeks; }
        }

        public virtual MonthsOfTheYear MonthsData
        {
            get { return _months; }
            protected set { _months = value; }
        }
    }

    /// <summary>
    /// Runs once, at RunDateTimeData.
    /// </summary>
    public class RunOnceTrigger : Trigger
    {
        private DateTime _runDateTime;

        protected RunOnceTrigger() { }

        public RunOnceTrigger(DateTime runDateTime) : base((short)runDateTime.Hour, (short)runDateTime.Minute)
        {
            _runDateTime = runDateTime;
        }

        public virtual DateTime RunDateTimeData
        {
            get { return _runDateTime; }
            protected set { _runDateTime = value; }
        }
    }

    #endregion
}
