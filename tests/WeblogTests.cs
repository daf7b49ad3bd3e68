using System.Text.RegularExpressions;
using Xunit;

namespace Stemplingsur_Weblogg.Tests;

/// <summary>
/// What a user does on the weblog page and its reports, over HTTP against the site and the API
/// stand-in's data file (stubs/TimeClockApi/timeclock.json) that run.sh starts; Web.config gives view
/// Alle and no grouping.
/// </summary>
public class WeblogTests
{
    /// <summary>
    /// Each entry is name|status in the page's sort order; the two entries with an empty name come
    /// first.
    /// </summary>
    static readonly string[] All = { "|0", "|2", "Kari Nordmann|1", "Lise Berg|0", "Ola Hansen|0", "Ola Hansen|2", "Per Ekstern|3" };

    [Fact]
    public async Task FirstLoadShowsTheDefaultViewSortedWithItsButtonsAndFooter()
    {
        string page = await new Site().Get("Default.aspx");

        Assert.Equal(All, Site.Rows(page));
        Assert.True(Site.IsChecked(page, "btnVisStatus0"));
        Assert.True(Site.IsChecked(page, "btnGroupClear"));
        Assert.Matches("Sist oppdatert Kl: \\d", page);
        Assert.Contains("Android versjon : 1.2.3", page);
    }

    [Fact]
    public async Task SwitchingViewRefetchesWithTheRulesOfThatView()
    {
        var site = new Site();
        string page = await site.Check(await site.Get("Default.aspx"), "btnVisStatus1");
        Assert.Equal(new[] { "Kari Nordmann|1", "Per Ekstern|3" }, Site.Rows(page));
        Assert.True(Site.IsChecked(page, "btnVisStatus1"));

        page = await site.Check(page, "btnVisStatus2");
        Assert.Equal(new[] { "|2", "Ola Hansen|2" }, Site.Rows(page));

        page = await site.Check(page, "btnVisStatus0");
        Assert.Equal(All, Site.Rows(page));
    }

    [Fact]
    public async Task GroupingIsKeptAcrossRefreshesUntilCleared()
    {
        var site = new Site();
        string page = await site.Check(await site.Get("Default.aspx"), "btnGroupLocation");
        // The stub grid orders groups by their raw value, not by the text that
        // CustomGroupDisplayText sets, so "Ikke pålogget" can come ahead of "Bergen".
        string[] byLocation = { "Posisjon: Ikke pålogget (4)", "Posisjon: Bergen (1)", "Posisjon: Os (2)" };
        Assert.Equal(byLocation, Site.Groups(page));
        // All seven data rows render under the location groups, so that grouping leaves the groups
        // expanded; grouping by employee below renders none.
        Assert.Equal(7, Site.Rows(page).Length);

        page = await site.Check(page, "btnVisStatus0");
        Assert.Equal(byLocation, Site.Groups(page));
        Assert.True(Site.IsChecked(page, "btnGroupLocation"));

        page = await site.Check(page, "btnGroupEmployee");
        // The two entries without a name fall into one group whose display text is empty, hence
        // the double space.
        Assert.Equal(new[] { "Navn:  (2)", "Navn: Kari Nordmann (1)", "Navn: Lise Berg (1)", "Navn: Ola Hansen (2)", "Navn: Per Ekstern (1)" }, Site.Groups(page));
        Assert.Empty(Site.Rows(page));

        page = await site.Check(page, "btnGroupClear");
        Assert.Empty(Site.Groups(page));
        Assert.Equal(All, Site.Rows(page));
    }

