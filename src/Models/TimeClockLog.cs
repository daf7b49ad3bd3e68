/*
 * One clock punch: in and out timestamps as strings, location, numeric status, previous order and
 * task, a database tag and an external flag.
 */
using System.Web;

namespace Stemplingsur_Weblogg.Models
{
    public class TimeClockLog
    {
        public string TimestampInn { get; set; }
        public string TimestampOut { get; set; }
        public string Location { get; set; }
        public int Status { get; set; }
        public int PrevOrder { get; set; }
        public string PrevTask { get; set; }
        public string DatabaseTag { get; set; }
        public bool External { get; set; }
    }
}
