namespace Stemplingsur_Weblogg
{
    public partial class Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::DevExpress.Web.ASPxImage ASPxImage1;

        protected global::DevExpress.Web.ASPxGridView gvLogg;

        protected global::DevExpress.Web.ASPxGlobalEvents ge;

        protected global::DevExpress.Web.ASPxTimer timRefresh;

        protected global::DevExpress.Web.ASPxGridViewExporter StemplingsloggExport;

        protected global::DevExpress.Web.ASPxPopupControl popCrewListDate;

        protected global::DevExpress.Web.ASPxDateEdit dteCrewListDate;

        protected global::DevExpress.Web.ASPxButton btnSelectDateOk;
    }
}
