/*
 * Describes a time-registration profile: working hours, break rules, language and registration
 * mode, a set of permission and requirement flags, and a list of WorkHourSchedule periods. An
 * Employee carries one such profile in StemplingCUProfil.
 */
using System.Collections.Generic;
using System.Web;

namespace Stemplingsur_Weblogg.Models
{
    public class StemplingCUProfil
    {
        public string ProfileName { get; set; }
        /// <summary>
        /// Work times are plain strings, so any format passes through unparsed.
        /// </summary>
        public string WorkTimeStart { get; set; }
        public string WorkTimeEnd { get; set; }
        public bool PaidBrake { get; set; }
        public int BrakeLength { get; set; }
        public int Language { get; set; }
        public int RegistrationMode { get; set; }
        public bool UseStaffing { get; set; }
        public bool CanCreateOrdersCU { get; set; }
        public bool CanCreateCustomersCU { get; set; }
        public bool MustUseTimePoint { get; set; }
        public bool CanUseHourBank { get; set; }
        public int MaximumReversal { get; set; }
        public bool IndividualProfile { get; set; }
        /// <summary>
        /// Holds plain objects, so the entries have no fixed type; UseAllowedHourCategories is a
        /// separate flag.
        /// </summary>
        public List<object> AllowedHourCategories { get; set; }
        public bool UseAllowedHourCategories { get; set; }
        public bool UseSchedule { get; set; }
        public int StdAreaOfExpertise { get; set; }
        public int StdTextCategory { get; set; }
        public object TriplogId { get; set; }
        public bool MostUsed { get; set; }
        public bool DemandsDocComment { get; set; }
        public bool DemandsHourComment { get; set; }
        public bool NotFormanStaffing { get; set; }
        public bool OrderListSearch { get; set; }
        public bool ShowSaleOrders { get; set; }
        public bool CanDeleteDocuments { get; set; }
        /// <summary>
        /// An int, unlike the bool Show and Can flags beside it.
        /// </summary>
        public int ShowFinishedOrders { get; set; }
        public List<WorkHourSchedule> WorkHourSchedule { get; set; }

    }
    /// <summary>
    /// One scheduled working period with its hour category number and session, all strings; Comment
    /// is an object and takes any value.
    /// </summary>
    public class WorkHourSchedule
    {
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public string WorkHourCategorynr { get; set; }
        public string Session { get; set; }
        public object Comment { get; set; }
    }


}
