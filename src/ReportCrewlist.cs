using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

namespace Stemplingsur_Weblogg
{
    /// <summary>
    /// The crew list of one day: the title from parameter paramDate, then one row per CrewItem.
    /// </summary>
    public class ReportCrewlist : XtraReport
    {
        public ReportCrewlist()
        {
            Parameters.Add(new Parameter { Name = "paramDate" });
            var title = new XRLabel { WidthF = 600 };
            title.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", "?paramDate"));
            ReportLog.AddBands(this, title,
                "EmployeeNumber:Ansattnr", "Name:Navn", "EmployerName:Arbeidsgiver", "EmployerOrgNumber:Org.nr",
                "BirthDate:Fødselsdato", "HMSCardNumber:HMS-kort", "TimestampInn:Inn", "TimestampOut:Ut");
        }
    }
}
