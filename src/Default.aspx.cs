/*
 * Code-behind for a time-clock log page that fetches employee clock entries from a REST server
 * through RestSharp, turns them into grid rows and keeps them in Session["Data"], so ordinary
 * postbacks rebind the grid from session instead of fetching again. On first load it reads
 * defaultView, defaultGrouping and RefreshRate from app settings, fetches the rows and an
 * app-version record, checks the matching title-template buttons, applies the grouping and starts
 * the timer. Grid callbacks then fetch again using whichever view button is checked, or regroup
 * the columns. A popup callback builds a crew list for a chosen date into Session["Crewlist"].
 */
using RestSharp;
using Stemplingsur_Weblogg.Models;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Newtonsoft.Json;
using System.Net;
using DevExpress.Web;

namespace Stemplingsur_Weblogg
{
    public partial class Default : System.Web.UI.Page
    {
        #region Properties
        /// <summary>
        /// Read from configuration on every access; each RestClient in this class uses it as its
        /// base address.
        /// </summary>
        public string ServerUrl
        {
            get { return ConfigurationManager.AppSettings["ServerUrl"]; }
        }

        /// <summary>
        /// Replaces the {apiKey} URL segment in every request resource below.
        /// </summary>
        public string ApiKey
        {
            get { return ConfigurationManager.AppSettings["ApiKey"]; }
        }

        #endregion Properties

        #region Page loading

        protected void Page_Load(object sender, EventArgs e)
        {
            // Fetching and default selection happen only on the first GET; postbacks and callbacks
            // reuse what is already in session.
            if (!IsPostBack)
            {
                // int.Parse throws if the setting is missing or not numeric.
                int viewIndex =
                    int.Parse(ConfigurationManager.AppSettings["defaultView"]);
                // GetStatus renumbers the setting before the cast: 1 stays 1, 2 becomes 0, and
                // anything else becomes 2.
                StemplingStatus status = (StemplingStatus)GetStatus(viewIndex);

                // Holds null when the fetch fails or the status has no endpoint, which leaves the
                // grid bound to no rows.
                Session["Data"] = GetWebLogg(ApiKey, status);
                Session["appVersion"] = GetApkVersion(ApiKey);

                dteCrewListDate.Date = DateTime.Now; // Used for Crewlist export
            }
            // Binding runs on every request, so the grid has rows during postbacks and callbacks
            // without calling the server.
            gvLogg.DataSource = Session["Data"];
            gvLogg.DataBind();

            // Runs after the grid is bound, and repeats the defaultView parse for the button
            // selection.
            if (!IsPostBack)
            {
                int viewIndex =
                    int.Parse(ConfigurationManager.AppSettings["defaultView"]);
                int groupIndex =
                    int.Parse(ConfigurationManager.AppSettings["defaultGrouping"]);

                SetGrouping(groupIndex);
                // SetViewStatus takes the raw setting, not the GetStatus value: setting 2 checks
                // btnVisStatus0, which GetbtnViewIndex later reads back as 0, matching
                // GetStatus(2) = 0, so a later "Getdata" callback asks for the same status.
                SetViewStatus(viewIndex);

                // The setting is in seconds and the timer wants milliseconds, so a value of 30
                // gives an interval of 30000.
                timRefresh.Interval = Convert.ToInt32(ConfigurationManager.
                                                AppSettings["RefreshRate"]) * 1000;
                timRefresh.Enabled = true;
            }
        }
        #endregion Page loading

        #region Custom stuff

        /// <summary>
        /// Dispatches on the callback parameter string; any other parameter does nothing.
        /// </summary>
        protected void gvLogg_CustomCallback(object sender,
            ASPxGridViewCustomCallbackEventArgs e)
        {
            // The status comes from the currently checked view button, so a refresh follows the
            // user's last choice rather than the configured default.
            StemplingStatus _status = (StemplingStatus)GetbtnViewIndex(gvLogg);

            if (e.Parameters == "Getdata")
            {
                // Replaces the session copy so later postbacks bind the refreshed rows.
                Session["Data"] = GetWebLogg(ApiKey, _status);

                gvLogg.DataSource = Session["Data"];
                gvLogg.DataBind();
                SetLastUpdate();

                // The as-cast yields null when the session entry is missing or the earlier version
                // fetch failed, and that also triggers a new version check.
                ApkVersion appVersion = Session["appVersion"] as ApkVersion;
                if (appVersion == null || appVersion.NeedUpdate)
                    Session["appVersion"] = GetApkVersion(ApiKey);
            }
            else if (e.Parameters == "groupLocation")
            {
                // Clearing first leaves the location column as the only grouping.
                ClearAllGrouping();
                (gvLogg.Columns["Location"] as GridViewDataColumn).GroupBy();
                // Location groups open expanded, while employee groups below open collapsed.
                gvLogg.ExpandAll();
            }
            else if (e.Parameters == "groupEmployee")
            {
                ClearAllGrouping();
                (gvLogg.Columns["Name"] as GridViewDataColumn).GroupBy();
                gvLogg.CollapseAll();
            }
            else if (e.Parameters == "cleargroup")
            {
                ClearAllGrouping();
            }
        }

