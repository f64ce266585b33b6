/*
 * Builds triggers in memory and checks the next run time that GetNextDateTime computes from a
 * given moment, and how ScheduleMaster.SetNextRunDateTime moves NextRunDateTime; no form, database
 * or collection fixture is used.
 */
using System;
using lanleRa.SmartPost2016;
using lanleRa.SmartPost2016.TaskScheduler;
using Xunit;

namespace SmartPost.Tests
{
    /// <summary>
    /// The schedule rules of GetNextDateTime and ScheduleMaster. Dates are today's where a rule
    /// reads the clock, and far in the future where it only rejects the past.
    /// </summary>
    public class ScheduleTests
    {
        private static DateTime Next(Trigger trigger, DateTime from)
        {
            // Passes false as the second argument; the tests that need true build GetNextDateTime
            // themselves.
            return new GetNextDateTime(trigger, false).CalculateNextRunTime(from);
        }

        [Fact]
        public void DailyEveryTwoDaysRunsAtTheStartTimeTwoDaysOn()
        {
            var trigger = new DailyTrigger(8, 30, 2);
            // From 14:00 on the 10th, past the 8:30 start, a two-day interval gives the 12th at
            // 8:30.
            Assert.Equal(new DateTime(2030, 3, 12, 8, 30, 0), Next(trigger, new DateTime(2030, 3, 10, 14, 0, 0)));
        }

        [Fact]
        public void DailyRepeatRunsInsideTheWindowAndMovesToTheNextDayPastIt()
        {
            var trigger = new DailyTrigger(8, 0, 1) { DurationMinutes = 120, IntervalMinutes = 30 };
            DateTime today = DateTime.Today;
            // The window runs 8:00 to 10:00 every 30 minutes: from 9:00 the next run is 9:30; from
            // 9:45 the next slot, 10:15, is past the window, so it moves to tomorrow at 8:00.
            Assert.Equal(today.AddHours(9.5), Next(trigger, today.AddHours(9)));
            Assert.Equal(today.AddDays(1).AddHours(8), Next(trigger, today.AddHours(9.75)));
        }

        [Fact]
        public void WeeklyOnTwoDaysEveryTwoWeeksSkipsAWeekWhenItWraps()
        {
            var trigger = new WeeklyTrigger(7, 0, DaysOfTheWeek.Monday | DaysOfTheWeek.Wednesday, 2);
            DateTime monday = new DateTime(2030, 1, 7, 7, 0, 0);
            // From Monday 7:00 the next day in the set is Wednesday, two days on; from Wednesday
            // the set wraps to Monday, and with an interval of 2 that Monday is 14 days after the
            // first one.
            Assert.Equal(monday.AddDays(2), Next(trigger, monday));
            Assert.Equal(monday.AddDays(14), Next(trigger, monday.AddDays(2)));
        }

        [Fact]
        public void MonthlyOnDay31SkipsAThirtyDayMonth()
        {
            var trigger = new MonthlyTrigger(6, 0, new[] { 31 }, (MonthsOfTheYear)0xFFF);
            // From the 31st of March, April has only 30 days, so the next run is the 31st of May.
            Assert.Equal(new DateTime(2099, 5, 31, 6, 0, 0), Next(trigger, new DateTime(2099, 3, 31, 6, 0, 0)));
        }

        [Fact]
        public void MonthlyOnTheLastFriday()
        {
            var trigger = new MonthlyDOWTrigger(9, 0, DaysOfTheWeek.Friday, WhichWeek.LastWeek, (MonthsOfTheYear)0xFFF);
            Assert.Equal(new DateTime(2099, 2, 27, 9, 0, 0), Next(trigger, new DateTime(2099, 1, 15, 9, 0, 0)));
        }

        [Fact]
        public void MonthlyOnTheSecondTuesday()
        {
            var trigger = new MonthlyDOWTrigger(9, 0, DaysOfTheWeek.Tuesday, WhichWeek.SecondWeek, MonthsOfTheYear.March);
            // Only March is chosen, so January and February are skipped; March's first Tuesday is
            // the 3rd, its second the 10th.
            Assert.Equal(new DateTime(2099, 3, 10, 9, 0, 0), Next(trigger, new DateTime(2099, 1, 15, 9, 0, 0)));
        }

        [Fact]
        public void NewMonthlyOnTheFirstWeekWhoseDayHasPassedRunsNextMonth()
        {
            // Every weekday of the first week: this month's run, the 1st at midnight, is past.
            var trigger = new MonthlyDOWTrigger(0, 0, (DaysOfTheWeek)0x7F, WhichWeek.FirstWeek, (MonthsOfTheYear)0xFFF);
            DateTime first = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            // Expects the first of next month at midnight.
            Assert.Equal(first.AddMonths(1), new GetNextDateTime(trigger, true).CalculateNextRunTime(DateTime.Now));
        }

        [Fact]
        public void OnceRunsAtTheChosenTimeAndStaysThere()
        {
            DateTime runAt = new DateTime(2099, 6, 1, 10, 15, 0);
            var trigger = new RunOnceTrigger(runAt);
            // A run-once trigger returns its own run time.
            Assert.Equal(runAt, new GetNextDateTime(trigger, true).CalculateNextRunTime(DateTime.Today, runAt));
            var schedule = new ScheduleMaster { Trigger = trigger, NextRunDateTime = runAt };
            // SetNextRunDateTime leaves a run-once schedule at its run time.
            schedule.SetNextRunDateTime();
            Assert.Equal(runAt, schedule.NextRunDateTime);
        }

        [Fact]
        public void ScheduleMasterAdvancesADailyRoutineAndLeavesAnImmediateOne()
        {
            var daily = new ScheduleMaster { Trigger = new DailyTrigger(8, 30, 1), NextRunDateTime = new DateTime(2030, 3, 10, 8, 30, 0) };
            // A one-day interval moves the run from 8:30 on the 10th to 8:30 on the 11th.
            daily.SetNextRunDateTime();
            Assert.Equal(new DateTime(2030, 3, 11, 8, 30, 0), daily.NextRunDateTime);

            var immediate = new ScheduleMaster { Trigger = new ImmediateTrigger() };
            DateTime before = immediate.NextRunDateTime;
            // An immediate schedule keeps its NextRunDateTime, and the routine shows "Immediate"
            // instead of a date.
            immediate.SetNextRunDateTime();
            Assert.Equal(before, immediate.NextRunDateTime);
            Assert.Equal("Immediate", new PostingRoutine { ScheduleMaster = immediate }.NextRunDateString);
        }
    }
}
