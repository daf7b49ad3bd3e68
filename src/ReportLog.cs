using DevExpress.XtraReports.UI;

namespace Stemplingsur_Weblogg
{
    /// <summary>
    /// The clock-in log as the grid shows it: a title, then one row per WebloggType.
    /// </summary>
    public class ReportLog : XtraReport
    {
        public ReportLog()
        {
            AddBands(this, new XRLabel { Text = "Stemplingslogg", WidthF = 600 },
                "Name:Navn", "Status:Status", "TimestampInn:Inntid", "OrderNo:Ordre", "TaskNo:Aktivitet",
                "Location:Posisjon", "Eksternal:Ekstern");
        }

        /// <summary>
        /// Adds the title band, a header with the captions and a detail band with the fields, each
        /// column given as "Field:Caption".
        /// </summary>
        internal static void AddBands(XtraReport report, XRLabel title, params string[] columns)
        {
            var header = new PageHeaderBand();
            var detail = new DetailBand();
            foreach (string column in columns)
            {
                string[] parts = column.Split(':');
                header.Controls.Add(new XRLabel { Text = parts[1], WidthF = 130 });
                var field = new XRLabel { WidthF = 130 };
                field.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", "[" + parts[0] + "]"));
                detail.Controls.Add(field);
            }
            report.Bands.AddRange(new Band[] { new ReportHeaderBand { Controls = { title } }, header, detail });
        }
    }
}