        /// <summary>
        /// Tar utgangspunkt i valgt knapp for å berekne nåværende status
        /// av visningen på siden.
        /// </summary>
        /// <param name="_id"></param>
        /// <returns></returns>
        private int GetStatus(int _id)
        {
            // Maps 1 to 1 and 2 to 0; every other value, including 0 and 3, maps to 2.
            if (_id == 1)
            {
                return 1;
            }
            else if (_id == 2)
            {
                return 0;
            }
            else
            {
                return 2;
            }
        }

        /// <summary>
        /// Returns 0 when btnVisStatus0 is checked, otherwise 1 when btnVisStatus1 is checked, and
        /// 2 in every other case, including when neither is checked.
        /// </summary>
        private int GetbtnViewIndex(ASPxGridView _grid)
        {
            ASPxButton btn0 = _grid.FindTitleTemplateControl("btnVisStatus0") as ASPxButton;
            ASPxButton btn1 = _grid.FindTitleTemplateControl("btnVisStatus1") as ASPxButton;

            if (btn0.Checked)
            {
                return 0;
            }
            else if (btn1.Checked)
            {
                return 1;
            }
            else
            {
                return 2;
            }
        }

        /// <summary>
        /// Takes the configured view number; values other than 1, 2 and 3 leave every button as it
        /// was.
        /// </summary>
        private void SetViewStatus(int _status)
        {
            if (_status == 1)
            {
                (gvLogg.FindTitleTemplateControl("btnVisStatus1") as ASPxButton).Checked = true;
            }
            else if (_status == 2)
            {
                (gvLogg.FindTitleTemplateControl("btnVisStatus0") as ASPxButton).Checked = true;
            }
            else if (_status == 3)
            {
                (gvLogg.FindTitleTemplateControl("btnVisStatus2") as ASPxButton).Checked = true;
            }
        }

        /// <summary>
        /// 1 clears grouping, 2 groups by location and 3 groups by employee name, each also
        /// checking its button; other values change nothing.
        /// </summary>
        private void SetGrouping(int _group)
        {
            if (_group == 1)
            {
                ClearAllGrouping();
                (gvLogg.FindTitleTemplateControl("btnGroupClear") as ASPxButton).Checked = true;
            }
            else if (_group == 2)
            {
                ClearAllGrouping();
                (gvLogg.Columns["Location"] as GridViewDataColumn).GroupBy();
                gvLogg.ExpandAll();
                (gvLogg.FindTitleTemplateControl("btnGroupLocation") as ASPxButton).Checked = true;
            }
            else if (_group == 3)
            {
                ClearAllGrouping();
                (gvLogg.Columns["Name"] as GridViewDataColumn).GroupBy();
                gvLogg.CollapseAll();
                (gvLogg.FindTitleTemplateControl("btnGroupEmployee") as ASPxButton).Checked = true;
            }
        }

        #endregion Custom stuff

