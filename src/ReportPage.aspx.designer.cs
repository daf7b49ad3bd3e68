namespace Stemplingsur_Weblogg
{
    public partial class ReportPage
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::DevExpress.XtraReports.Web.ASPxDocumentViewer ASPxDocumentViewer1;
    }
}
