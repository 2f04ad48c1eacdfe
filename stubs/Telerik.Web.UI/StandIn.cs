// Stand-in for the Telerik ASP.NET AJAX controls (assembly Telerik.Web.UI).
// The pages were written against Telerik's commercial control library, which no package registry
// serves, so this project supplies its own small replacement, written from how the pages use each
// member. It is not Telerik code: the controls render plain HTML with a little inline script and work
// by ordinary ASP.NET postbacks (IPostBackDataHandler / IPostBackEventHandler, ViewState), under
// Mono's System.Web as well as .NET's. Only the members the pages call, plus the properties their
// markup needs, exist.
//
// Files: StandIn.cs (this file: shared client script, RadAjaxManager, RadScriptManager, RadCodeBlock,
// RadAjaxLoadingPanel, RadWindowManager, RadWindow), Inputs.cs (RadComboBox, RadButton,
// RadNumericTextBox, RadDatePicker, RadAsyncUpload), RadGrid.cs (RadGrid and its items and columns).
//
// Client-side API (plain global functions, defined once per page by any of these controls):
//   radopen(url, name)      shows the RadWindow whose server ID is `name` (a window is created on the
//                           fly when none has that name), navigates its iframe to `url` (or to its
//                           NavigateUrl when url is null/empty) and returns the window object.
//   GetRadWindowByName(name) the window object of RadWindow `name`, or null.
//   GetRadWindow()          inside a page shown in a window's iframe: the window object hosting it
//                           (null when the page is not in a window). Typical closeWin():
//                           function closeWin() { var w = GetRadWindow(); if (w) w.close(); }
//   window object           .show(), .close([arg]) (hides it, blanks its iframe, then calls the
//                           window's OnClientClose function, if any, as fn(window, arg)),
//                           .setUrl(url), .get_contentFrame(), .name, .element (the outer div),
//                           .BrowserWindow (the opener's `window`, e.g. to reach its hidden fields).
//   radAjaxRequest(arg)     posts the page back to the RadAjaxManager (the content page's own one if it
//                           has one, else the master's), which raises AjaxRequest with e.Argument = arg.
//                           Also reachable as document.getElementById('<%= RadAjaxManager1.ClientID %>').ajaxRequest(arg).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>Registers the one shared script and style block of the stand-in controls.</summary>
    internal static class StandInScript
    {
        const string Css =
            ".rw-overlay{display:none;position:fixed;left:0;top:0;right:0;bottom:0;z-index:3000;background:rgba(0,0,0,.3)}" +
            ".rw-box{position:absolute;left:50%;top:50%;transform:translate(-50%,-50%);background:#fff;border:1px solid #888;" +
            "box-shadow:0 2px 12px rgba(0,0,0,.4);display:flex;flex-direction:column;max-width:96vw;max-height:94vh}" +
            ".rw-title{padding:4px 8px;background:#e8e8e8;display:flex;font-weight:bold}.rw-title span{flex:1}" +
            ".rw-title a{text-decoration:none;color:#333;padding:0 4px}.rw-body{flex:1;overflow:auto;min-height:0}" +
            ".rw-body iframe{border:0;width:100%;height:100%;display:block}" +
            ".rg-table{border-collapse:collapse;width:100%}.rg-table th,.rg-table td{border:1px solid #ccc;padding:3px 5px}" +
            ".rg-table th{background:#eee;text-align:left}.rg-alt{background:#f7f7f7}.rg-group td{background:#e4e8f0;font-weight:bold}" +
            ".rg-pager td{background:#f0f0f0}.rg-pager a{margin:0 3px}";

        const string Script = @"(function(){
if(window.radopen)return;
function Win(el){this.element=el;this.name=el.getAttribute('data-radwindow');this.BrowserWindow=window;
var f=el.getElementsByTagName('iframe');this.frame=f.length?f[0]:null;if(this.frame)this.frame.radWindow=this;el.radWindow=this;}
Win.prototype.show=function(){this.element.style.display='block';return this;};
Win.prototype.setUrl=function(u){if(this.frame&&u)this.frame.src=u;return this;};
Win.prototype.get_contentFrame=function(){return this.frame;};
Win.prototype.close=function(arg){this.element.style.display='none';if(this.frame)this.frame.src='about:blank';
var cb=this.element.getAttribute('data-onclose');if(cb&&typeof window[cb]==='function')window[cb](this,arg);};
function find(n){var l=document.querySelectorAll('[data-radwindow]');for(var i=0;i<l.length;i++){if(l[i].getAttribute('data-radwindow')===n||l[i].id===n)return l[i];}return null;}
var seq=0;
function create(n){var d=document.createElement('div');d.className='rw-overlay';d.setAttribute('data-radwindow',n);
d.innerHTML='<div class=""rw-box"" style=""width:640px;height:480px""><div class=""rw-title""><span></span><a href=""#"" title=""Close"">&#215;</a></div><div class=""rw-body""><iframe name=""'+n+'"" src=""about:blank""></iframe></div></div>';
d.getElementsByTagName('a')[0].onclick=function(){d.radWindow.close();return false;};
(document.forms[0]||document.body).appendChild(d);return d;}
window.GetRadWindowByName=function(n){var el=find(n);return el?(el.radWindow||new Win(el)):null;};
window.radopen=function(url,name){var el=name?find(name):null;if(!el)el=create(name||('RadWindow'+(++seq)));
var w=el.radWindow||new Win(el);w.show();w.setUrl(url||el.getAttribute('data-url'));return w;};
window.GetRadWindow=function(){try{var f=window.frameElement;return f&&f.radWindow?f.radWindow:null;}catch(e){return null;}};
})();";

        public static void Register(Page page)
        {
            if (page == null) return;
            page.ClientScript.RegisterClientScriptBlock(typeof(StandInScript), "standin",
                "<style type=\"text/css\">" + Css + "</style>\n<script type=\"text/javascript\">\n" + Script + "\n</script>\n", false);
        }

        /// <summary>Adds a script statement to a control's own client handler attribute, keeping the markup's.</summary>
        public static void MergeHandler(System.Web.UI.AttributeCollection attributes, string name, string script)
        {
            if (string.IsNullOrEmpty(script)) return;
            string own = attributes[name];
            attributes[name] = string.IsNullOrEmpty(own) ? script : own.TrimEnd().TrimEnd(';') + ";" + script;
        }

        /// <summary>Calls the client function named in markup (e.g. OnClientClicked="fn") as fn(element, {}).</summary>
        public static string CallClient(string functionName)
        {
            if (string.IsNullOrEmpty(functionName)) return null;
            return "if(typeof window['" + functionName + "']==='function')window['" + functionName + "'](this,{});";
        }
    }

    public delegate void AjaxRequestEventHandler(object sender, AjaxRequestEventArgs e);

    public class AjaxRequestEventArgs : EventArgs
    {
        public AjaxRequestEventArgs(string argument) { Argument = argument; }
        public string Argument { get; private set; }
    }

    /// <summary>
    /// Raises AjaxRequest when the page's script calls radAjaxRequest(arg) (an ordinary postback), and
    /// emits ResponseScripts as startup scripts of the response. Renders only a hidden marker element.
    /// </summary>
    [ParseChildren(true), PersistChildren(false)]
    public class RadAjaxManager : WebControl, IPostBackEventHandler
    {
        readonly List<string> responseScripts = new List<string>();
        string postBackCall;

        public event AjaxRequestEventHandler AjaxRequest;

        /// <summary>Scripts run in the browser once the response has loaded.</summary>
        public List<string> ResponseScripts { get { return responseScripts; } }

        /// <summary>The page's own manager if it has one, else the one on its master page (or null).</summary>
        public static RadAjaxManager GetCurrent(Page page)
        {
            if (page == null) return null;
            RadAjaxManager first = null;
            foreach (RadAjaxManager m in FindAll(page))
            {
                if (m.TemplateControl == page) return m;
                if (first == null) first = m;
            }
            return first;
        }

        static IEnumerable<RadAjaxManager> FindAll(Control root)
        {
            foreach (Control c in root.Controls)
            {
                var m = c as RadAjaxManager;
                if (m != null) yield return m;
                if (c.HasControls())
                    foreach (RadAjaxManager inner in FindAll(c)) yield return inner;
            }
        }

        protected virtual void OnAjaxRequest(AjaxRequestEventArgs e)
        {
            if (AjaxRequest != null) AjaxRequest(this, e);
        }

        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            OnAjaxRequest(new AjaxRequestEventArgs(eventArgument ?? ""));
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (Page != null) Page.PreRenderComplete += RegisterResponseScripts;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            StandInScript.Register(Page);
            postBackCall = Page.ClientScript.GetPostBackEventReference(this, "__ARG__").Replace("'__ARG__'", "(a==null?'':String(a))");
            if (GetCurrent(Page) == this)
                Page.ClientScript.RegisterClientScriptBlock(typeof(RadAjaxManager), "radAjaxRequest",
                    "window.radAjaxRequest=function(a){" + postBackCall + ";};", true);
        }

        void RegisterResponseScripts(object sender, EventArgs e)
        {
            if (responseScripts.Count == 0) return;
            var sb = new StringBuilder();
            foreach (string s in responseScripts) sb.Append(s).Append('\n');
            Page.ClientScript.RegisterStartupScript(typeof(RadAjaxManager), "responseScripts:" + UniqueID, sb.ToString(), true);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<span id=\"" + ClientID + "\" style=\"display:none\"></span>");
            writer.Write("<script type=\"text/javascript\">document.getElementById('" + ClientID +
                "').ajaxRequest=function(a){" + postBackCall + ";};</script>");
        }
    }

    /// <summary>The page's ScriptManager; also brings the stand-in's shared client script.</summary>
    public class RadScriptManager : ScriptManager
    {
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            StandInScript.Register(Page);
        }
    }

    /// <summary>A plain container: renders its content (code blocks included) as written.</summary>
    [ParseChildren(false), PersistChildren(true)]
    public class RadCodeBlock : Control
    {
    }

    /// <summary>Kept for the markup: a hidden container (there are no partial updates to cover).</summary>
    [ParseChildren(false), PersistChildren(true)]
    public class RadAjaxLoadingPanel : WebControl
    {
        public RadAjaxLoadingPanel() : base(HtmlTextWriterTag.Div) { }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
        }
    }

    /// <summary>Holds the page's RadWindows: write them as its direct children (no &lt;Windows&gt; element needed).</summary>
    [ParseChildren(false), PersistChildren(true)]
    public class RadWindowManager : WebControl
    {
        public RadWindowManager() : base(HtmlTextWriterTag.Div) { }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            StandInScript.Register(Page);
        }
    }

    /// <summary>
    /// A hidden modal window. Without child content it shows an iframe on NavigateUrl (or on the url
    /// given to radopen); with child content (e.g. an alert's label and buttons) it shows that content.
    /// Opened from script by its server ID: radopen(null, 'rwProduct'). Width/Height size the box.
    /// </summary>
    [ParseChildren(false), PersistChildren(true)]
    public class RadWindow : WebControl
    {
        public RadWindow() : base(HtmlTextWriterTag.Div) { }

        public string NavigateUrl
        {
            get { return (string)ViewState["NavigateUrl"] ?? ""; }
            set { ViewState["NavigateUrl"] = value; }
        }

        public string Title
        {
            get { return (string)ViewState["Title"] ?? ""; }
            set { ViewState["Title"] = value; }
        }

        /// <summary>Shows the window when the page loads.</summary>
        public bool VisibleOnPageLoad
        {
            get { return (bool?)ViewState["VisibleOnPageLoad"] ?? false; }
            set { ViewState["VisibleOnPageLoad"] = value; }
        }

        /// <summary>Name of a client function called as fn(window, arg) after the window closes.</summary>
        public string OnClientClose
        {
            get { return (string)ViewState["OnClientClose"] ?? ""; }
            set { ViewState["OnClientClose"] = value; }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            StandInScript.Register(Page);
        }

        bool HasContent()
        {
            foreach (Control c in Controls)
            {
                var literal = c as LiteralControl;
                if (literal == null || literal.Text.Trim().Length > 0) return true;
            }
            return false;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string url = NavigateUrl.Length > 0 ? ResolveUrl(NavigateUrl) : "";
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, ("rw-overlay " + CssClass).Trim());
            writer.AddAttribute("data-radwindow", ID ?? ClientID);
            if (url.Length > 0) writer.AddAttribute("data-url", url);
            if (OnClientClose.Length > 0) writer.AddAttribute("data-onclose", OnClientClose);
            if (VisibleOnPageLoad) writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "block");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "rw-box");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, (Width.IsEmpty ? Unit.Pixel(640) : Width).ToString());
            Unit height = Height.IsEmpty && !HasContent() ? Unit.Pixel(480) : Height;
            if (!height.IsEmpty) writer.AddStyleAttribute(HtmlTextWriterStyle.Height, height.ToString());
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "rw-title");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.RenderBeginTag(HtmlTextWriterTag.Span);
            writer.WriteEncodedText(Title);
            writer.RenderEndTag();
            writer.Write("<a href=\"#\" title=\"Close\" onclick=\"GetRadWindowByName('" + HttpUtility.JavaScriptStringEncode(ID ?? ClientID) +
                         "').close();return false;\">&#215;</a>");
            writer.RenderEndTag();

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "rw-body");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            if (HasContent())
                RenderChildren(writer);
            else
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Name, ID ?? ClientID);
                writer.AddAttribute(HtmlTextWriterAttribute.Src, VisibleOnPageLoad && url.Length > 0 ? url : "about:blank");
                writer.RenderBeginTag(HtmlTextWriterTag.Iframe);
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderEndTag();
        }
    }
}
