/*
 * Holds an optional date range and tests dates against it. Both setters cut the time part, so each
 * bound is midnight of its day.
 */
using System;

namespace OAEShared
{
    public class PeriodInfo
    {
        private DateTime _dateFrom;
        public bool LimitPeriod { get; set; }
        public DateTime DateFrom
        {
            get { return _dateFrom; }
            set { _dateFrom = value.Date; }
        }

        private DateTime _dateTo;
        public DateTime DateTo
        {
            get { return _dateTo; }
            set { _dateTo = value.Date; }
        }

        public PeriodInfo()
        {
            this.LimitPeriod = false;
            // By default the range runs from yesterday to today but is not applied.
            this.DateFrom = DateTime.Now.AddDays(-1);
            this.DateTo = DateTime.Now;
        }

        public bool IsValidDate(DateTime date)
        {
            bool isValid = true;

            if (this.LimitPeriod)
            {
                // Because DateTo is midnight, a date with a time part later on the DateTo day
                // fails this test; for example, 10:00 on that day is rejected.
                isValid = date >= this.DateFrom && date <= this.DateTo;
            }

            return isValid;
        }
    }
}
