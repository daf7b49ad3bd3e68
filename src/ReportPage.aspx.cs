/*
 * Builds a DevExpress report on each page load from data already in session and hands it to the
 * document viewer. The query string value report=crewlist picks the crew list report with a dated
 * title, and any other value picks the log report.
 */
using DevExpress.XtraReports.UI;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Stemplingsur_Weblogg
{
    public partial class ReportPage : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string reportType = Request.QueryString["report"];

            XtraReport report;
            if (reportType == "crewlist")
            {
                report = new ReportCrewlist();
                // A missing session entry gives a null data source.
                report.DataSource = Session["Crewlist"];
                report.Parameters["paramDate"].Value =
                    string.Format("Mannskapsliste {0}", Session["CrewlistDate"]);
            }
            else
            {
                report = new ReportLog();
                report.DataSource = Session["Data"];
            }

            // Builds the report pages, in the background as the true argument asks, before the
            // viewer receives the report.
            report.CreateDocument(true);
            ASPxDocumentViewer1.Report = report;
        }
    }
}