    [Fact]
    public async Task TheTimerRefreshesTheGridEveryRefreshRate()
    {
        var site = new Site();
        string page = await site.Get("Default.aspx");
        var timer = Regex.Match(page, "setInterval\\(function\\(\\)\\{.*?(\\w+)\\.PerformCallback\\('(\\w+)'\\).*\\},(\\d+)\\)");
        Assert.Equal(("gvLogg", "Getdata", "30000"), (timer.Groups[1].Value, timer.Groups[2].Value, timer.Groups[3].Value));

        string status = Regex.Match(page, "lblStatus\" value=\"([^\"]*)\"").Groups[1].Value;
        // Waits over a second so that a status showing the fetch time to the second cannot match
        // the one read before the callback.
        await Task.Delay(1100);
        page = await site.PostBack(page, ("__EVENTTARGET", "gvLogg"), ("__EVENTARGUMENT", "Getdata"));
        Assert.NotEqual(status, Regex.Match(page, "lblStatus\" value=\"([^\"]*)\"").Groups[1].Value);
        Assert.Equal(All, Site.Rows(page));
    }

    [Fact]
    public async Task CrewListOfADayHasARowPerClockEntry()
    {
        var site = new Site();
        await CrewListCallback(site, "2026-12-10");

        // The report URL carries no date, so the same Site, with its cookies, must make both the
        // popup callback and this request.
        string[] rows = Site.Report(await site.Get("ReportPage.aspx?report=crewlist"), "DetailBand");
        Assert.Equal(4, rows.Length);
        // Fields are joined by "|". The first row fixes the dd.MM.yyyy date formats and ends with
        // an empty last field, the Ut column.
        Assert.StartsWith("101|Kari Nordmann|Bygg AS|912345678|12.04.1985|HMS-101|10.12.2026 - 07", rows[0]);
        Assert.EndsWith("|", rows[0]);
        Assert.Contains("|-/-|", rows[2]);
        Assert.StartsWith("105|Slettet medarbeider|", rows[3]);
    }

    [Fact]
    public async Task PrintShowsTheLogReportOfTheRowsOnThePage()
    {
        var site = new Site();
        string page = await site.Check(await site.Get("Default.aspx"), "btnVisStatus1");
        string report = await site.PostBack(page, ("title$btnPrint", "Skriv ut"));

        Assert.Equal("/ReportPage.aspx", site.Url);
        Assert.Equal(new[] { "Stemplingslogg" }, Site.Report(report, "ReportHeaderBand"));
        // Only name and status, the first two report columns, are compared.
        Assert.Equal(new[] { "Kari Nordmann|1", "Per Ekstern|3" }, Site.Report(report, "DetailBand").Select(r => string.Join("|", r.Split('|').Take(2))));
    }

    /// <summary>Run by run.sh after it has stopped the API stand-in.</summary>
    [Fact, Trait("Category", "ApiDown")]
    public async Task WithTheApiDownThePageAndReportsOpenEmpty()
    {
        var site = new Site();
        Assert.Empty(Site.Rows(await site.Get("Default.aspx")));
        Assert.Empty(Site.Report(await site.Get("ReportPage.aspx"), "DetailBand"));

        await CrewListCallback(site, "2026-12-10");
        string crewList = await site.Get("ReportPage.aspx?report=crewlist");
        Assert.Equal(new[] { "Mannskapsliste 10.12.2026" }, Site.Report(crewList, "ReportHeaderBand"));
        Assert.Empty(Site.Report(crewList, "DetailBand"));
    }

    /// <summary>Picks a date in the popup and presses OK: the popup's callback, then its redirect.</summary>
    static async Task CrewListCallback(Site site, string date)
    {
        string page = await site.Get("Default.aspx");
        Assert.Contains("popCrewListDate.PerformCallback(&#39;&#39;)", page);
        page = await site.PostBack(page, ("dteCrewListDate", date), ("__EVENTTARGET", "popCrewListDate"), ("__EVENTARGUMENT", ""));
        // The OK callback answers with the cp_redirect JS property and a script that opens the
        // crew list report.
        Assert.Contains("\"cp_redirect\":true", page);
        Assert.Contains("window.location.href = 'ReportPage.aspx?report=crewlist'", page);
    }
}
