// Stand-in for DevExpress XtraReports (DevExpress.XtraReports.UI) and its document viewer
// (DevExpress.XtraReports.Web), which no registry here serves: only the members that this site uses.
// A report prints its bands in order, the detail band once for each row of its DataSource, as HTML.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraReports.Parameters
{
    public class Parameter
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }
}

namespace DevExpress.XtraReports.UI
{
    public class ParameterCollection : List<Parameter>
    {
        public Parameter this[string name]
        {
            get { return this.First(p => p.Name == name); }
        }
    }

    /// <summary>Binds a property of a control to "[Field]" of the row or "?Parameter" of the report.</summary>
    public class ExpressionBinding
    {
        /// <summary>
        /// Unlike DevExpress, where propertyName picks the bound property and eventName when it is
        /// evaluated, this stub ignores both and keeps only the expression, which GetText always
        /// applies to Text.
        /// </summary>
        public ExpressionBinding(string eventName, string propertyName, string expression)
        {
            Expression = expression;
        }

        public string Expression { get; }
    }

    public class XRLabel
    {
        public string Text { get; set; }
        public float WidthF { get; set; } = 100;
        public List<ExpressionBinding> ExpressionBindings { get; } = new List<ExpressionBinding>();

        internal object GetText(XtraReport report, object row)
        {
            string expression = ExpressionBindings.Select(b => b.Expression).FirstOrDefault();
            if (expression == null)
                return Text;
            return expression.StartsWith("?")
                ? report.Parameters[expression.Substring(1)].Value
                : DataBinder.Eval(row, expression.Trim('[', ']'));
        }
    }

    public class Band
    {
        public List<XRLabel> Controls { get; } = new List<XRLabel>();
    }

    public class ReportHeaderBand : Band { }

    public class PageHeaderBand : Band { }

    public class DetailBand : Band { }

    public class XtraReport
    {
        internal string Document;

        public List<Band> Bands { get; } = new List<Band>();
        public ParameterCollection Parameters { get; } = new ParameterCollection();
        public object DataSource { get; set; }

        /// <summary>
        /// This stub ignores buildForInstantPreview and renders all bands into one HTML string, not
        /// the paged document that DevExpress builds.
        /// </summary>
        public void CreateDocument(bool buildForInstantPreview)
        {
            var html = new StringBuilder();
            var rows = (DataSource as IEnumerable)?.Cast<object>() ?? new object[0];
            foreach (var band in Bands)
                foreach (var row in band is DetailBand ? rows : new object[] { null })
                {
                    html.AppendFormat("<div class=\"{0}\">", band.GetType().Name);
                    foreach (var label in band.Controls)
                        html.AppendFormat("<span style=\"display:inline-block;width:{0}px\">{1}</span>", label.WidthF,
                            HttpUtility.HtmlEncode(label.GetText(this, row)));
                    html.Append("</div>");
                }
            Document = html.ToString();
        }
    }
}

namespace DevExpress.XtraReports.Web
{
    /// <summary>Shows the document of its report.</summary>
    public class ASPxDocumentViewer : System.Web.UI.WebControls.WebControl
    {
        public XtraReport Report { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write(Report?.Document);
        }
    }
}
