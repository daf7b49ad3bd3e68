/*
 * A user-defined field kept as a type, caption and value, all strings.
 */
using System.Web;

namespace Stemplingsur_Weblogg.Models
{
    public class ConfigurableField
    {
        public string FieldType { get; set; }
        public string Caption { get; set; }
        public string FieldValue { get; set; }
    }
}
