// Stand-in for the DevExpress ASP.NET controls (DevExpress.Web), which no registry here serves:
// only the members that this site uses. A client callback is an ordinary postback that raises the
// same server event; the grid renders its rows, grouped or not, as an HTML table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
    /// <summary>Client-side handlers, each a JavaScript function (s, e).</summary>
    public class ClientSideEvents
    {
        public string Click { get; set; }
        public string CheckedChanged { get; set; }
        public string EndCallback { get; set; }
        public string Tick { get; set; }
    }

    public abstract class ASPxWebControl : WebControl
    {
        protected bool callback;

        public string ClientInstanceName { get; set; }
        public ClientSideEvents ClientSideEvents { get; } = new ClientSideEvents();
        public Dictionary<string, object> JSProperties { get; } = new Dictionary<string, object>();

        protected string Handler(string code)
        {
            // Client handlers here get an empty object as e, not the event argument objects that
            // DevExpress passes, so a handler can rely only on s.
            return code == null ? "" : string.Format("({0})({1},{{}})", code, ClientInstanceName ?? "this");
        }

        /// <summary>
        /// The client object: JSProperties, PerformCallback (a postback to this control) and the given
        /// methods; after a callback its EndCallback handler runs.
        /// </summary>
        protected void RenderClientObject(HtmlTextWriter writer, string methods)
        {
            writer.Write("<script>var {0}=Object.assign({1},{{PerformCallback:function(p){{{2}}}}},{{{3}}});{4}</script>",
                ClientInstanceName, new JavaScriptSerializer().Serialize(JSProperties),
                Page.ClientScript.GetPostBackEventReference(this, "").Replace("''", "p"), methods,
                callback ? Handler(ClientSideEvents.EndCallback) : "");
        }
    }

    /// <summary>
    /// These stub classes have empty bodies, so none of the image, global client event or export
    /// behaviour of the DevExpress controls exists here.
    /// </summary>
    public class ASPxImage : ASPxWebControl { }

    public class ASPxGlobalEvents : ASPxWebControl { }

    public class ASPxGridViewExporter : ASPxWebControl { }

    public delegate void ASPxGridViewCustomCallbackEventHandler(object sender, ASPxGridViewCustomCallbackEventArgs e);

    public class ASPxGridViewCustomCallbackEventArgs : EventArgs
    {
        public ASPxGridViewCustomCallbackEventArgs(string parameters) { Parameters = parameters; }
        public string Parameters { get; }
    }

    public delegate void ASPxGridViewColumnDisplayTextEventHandler(object sender, ASPxGridViewColumnDisplayTextEventArgs e);

    public class ASPxGridViewColumnDisplayTextEventArgs : EventArgs
    {
        public GridViewDataColumn Column { get; set; }
        public object Value { get; set; }
        public string DisplayText { get; set; }
    }

    public class GridViewDataColumn
    {
        internal ASPxGridView Grid;

        public string FieldName { get; set; }
        public string Caption { get; set; }
        /// <summary>-1 when the grid is not grouped by this column.</summary>
        public int GroupIndex { get; set; } = -1;

        public void GroupBy() { GroupIndex = Grid.GetGroupedColumns().Count; }
    }

    public class GridViewColumnCollection : Collection<GridViewDataColumn>
    {
        readonly ASPxGridView grid;

        internal GridViewColumnCollection(ASPxGridView grid) { this.grid = grid; }

        public GridViewDataColumn this[string fieldName]
        {
            get { return this.FirstOrDefault(c => c.FieldName == fieldName); }
        }

        protected override void InsertItem(int index, GridViewDataColumn item)
        {
            item.Grid = grid;
            base.InsertItem(index, item);
        }
    }

    public class GridViewTemplates
    {
        public ITemplate TitlePanel { get; set; }
        public ITemplate FooterRow { get; set; }
    }

    class TemplateContainer : Control, INamingContainer { }

    public class ASPxGridView : ASPxWebControl, IPostBackEventHandler
    {
        readonly Control title = new TemplateContainer { ID = "title" }, footer = new TemplateContainer { ID = "footer" };
        List<object> rows = new List<object>();

        public ASPxGridView() { Columns = new GridViewColumnCollection(this); }

        public GridViewColumnCollection Columns { get; }
        public GridViewTemplates Templates { get; } = new GridViewTemplates();
        public object DataSource { get; set; }

        public event ASPxGridViewCustomCallbackEventHandler CustomCallback;
        public event ASPxGridViewColumnDisplayTextEventHandler CustomGroupDisplayText;

        bool Expanded
        {
            get { return ViewState["Expanded"] as bool? ?? false; }
            set { ViewState["Expanded"] = value; }
        }

        public Control FindTitleTemplateControl(string id) { return title.FindControl(id); }
        public Control FindFooterRowTemplateControl(string id) { return footer.FindControl(id); }
        public List<GridViewDataColumn> GetGroupedColumns()
        {
            return Columns.Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex).ToList();
        }
        public void ExpandAll() { Expanded = true; }
        public void CollapseAll() { Expanded = false; }

        public override void DataBind()
        {
            rows = (DataSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
            base.DataBind();
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            callback = true;
            CustomCallback?.Invoke(this, new ASPxGridViewCustomCallbackEventArgs(eventArgument));
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Templates.TitlePanel?.InstantiateIn(title);
            Templates.FooterRow?.InstantiateIn(footer);
            Controls.Add(title);
            Controls.Add(footer);
        }

        // The grouped columns are kept in view state, as the real grid keeps them.
        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
            var grouped = ((string)ViewState["Groups"] ?? "").Split(',').ToList();
            foreach (var column in Columns)
                column.GroupIndex = grouped.IndexOf(column.FieldName);
        }

        protected override void OnPreRender(EventArgs e)
        {
            ViewState["Groups"] = string.Join(",", GetGroupedColumns().Select(c => c.FieldName));
            base.OnPreRender(e);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            RenderClientObject(writer, "");
            writer.Write("<table id=\"{0}\" border=\"1\"><tr><td colspan=\"{1}\">", ClientID, Columns.Count);
            title.RenderControl(writer);
            writer.Write("</td></tr><tr>");
            foreach (var column in Columns)
                writer.Write("<th>{0}</th>", HttpUtility.HtmlEncode(column.Caption ?? column.FieldName));
            writer.Write("</tr>");
            RenderRows(writer, rows, 0);
            writer.Write("<tr><td colspan=\"{0}\">", Columns.Count);
            footer.RenderControl(writer);
            writer.Write("</td></tr></table>");
        }

        void RenderRows(HtmlTextWriter writer, IEnumerable<object> items, int level)
        {
            var grouped = GetGroupedColumns();
            if (level == grouped.Count)
            {
                foreach (var row in items)
                {
                    writer.Write("<tr class=\"row\">");
                    foreach (var column in Columns)
                        writer.Write("<td>{0}</td>", HttpUtility.HtmlEncode(DataBinder.Eval(row, column.FieldName)));
                    writer.Write("</tr>");
                }
                return;
            }
            var groupColumn = grouped[level];
            foreach (var group in items.GroupBy(r => DataBinder.Eval(r, groupColumn.FieldName)).OrderBy(g => g.Key))
            {
                var e = new ASPxGridViewColumnDisplayTextEventArgs
                {
                    Column = groupColumn, Value = group.Key, DisplayText = Convert.ToString(group.Key)
                };
                CustomGroupDisplayText?.Invoke(this, e);
                writer.Write("<tr class=\"group\"><td colspan=\"{0}\">{1}: {2} ({3})</td></tr>", Columns.Count,
                    HttpUtility.HtmlEncode(groupColumn.Caption), HttpUtility.HtmlEncode(e.DisplayText), group.Count());
                // One view-state flag expands or collapses every group level at once. The
                // DevExpress grid also lets a single group row be expanded alone, which this stub
                // cannot do.
                if (Expanded)
                    RenderRows(writer, group, level + 1);
            }
        }
    }

    /// <summary>
    /// A button; with a GroupName it is a check button, one checked in its group, posted back.
    /// </summary>
    public class ASPxButton : ASPxWebControl, IPostBackDataHandler, IPostBackEventHandler
    {
        public string Text { get; set; }
        public string GroupName { get; set; }
        public bool Checked { get; set; }
        public bool AutoPostBack { get; set; } = true;

        public event EventHandler Click;

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            if (GroupName != null)
                Checked = postCollection[GroupName] == UniqueID;
            else if (postCollection[postDataKey] != null)
                Page.RegisterRequiresRaiseEvent(this);
            return false;
        }

        public void RaisePostDataChangedEvent() { }

        public void RaisePostBackEvent(string eventArgument) { Click?.Invoke(this, EventArgs.Empty); }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (GroupName != null)
                Page.RegisterRequiresPostBack(this);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (GroupName != null)
                writer.Write("<label><input type=\"radio\" id=\"{0}\" name=\"{1}\" value=\"{2}\"{3} onchange=\"{4}\">{5}</label>",
                    ClientID, GroupName, UniqueID, Checked ? " checked" : "",
                    HttpUtility.HtmlAttributeEncode(Handler(ClientSideEvents.CheckedChanged)), HttpUtility.HtmlEncode(Text));
            else
                writer.Write("<input type=\"{0}\" id=\"{1}\" name=\"{2}\" value=\"{3}\" onclick=\"{4}\">",
                    AutoPostBack ? "submit" : "button", ClientID, UniqueID, HttpUtility.HtmlAttributeEncode(Text),
                    HttpUtility.HtmlAttributeEncode(Handler(ClientSideEvents.Click)));
        }
    }

    public class ASPxTextBox : ASPxWebControl
    {
        public string Text { get; set; }
        public bool ReadOnly { get; set; }

        /// <summary>
        /// This stub renders no name attribute, so unlike the DevExpress text box its value is
        /// never posted and Text is never loaded from a postback.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<input type=\"text\" id=\"{0}\" value=\"{1}\"{2}>", ClientID, HttpUtility.HtmlAttributeEncode(Text),
                ReadOnly ? " readonly" : "");
        }
    }

    public class ASPxDateEdit : ASPxWebControl, IPostBackDataHandler
    {
        public DateTime Date { get; set; }

        /// <summary>
        /// Only a yyyy-MM-dd value is read; any other or missing value leaves Date as it was. This
        /// stub has no DateChanged event, unlike the DevExpress date editor.
        /// </summary>
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            DateTime date;
            if (DateTime.TryParseExact(postCollection[postDataKey], "yyyy-MM-dd", CultureInfo.InvariantCulture, 0, out date))
                Date = date;
            return false;
        }

        public void RaisePostDataChangedEvent() { }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<input type=\"date\" id=\"{0}\" name=\"{1}\" value=\"{2:yyyy-MM-dd}\">", ClientID, UniqueID, Date);
        }
    }

    /// <summary>Fires its client Tick handler every Interval milliseconds while Enabled.</summary>
    public class ASPxTimer : ASPxWebControl
    {
        public int Interval
        {
            get { return ViewState["Interval"] as int? ?? 60000; }
            set { ViewState["Interval"] = value; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (Enabled)
                writer.Write("<script>setInterval(function(){{{0}}},{1});</script>", Handler(ClientSideEvents.Tick), Interval);
        }
    }

    public delegate void PopupWindowCallbackEventHandler(object source, PopupWindowCallbackArgs e);

    public class PopupWindowCallbackArgs : EventArgs { }

    public class PopupControlContentControl : Control { }

    public class ASPxPopupControl : ASPxWebControl, IPostBackEventHandler
    {
        public string HeaderText { get; set; }
        public List<PopupControlContentControl> ContentCollection { get; } = new List<PopupControlContentControl>();

        public event PopupWindowCallbackEventHandler WindowCallback;

        /// <summary>
        /// The eventArgument is dropped here, and the args carry no Parameter, unlike the
        /// DevExpress PopupWindowCallbackArgs.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            callback = true;
            WindowCallback?.Invoke(this, new PopupWindowCallbackArgs());
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            ContentCollection.ForEach(Controls.Add);
        }

        /// <summary>
        /// Show and Hide only toggle the display of a fixed div; the DevExpress popup's
        /// positioning, dragging and modal options are absent here.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            string show = string.Format("function(v){{document.getElementById('{0}').style.display=v}}", ClientID);
            RenderClientObject(writer, string.Format("Show:function(){{({0})('block')}},Hide:function(){{({0})('none')}}", show));
            writer.Write("<div id=\"{0}\" style=\"display:none;position:fixed;top:20%;left:40%;background:#fff;border:1px solid;padding:1em\"><b>{1}</b><br>",
                ClientID, HttpUtility.HtmlEncode(HeaderText));
            RenderChildren(writer);
            writer.Write("</div>");
        }
    }
}
