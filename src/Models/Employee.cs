/*
 * Describes an employee as a flat record: contact details, CU permission flags, a
 * time-registration profile, hour bank balance and rates, user-defined fields, HMS and employer
 * data, and the employee's own clock punches. Only plain properties with no logic, so values are
 * set and read directly.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace Stemplingsur_Weblogg.Models
{
    public class Employee
    {
        public int EmployeeNumber { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string PostNr { get; set; }
        public string PostalCity { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public bool Forman { get; set; }
        public string StdHourCategory { get; set; }
        public int StdStorageId { get; set; }
        public bool CUHourUser { get; set; }
        public bool CUMaterialUser { get; set; }
        public bool CUDocumentUser { get; set; }
        public bool CanSeeOthersHours { get; set; }
        public bool CanSeeOthersInternOrderHours { get; set; }
        public bool CanEditNotes { get; set; }
        public StemplingCUProfil StemplingCUProfil { get; set; }
        public double HourBankBalance { get; set; }
        public bool External { get; set; }
        /// <summary>
        /// TriplogId and CUPassword are typed as Object, so they take any value and must be cast
        /// before use.
        /// </summary>
        public Object TriplogId { get; set; }
        public string MelrefenTimeClockId { get; set; }
        public string CUUsername { get; set; }
        public Object CUPassword { get; set; }
        public double HourlyRate { get; set; }
        public double HourlyRate2 { get; set; }
        public List<ConfigurableField> Userdefined { get; set; }

        public string HMSCardNumber { get; set; }
        public string EmployerOrgNumber { get; set; }
        public string EmployerName { get; set; }
        /// <summary>
        /// Here BirthDate is a DateTime, while CrewItem keeps BirthDate as a string.
        /// </summary>
        public DateTime BirthDate { get; set; }
        /// <summary>
        /// Uses the same TimeClockLog type as TimeClockUser, which pairs an Employee with its own
        /// list of punches.
        /// </summary>
        public List<TimeClockLog> TimeClockLog { get; set; }
    }
}