        #region Button stuff
        /// <summary>
        /// Get weblog data for the selected status.
        /// Inn...Out...Alle.
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        private List<WebloggType> GetWebLogg(string apiKey, StemplingStatus status, string area = null)
        {
            RestClient _client = new RestClient(ServerUrl);
            RestRequest _request;

            // Inn and Udefinert (Alle) both use the Users endpoint; other statuses except Ut return
            // null with no request made.
            if (status == StemplingStatus.Inn || status == StemplingStatus.Udefinert)
            {
                _request = new RestRequest()
                {
                    Method = Method.GET,
                    RequestFormat = DataFormat.Json,
                    Resource = "api/{apiKey}/TimeClock/Users",
                };
                // Substituted into the {apiKey} placeholder of the resource path.
                _request.AddParameter("apiKey", apiKey, ParameterType.UrlSegment);
            }
            else if (status == StemplingStatus.Ut)
            {
                _request = new RestRequest()
                {
                    Method = Method.GET,
                    RequestFormat = DataFormat.Json,
                    Resource = "api/{apiKey}/TimeClock/ByStatus",
                };
                _request.AddParameter("apiKey", apiKey, ParameterType.UrlSegment);
                // Sends the numeric value of the enum as the status query parameter.
                _request.AddParameter("status", (int)status, ParameterType.QueryString);
            }
            else
            {
                return null;
            }

            try
            {
                // A non-OK status code falls through to the final null, and any exception from the
                // call, deserialization or row building returns null as well.
                IRestResponse response = _client.Execute(_request);
                if (response.StatusCode == HttpStatusCode.OK)
                {   
                    List<Employee> _result =
                        JsonConvert.DeserializeObject<List<Employee>>(response.Content);

                    // Employees with no log entries produce no rows at all, including no "not
                    // clocked in" row in CreateWebLog.
                    _result.RemoveAll(x => x.TimeClockLog.Count == 0);
                    return CreateWebLog(_result, status);
                }
            }
            catch
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Gets all staff that is clocked in that work day.
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        public List<CrewItem> GetCrewList(string apiKey, DateTime date)
        {
            // Returns one row per log entry for the given day, or null when the request fails or
            // returns a non-OK status.
            RestClient _client = new RestClient(ServerUrl);
            RestRequest _request = new RestRequest()
            {
                Method = Method.GET,
                RequestFormat = DataFormat.Json,
                Resource = "api/{apiKey}/TimeClock/CrewList",
            };

            // No zero padding, so month 3 and day 5 become "-3-5" after the year.
            string dateParameter = $"{date.Year}-{date.Month}-{date.Day}";

            _request.AddParameter("apiKey", apiKey, ParameterType.UrlSegment);
            _request.AddParameter("date", dateParameter, ParameterType.QueryString);
            try
            {
                IRestResponse response = _client.Execute(_request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    List<Employee> _result =
                        JsonConvert.DeserializeObject<List<Employee>>(response.Content);

                    // Row building is inside the try, so a timestamp that DateTime.Parse rejects
                    // makes the whole method return null.
                    return BuildCrewList(_result);
                }
            }
            catch { return null; }
            return null;
        }

        /// <summary>
        /// Every log entry of every employee becomes a row; entries are not filtered by status
        /// here.
        /// </summary>
        private List<CrewItem> BuildCrewList(List<Employee> users)
        {
            List<CrewItem> _data = new List<CrewItem>();

            foreach (var item in users)
            {
                foreach (var entry in item.TimeClockLog)
                {
                    // A birth date of 1899-12-30 is shown as "-/-", and an out-timestamp in year
                    // 1899 is shown as empty, meaning the entry has no clock-out.
                    CrewItem line = new CrewItem()
                    {
                        EmployeeNumber = item.EmployeeNumber,
                        Name = (item.Name == null ? "Slettet medarbeider" : item.Name),
                        EmployerName = item.EmployerName,
                        EmployerOrgNumber = item.EmployerOrgNumber,
                        BirthDate = item.BirthDate == new DateTime(1899, 12, 30) ? "-/-" : item.BirthDate.ToShortDateString(),
                        HMSCardNumber = item.HMSCardNumber,
                        TimestampInn = DateTime.Parse(entry.TimestampInn).ToString("dd.MM.yyyy - HH:mm"),
                        TimestampOut = (DateTime.Parse(entry.TimestampOut).Year != 1899) ? DateTime.Parse(entry.TimestampOut).ToString("dd.MM.yyyy - HH:mm") : String.Empty,
                    };

                    _data.Add(line);
                }
            }
            return _data;
        }

        /// <summary>
        /// Checks running std version and if its same as hosts std version.
        /// If false, then we need to _nagging_ the user to update.
        /// </summary>
        /// <returns></returns>
        private ApkVersion GetApkVersion(string apiKey)
        {
            // The version query is fixed inside the resource string, so the server is always asked
            // about version 0.0.0.
            RestClient _client = new RestClient(ServerUrl);
            RestRequest _request = new RestRequest()
            {
                Method = Method.GET,
                RequestFormat = DataFormat.Json,
                Resource = "api/{apiKey}/TimeClock/UpdateCheck?version=0.0.0",
            };
            _request.AddParameter("apiKey", apiKey, ParameterType.UrlSegment);
            try
            {
                IRestResponse response = _client.Execute(_request);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    ApkVersion _result =
                        JsonConvert.DeserializeObject<ApkVersion>(response.Content);
                    // Stamped with the local time of the fetch, since it is not taken from the
                    // response.
                    _result.LastUpdate = DateTime.Now;
                    return _result;
                }
            }
            catch
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Builds the weblog based on the employees' clock entries.
        /// </summary>
        /// <param name="_data"></param>
        /// <param name="_status"></param>
        /// <returns></returns>
        private List<WebloggType> CreateWebLog(List<Employee> _data, StemplingStatus _status)
        {
            // The counter runs across both passes, so Ids are unique and start at 1 within one
            // result.
            List<WebloggType> _result = new List<WebloggType>();
            int _counter = 0;

            // Get all employees that is not clocked in.
            // Status for these will be 0.
            foreach (var _item in _data)
            {
                int _eid = _item.EmployeeNumber;
                String _name = _item.Name;

                // A "not clocked in" row is added only when every entry has status 3 or every
                // entry has status 2: entries {2,2} or {3} give a row, {1,2} or {2,3} do not.
                if (_item.TimeClockLog.Where(x => !x.Status.Equals(3)).Count() > 0)
                {
                    // Employees that have entries with any status other
                    // than 2 (Utstemplet) are skipped here.
                    if (_item.TimeClockLog.Where(x => !x.Status.Equals(2)).Count() > 0)
                    {
                        continue;
                    }
                }
                WebloggType _line = new WebloggType()
                {
                    eId = _eid,
                    Name = _name,
                    Id = ++_counter,
                    Status = 0,
                };
                _result.Add(_line);
            }

            // Get all employees that is clocked in or clocked out
            // from their work.
            foreach (var _item in _data)
            {
                int _eid = _item.EmployeeNumber;
                String _name = _item.Name;

                // The second pass adds one row per entry whose status is not 3.
                foreach (var stemplingsrad in _item.TimeClockLog.Where(x => x.Status != 3))
                {
                    WebloggType _line = new WebloggType
                    {
                        Id = ++_counter,
                        eId = _eid,
                        Name = _name,
                        TimestampInn = DateTime.Parse(stemplingsrad.TimestampInn).ToString("dd.MM.yyyy - HH:mm"),
                        Status = stemplingsrad.Status,
                        OrderNo = stemplingsrad.PrevOrder,
                        TaskNo = stemplingsrad.PrevTask,
                        Location = stemplingsrad.Location,
                        Eksternal = stemplingsrad.External,
                    };

                    // Eksterne medarbeidere som er stemplet inn får egen status.
                    if (_line.Status == 1 & _line.Eksternal)
                    {
                        // Status 3 entries were excluded above, so a 3 in the result can only mean
                        // an external employee who is clocked in.
                        _line.Status = 3;
                    }
                    _result.Add(_line);
                }

            }

            // Filtering result based on selected view status.
            if (_status == StemplingStatus.Inn)
            {
                // The "in" view keeps clocked-in rows, both internal (1) and external (3).
                _result.RemoveAll(x => x.Status != 1 & x.Status != 3);
            }
            if (_status == StemplingStatus.Ut)
            {
                // The "out" view drops only the status 0 rows from the first pass; the Udefinert
                // view keeps every row.
                _result.RemoveAll(x => x.Status.Equals(0));
            }

            // Sortert på navn og status.
            Session["LastUpdate"] =
                string.Format("Sist oppdatert Kl: {0}", DateTime.Now.ToLongTimeString());
            // The session timestamp set just above is written even when the list is empty.
            return _result.OrderBy(x => x.Name).ThenBy(x => x.Status).ToList();
        }

        /// <summary>
        /// Clears all grouping columns, those set by the default grouping included.
        /// </summary>
        private void ClearAllGrouping()
        {
            // Setting GroupIndex to -1 ungroups a column, and this is done for each currently
            // grouped column.
            foreach (GridViewDataColumn column in gvLogg.GetGroupedColumns())
            {
                column.GroupIndex = -1;
            }
        }

        /// <summary>
        /// Writes the same text that CreateWebLog stores in Session["LastUpdate"], but into the
        /// footer text box; nothing happens when the footer has no lblStatus box.
        /// </summary>
        private void SetLastUpdate()
        {
            ASPxTextBox label =
                gvLogg.FindFooterRowTemplateControl("lblStatus") as ASPxTextBox;
            if (label != null)
            {
                label.Text =
                    string.Format("Sist oppdatert Kl: {0}", DateTime.Now.ToLongTimeString());
            }
        }

        #endregion Button stuff

        protected void btnPrint_Click(object sender, EventArgs e)
        {
            // Leaves this page without fetching anything.
            Response.Redirect("ReportPage.aspx");
        }

        /// <summary>
        /// Group rows whose Location value is null get a fixed caption instead of an empty group
        /// header.
        /// </summary>
        protected void gvLogg_CustomGroupDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "Location" && e.Value == null)
            {
                e.DisplayText = "Ikke pålogget";
            }
        }

        /// <summary>
        /// Uses the date chosen in the popup, which Page_Load sets to the current time on first
        /// load.
        /// </summary>
        protected void popCrewListDate_WindowCallback(object source, PopupWindowCallbackArgs e)
        {
            // Export Crew list   
            DateTime date = dteCrewListDate.Date;
            // Holds null when the crew list fetch fails.
            Session["Crewlist"] = GetCrewList(ApiKey, date);
            Session["CrewlistDate"] = date.ToShortDateString();
            // Custom client property that the page script can read after the callback.
            popCrewListDate.JSProperties["cp_redirect"] = true;
        }
    }
}
