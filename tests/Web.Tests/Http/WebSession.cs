/*
 * Acts as a browser against the running site for page tests. Each loaded page's form is scraped
 * into a list of posted name/value pairs. Tests overwrite entries by control ID, and a click or
 * postback sends the list back to the form's action with __EVENTTARGET and __EVENTARGUMENT. Load
 * replaces the HTML, field list and action on every response, so Set and SetFile must follow the
 * Get of the page they target and come before the click that posts it. Sessions made by Tab share
 * one CookieContainer, so they share the sign-in and the server session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace Web.Tests.Http
{
    // Drives the running site like a browser: GET, fill fields by control ID, post back with the page's
    // hidden state and the clicked control, follow redirects, keep the session cookie.
    public class WebSession : IDisposable
    {
        /// <summary>
        /// Detailed derives its port from this one: 8080 here gives 8081 there.
        /// </summary>
        public const string BaseUrl = "http://127.0.0.1:8080/";
        private readonly HttpClient client;
        private readonly CookieContainer cookies;
        /// <summary>
        /// A list rather than a dictionary, so a name can occur more than once as scraped; Set
        /// removes every entry of its name before adding.
        /// </summary>
        private List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Keyed by posted field name, holding file name and bytes; emptied by every Post.
        /// </summary>
        private readonly Dictionary<string, Tuple<string, byte[]>> files = new Dictionary<string, Tuple<string, byte[]>>();
        /// <summary>
        /// The last loaded page's form action, resolved against Url when posting.
        /// </summary>
        private string action;

        public string Html { get; private set; }
        public Uri Url { get; private set; }
        public HttpResponseMessage Response { get; private set; }

        public WebSession() : this(new CookieContainer())
        {
        }

        private WebSession(CookieContainer cookies)
        {
            this.cookies = cookies;
            // The handler follows redirects, so Url ends at the final page after a login or a
            // redirecting save; requests time out after three minutes.
            client = new HttpClient(new HttpClientHandler { CookieContainer = cookies, AllowAutoRedirect = true }) { Timeout = TimeSpan.FromMinutes(3) };
        }

        // A session signed in as the given user (the seed's administrator by default), on Home.
        public static WebSession SignIn(string user = "admin", string password = "Admin@123")
        {
            WebSession s = new WebSession();
            // The login page must be loaded first, so Set can find the fields' posted names and
            // Click can see btnLogin as a submit button.
            s.Get("Account/Login.aspx");
            s.Set("txtUsername", user).Set("txtPassword", password).Click("btnLogin");
            return s;
        }

        // Another tab of the same browser: the same cookies, a page of its own.
        public WebSession Tab()
        {
            // The new session has no Html yet, so it must Get a page before Set or Click.
            return new WebSession(cookies);
        }

        // Drops the server session's cookie and keeps the sign-in cookie, as when the session has expired.
        public WebSession ExpireSession()
        {
            // Only cookies for BaseUrl are looked at; the sign-in cookie, having another name, is
            // left as it is.
            foreach (Cookie c in cookies.GetCookies(new Uri(BaseUrl)))
                if (c.Name == "ASP.NET_SessionId")
                    c.Expired = true;
            return this;
        }

        // The page on the site's second port, where an error shows its details instead of ErrorPage (whose
        // master sends a user without session to the login page too).
        public static string Detailed(string path)
        {
            return new Uri(new UriBuilder(BaseUrl) { Port = new Uri(BaseUrl).Port + 1 }.Uri, path).ToString();
        }

        public WebSession Get(string path)
        {
            // Blocks on .Result to keep the API synchronous; Load then replaces all page state.
            return Load(client.GetAsync(new Uri(new Uri(BaseUrl), path)).Result);
        }

        // Sets a field by control ID; its posted name ends with "$id".
        public WebSession Set(string id, string value)
        {
            // Name throws when no field on the current page has this ID, so a misspelt ID fails at
            // once instead of posting nothing.
            string name = Name(id);
            fields.RemoveAll(f => f.Key == name);
            // A null value leaves the field out of the post, which is how a test clears a
            // checkbox.
            if (value != null)
                fields.Add(new KeyValuePair<string, string>(name, value));
            return this;
        }

        public string Value(string id)
        {
            // Returns the scraped or set value, or null when the field is not posted.
            string name = Name(id);
            return fields.Where(f => f.Key == name).Select(f => f.Value).FirstOrDefault();
        }

        public WebSession SetFile(string id, string fileName, byte[] data)
        {
            // The type and name attributes may come in either order, so two patterns are tried;
            // the name only has to contain the ID.
            Match m = Regex.Match(Html, "<input[^>]*type=\"file\"[^>]*name=\"([^\"]*" + Regex.Escape(id) + "[^\"]*)\"");
            if (!m.Success)
                m = Regex.Match(Html, "<input[^>]*name=\"([^\"]*" + Regex.Escape(id) + "[^\"]*)\"[^>]*type=\"file\"");
            Assert(m.Success, "no file field " + id);
            // The name is HTML-decoded so it matches the posted field name.
            files[WebUtility.HtmlDecode(m.Groups[1].Value)] = Tuple.Create(fileName, data);
            return this;
        }

        // Clicks a control by ID: a submit button posts its name, anything else posts back through __doPostBack.
        public WebSession Click(string id, string argument = "")
        {
            // Not required, since a control posting through __doPostBack may have no name
            // attribute.
            string name = Name(id, false);
            // Submit, image or button elements post their own name and value as the extra pair,
            // and __EVENTTARGET stays empty.
            if (name != null && Regex.IsMatch(Html, "<input[^>]*type=\"(submit|image)\"[^>]*name=\"" + Regex.Escape(name) + "\"|<input[^>]*name=\"" + Regex.Escape(name) + "\"[^>]*type=\"(submit|image)\"|<button[^>]*name=\"" + Regex.Escape(name) + "\""))
                return Post(name, null, new KeyValuePair<string, string>(name, ButtonValue(name)));
            // Finds __doPostBack calls with plain, backslash-escaped or &#39; quotes and keeps the
            // first target that equals the ID or ends with $ID, so in a grid the first matching
            // row wins.
            Match m = Regex.Matches(Html, "__doPostBack\\((?:\\\\?'|\\\\?&#39;)([^'&\\\\]*" + Regex.Escape(id) + ")(?:\\\\?'|\\\\?&#39;)").Cast<Match>().FirstOrDefault(x => x.Groups[1].Value.EndsWith("$" + id) || x.Groups[1].Value == id);
            Assert(m != null, "no control " + id + " to click");
            return PostBack(m.Groups[1].Value, argument);
        }

        // Posts back with the given event target (a UniqueID) and argument.
        public WebSession PostBack(string target, string argument = "")
        {
            // The target is a UniqueID; the argument goes out as the extra __EVENTARGUMENT pair.
            return Post(null, target, new KeyValuePair<string, string>("__EVENTARGUMENT", argument));
        }

        private WebSession Post(string button, string target, KeyValuePair<string, string> extra)
        {
            // Scraped event fields are dropped so each post carries exactly one __EVENTTARGET and
            // one __EVENTARGUMENT, set below.
            List<KeyValuePair<string, string>> posted = fields.Where(f => f.Key != "__EVENTTARGET" && f.Key != "__EVENTARGUMENT").ToList();
            posted.Add(new KeyValuePair<string, string>("__EVENTTARGET", target ?? ""));
            // A button click still gets an empty __EVENTARGUMENT, so both event fields are always
            // present.
            if (extra.Key != "__EVENTARGUMENT")
                posted.Add(new KeyValuePair<string, string>("__EVENTARGUMENT", ""));
            posted.Add(extra);
            HttpContent content;
            // Multipart when a file is queued or the form declares multipart encoding; URL
            // encoding otherwise.
            if (files.Count > 0 || Regex.IsMatch(Html, "enctype=\"multipart/form-data\""))
            {
                MultipartFormDataContent multipart = new MultipartFormDataContent();
                // Names and file names are wrapped in quotes for the Content-Disposition header.
                foreach (KeyValuePair<string, string> f in posted)
                    multipart.Add(new StringContent(f.Value), "\"" + f.Key + "\"");
                foreach (KeyValuePair<string, Tuple<string, byte[]>> f in files)
                    multipart.Add(new ByteArrayContent(f.Value.Item2), "\"" + f.Key + "\"", "\"" + f.Value.Item1 + "\"");
                content = multipart;
            }
            else
                content = new FormUrlEncodedContent(posted);
            // Files go out with one post only; a later click sends none unless SetFile is called
            // again.
            files.Clear();
            // The action is resolved against the current URL, so a relative action such as
            // ./Users.aspx stays in the same folder.
            return Load(client.PostAsync(new Uri(Url, action), content).Result);
        }

        private WebSession Load(HttpResponseMessage response)
        {
            Response = response;
            // After redirects this is the final URL, which tests read to see where a post landed.
            Url = response.RequestMessage.RequestUri;
            Html = response.Content.ReadAsStringAsync().Result;
            Match form = Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"");
            // A page without a form posts to its own URL.
            action = form.Success ? WebUtility.HtmlDecode(form.Groups[1].Value) : Url.ToString();
            // Fields start fresh from each page, so values set before a request never carry into
            // the next one.
            fields = new List<KeyValuePair<string, string>>();
            foreach (Match m in Regex.Matches(Html, "<input\\b[^>]*>", RegexOptions.IgnoreCase))
            {
                string tag = m.Value, name = Attr(tag, "name"), type = (Attr(tag, "type") ?? "text").ToLowerInvariant();
                // Buttons and file inputs are never scraped: buttons are posted only when clicked,
                // and files only through SetFile.
                if (name == null || type == "submit" || type == "button" || type == "image" || type == "file" || type == "reset")
                    continue;
                // Unchecked boxes and radios are left out; a checked one without a value posts
                // "on".
                if ((type == "checkbox" || type == "radio") && !Regex.IsMatch(tag, "\\bchecked\\b"))
                    continue;
                fields.Add(new KeyValuePair<string, string>(name, Attr(tag, "value") ?? (type == "checkbox" || type == "radio" ? "on" : "")));
            }
            // A line break right after the opening tag is dropped before the content is decoded.
            foreach (Match m in Regex.Matches(Html, "<textarea\\b([^>]*)>(.*?)</textarea>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
                if (Attr(m.Groups[1].Value, "name") != null)
                    fields.Add(new KeyValuePair<string, string>(Attr(m.Groups[1].Value, "name"), WebUtility.HtmlDecode(m.Groups[2].Value.TrimStart('\r', '\n'))));
            foreach (Match m in Regex.Matches(Html, "<select\\b([^>]*)>(.*?)</select>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            {
                string name = Attr(m.Groups[1].Value, "name");
                MatchCollection options = Regex.Matches(m.Groups[2].Value, "<option\\b[^>]*>", RegexOptions.IgnoreCase);
                // Posts the first option marked selected, else the first option; a select with no
                // options posts nothing.
                Match selected = options.Cast<Match>().FirstOrDefault(o => Regex.IsMatch(o.Value, "\\bselected\\b")) ?? options.Cast<Match>().FirstOrDefault();
                if (name != null && selected != null)
                    fields.Add(new KeyValuePair<string, string>(name, Attr(selected.Value, "value") ?? ""));
            }
            return this;
        }

        private string ButtonValue(string name)
        {
            Match m = Regex.Match(Html, "<input[^>]*name=\"" + Regex.Escape(name) + "\"[^>]*>");
            // Only <input> tags are searched, so a <button> or an input without a value posts "".
            return m.Success ? (Attr(m.Value, "value") ?? "") : "";
        }

        private string Name(string id, bool required = true)
        {
            // Scans every name attribute on the page, so when an ID occurs in several rows the
            // first in document order wins.
            IEnumerable<string> names = Regex.Matches(Html, "name=\"([^\"]+)\"").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[1].Value));
            // An ID matches a name equal to it or ending in $ID: txtUserName matches
            // ctl00$Con1$txtUserName.
            string name = names.FirstOrDefault(n => n == id || n.EndsWith("$" + id));
            Assert(name != null || !required, "no field " + id + " on " + Url);
            return name;
        }

        private static string Attr(string tag, string attr)
        {
            // The leading \s keeps data-name= from matching name=; only double-quoted values are
            // found.
            Match m = Regex.Match(tag, "\\s" + attr + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        private static void Assert(bool condition, string message)
        {
            // Navigation failures surface as InvalidOperationException rather than as xUnit
            // assertion failures.
            if (!condition)
                throw new InvalidOperationException(message);
        }

        public void Dispose()
        {
            // Disposing one tab's client leaves the shared CookieContainer usable by the others.
            client.Dispose();
        }
    }
}
