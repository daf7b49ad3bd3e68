using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Stemplingsur_Weblogg.Tests;

/// <summary>
/// A browser's session with the site that run.sh serves: it posts forms back as the page's script does.
/// </summary>
class Site
{
    readonly HttpClient client = new(new HttpClientHandler { CookieContainer = new CookieContainer() })
    {
        BaseAddress = new Uri("http://127.0.0.1:8080/")
    };

    public string Url { get; private set; }

    public async Task<string> Get(string path)
    {
        return await Read(await client.GetAsync(path));
    }

    /// <summary>Posts the form of Default.aspx: its hidden, date and checked inputs, then the fields given.</summary>
    public async Task<string> PostBack(string page, params (string Name, string Value)[] fields)
    {
        var form = new Dictionary<string, string>();
        foreach (Match input in Regex.Matches(page, "<input [^>]*>"))
        {
            var attributes = Regex.Matches(input.Value, "(\\w+)=\"([^\"]*)\"").ToDictionary(a => a.Groups[1].Value, a => WebUtility.HtmlDecode(a.Groups[2].Value));
            if (attributes.ContainsKey("name") && (attributes["type"] is "hidden" or "date" || input.Value.Contains(" checked")))
                form[attributes["name"]] = attributes.GetValueOrDefault("value", "");
        }
        foreach (var (name, value) in fields)
            form[name] = value;
        return await Read(await client.PostAsync("Default.aspx", new FormUrlEncodedContent(form)));
    }

    async Task<string> Read(HttpResponseMessage response)
    {
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Url = response.RequestMessage.RequestUri.AbsolutePath;
        return await response.Content.ReadAsStringAsync();
    }

    /// <summary>Checks a title button, as a click does, and performs the grid callback of its handler.</summary>
    public Task<string> Check(string page, string buttonId)
    {
        var radio = Regex.Match(page, $"<input type=\"radio\" id=\"\\w*{buttonId}\" name=\"(\\w+)\" value=\"([^\"]+)\"[^>]*gvLogg\\.PerformCallback\\(&#39;(\\w+)&#39;\\)");
        Assert.True(radio.Success, buttonId);
        return PostBack(page, (radio.Groups[1].Value, radio.Groups[2].Value), ("__EVENTTARGET", "gvLogg"), ("__EVENTARGUMENT", radio.Groups[3].Value));
    }

    public static bool IsChecked(string page, string buttonId)
    {
        return Regex.IsMatch(page, $"id=\"\\w*{buttonId}\"[^>]* checked");
    }

    /// <summary>The grid's data rows as "name|status".</summary>
    public static string[] Rows(string page)
    {
        return Regex.Matches(page, "<tr class=\"row\"><td>(.*?)</td><td>(.*?)</td>").Select(m => m.Groups[1].Value + "|" + m.Groups[2].Value).ToArray();
    }

    public static string[] Groups(string page)
    {
        return Regex.Matches(page, "<tr class=\"group\"><td [^>]*>(.*?)</td>").Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToArray();
    }

    /// <summary>The report's lines of one band, each as its fields joined by "|".</summary>
    public static string[] Report(string page, string band)
    {
        return Regex.Matches(page, $"<div class=\"{band}\">(.*?)</div>").Select(m => string.Join("|",
            Regex.Matches(m.Groups[1].Value, "<span[^>]*>(.*?)</span>").Select(s => WebUtility.HtmlDecode(s.Groups[1].Value)))).ToArray();
    }
}
