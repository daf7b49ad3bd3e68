/*
 * Pairs an Employee with a list of that employee's clock punches.
 */
using System.Collections.Generic;
using System.Web;

namespace Stemplingsur_Weblogg.Models
{
    public class TimeClockUser
    {
        public Employee Employee { get; set; }
        public List<TimeClockLog> TimeClockLog { get; set; }
    }
}
