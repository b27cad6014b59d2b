using System;

namespace OAEShared
{
    // Options how email and folder profiles should be executed
    public class ProfileOptions
    {
        public bool LimitTimeRange { get; set; }
        private DateTime _dateFrom;
        /// <summary>
        /// The setters drop the time of day, so both bounds always hold midnight.
        /// </summary>
        public DateTime DateFrom { get { return _dateFrom; } set { _dateFrom = value.Date; } }
        private DateTime _dateTo;
        public DateTime DateTo { get { return _dateTo; } set { _dateTo = value.Date; } }

        public ProfileOptions()
        {
            LimitTimeRange = false;
            DateFrom = DateTime.Now.AddDays(-1);
            DateTo = DateTime.Now;
        }

        /// <summary>
        /// Every date passes when the range is off; otherwise both bounds are inclusive.
        /// </summary>
        public bool IsValidDate(DateTime date)
        {
            bool valid = true;
            // DateTo is midnight, so the whole of that day is taken up to the next midnight.
            if (LimitTimeRange)
                valid = date >= DateFrom && date < DateTo.AddDays(1);
            return valid;
        }
    }
}
