/*
 * One crew list row: an employee number with name, employer, birth date, HMS card number and in
 * and out times, all as strings.
 */
using System.Web;

namespace Stemplingsur_Weblogg.Models
{
    public class CrewItem
    {
        public int EmployeeNumber { get; set; }
        public string Name { get; set; }
        public string EmployerName { get; set; }
        public string EmployerOrgNumber { get; set; }
        public string BirthDate { get; set; }
        public string HMSCardNumber { get; set; }
        public string TimestampInn { get; set; }
        public string TimestampOut { get; set; }
    }
}
