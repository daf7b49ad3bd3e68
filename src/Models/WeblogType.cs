/*
 * Defines the punch status enum and the flat row shape used for the web log of clock punches.
 */
using System.Web;
using System.Web.UI;
using Newtonsoft.Json;

namespace Stemplingsur_Weblogg.Models
{
    /// <summary>
    /// Values count from 0, so Udefinert is 0 and Inn to Ekstern are 1 to 4, the codes listed on
    /// WebloggType.Status.
    /// </summary>
    public enum StemplingStatus { Udefinert, Inn, Ut, Complete, Ekstern };

    public class WebloggType
    {
        public int Id { get; set; }
        public int eId { get; set; }
        public int Status { get; set; } // 1=inn, 2=ut 3= complete 4=ekstern
        public string Name { get; set; } // Ansattnavn
        public string TimestampInn { get; set; } // Inntid
        public int OrderNo { get; set; }  // Ordrenummer
        public string TaskNo { get; set; } // Aktivitetsnummer
        public string Location { get; set; } // Posisjon
        public bool Eksternal { get; set; }
    }
}
