// Part of the Telerik stand-in (see StandIn.cs): the input controls, each one plain HTML element.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    // ---------------------------------------------------------------- RadComboBox

    /// <summary>One entry of a RadComboBox. In markup: &lt;telerik:RadComboBoxItem Text="..." Value="..." /&gt; (no runat).</summary>
    public class RadComboBoxItem
    {
        public RadComboBoxItem() : this("", "") { }
        public RadComboBoxItem(string text) : this(text, text) { }
        public RadComboBoxItem(string text, string value) { Text = text ?? ""; Value = value ?? ""; }

        public string Text { get; set; }
        public string Value { get; set; }
        public bool Selected { get; set; }
    }

    public class RadComboBoxItemCollection : Collection<RadComboBoxItem>
    {
        public RadComboBoxItem FindItemByValue(string value)
        {
            foreach (RadComboBoxItem item in this)
                if (item.Value == value) return item;
            return null;
        }
    }

    public delegate void RadComboBoxSelectedIndexChangedEventHandler(object sender, RadComboBoxSelectedIndexChangedEventArgs e);

    public class RadComboBoxSelectedIndexChangedEventArgs : EventArgs
    {
        public RadComboBoxSelectedIndexChangedEventArgs(string text, string oldText, string value, string oldValue)
        {
            Text = text; OldText = oldText; Value = value; OldValue = oldValue;
        }
        public string Text { get; private set; }
        public string OldText { get; private set; }
        public string Value { get; private set; }
        public string OldValue { get; private set; }
    }

    /// <summary>
    /// A &lt;select&gt;. Items come from markup (&lt;Items&gt;), from Items.Add/Insert, or from DataBind()
    /// with DataSource/DataTextField/DataValueField (which replaces the items unless
    /// AppendDataBoundItems); they are kept in ViewState. With no item selected the first one shows.
    /// </summary>
    [ParseChildren(true), PersistChildren(false), ValidationProperty("SelectedValue")]
    public class RadComboBox : WebControl, IPostBackDataHandler
    {
        readonly RadComboBoxItemCollection items = new RadComboBoxItemCollection();
        string pendingValue, oldText, oldValue, changeScript;

        /// <summary>
        /// Renders a native select element. Telerik's RadComboBox instead renders its own input and
        /// drop-down with client script, and can keep typed text that matches no item. In this
        /// stub, a posted value that matches no item's Value is dropped by LoadPostData and the
        /// selection stays as it was.
        /// </summary>
        public RadComboBox() : base(HtmlTextWriterTag.Select) { }

        public event RadComboBoxSelectedIndexChangedEventHandler SelectedIndexChanged;

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RadComboBoxItemCollection Items { get { return items; } }

        public object DataSource { get; set; }
        public string DataTextField { get { return (string)ViewState["DataTextField"] ?? ""; } set { ViewState["DataTextField"] = value; } }
        public string DataValueField { get { return (string)ViewState["DataValueField"] ?? ""; } set { ViewState["DataValueField"] = value; } }
        public bool AppendDataBoundItems { get { return (bool?)ViewState["Append"] ?? false; } set { ViewState["Append"] = value; } }
        public bool AutoPostBack { get { return (bool?)ViewState["AutoPostBack"] ?? false; } set { ViewState["AutoPostBack"] = value; } }

        public int SelectedIndex
        {
            get
            {
                for (int i = 0; i < items.Count; i++) if (items[i].Selected) return i;
                return -1;
            }
            set
            {
                ClearSelection();
                if (value >= 0 && value < items.Count) items[value].Selected = true;
            }
        }

        public RadComboBoxItem SelectedItem { get { int i = SelectedIndex; return i < 0 ? null : items[i]; } }

        public string SelectedValue
        {
            get { var item = SelectedItem; return item == null ? "" : item.Value; }
            set
            {
                var item = items.FindItemByValue(value);
                if (item != null) { ClearSelection(); item.Selected = true; pendingValue = null; }
                else pendingValue = value;
            }
        }

        public string Text { get { var item = SelectedItem; return item == null ? "" : item.Text; } }

        public RadComboBoxItem FindItemByValue(string value) { return items.FindItemByValue(value); }

        public void ClearSelection()
        {
            foreach (RadComboBoxItem item in items) item.Selected = false;
        }

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            if (DataSource != null)
            {
                if (!AppendDataBoundItems) items.Clear();
                // No ItemDataBound event is raised while items are created from the data source,
                // unlike Telerik's RadComboBox. A page that adjusts items in that handler gets no
                // call here.
                foreach (object row in Data.Enumerate(DataSource))
                {
                    string text = DataTextField.Length > 0 ? Convert.ToString(DataBinder.Eval(row, DataTextField), CultureInfo.CurrentCulture) : Convert.ToString(row, CultureInfo.CurrentCulture);
                    string value = DataValueField.Length > 0 ? Convert.ToString(DataBinder.Eval(row, DataValueField), CultureInfo.CurrentCulture) : text;
                    items.Add(new RadComboBoxItem(text, value));
                }
            }
            if (pendingValue != null) SelectedValue = pendingValue;
        }

        protected override object SaveViewState()
        {
            var saved = new object[items.Count * 3];
            for (int i = 0; i < items.Count; i++)
            {
                saved[i * 3] = items[i].Text; saved[i * 3 + 1] = items[i].Value; saved[i * 3 + 2] = items[i].Selected;
            }
            return new Pair(base.SaveViewState(), saved);
        }

        protected override void LoadViewState(object savedState)
        {
            var pair = savedState as Pair;
            if (pair == null) { base.LoadViewState(savedState); return; }
            base.LoadViewState(pair.First);
            var saved = (object[])pair.Second;
            items.Clear();
            for (int i = 0; i + 2 < saved.Length; i += 3)
                items.Add(new RadComboBoxItem((string)saved[i], (string)saved[i + 1]) { Selected = (bool)saved[i + 2] });
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null) return false;
            int newIndex = -1;
            for (int i = 0; i < items.Count && newIndex < 0; i++) if (items[i].Value == posted) newIndex = i;
            if (newIndex < 0) return false;
            int oldIndex = SelectedIndex;
            if (oldIndex < 0 && items.Count > 0) oldIndex = 0; // the first item was the one shown
            oldText = oldIndex >= 0 ? items[oldIndex].Text : "";
            oldValue = oldIndex >= 0 ? items[oldIndex].Value : "";
            SelectedIndex = newIndex;
            return newIndex != oldIndex;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            OnSelectedIndexChanged(new RadComboBoxSelectedIndexChangedEventArgs(Text, oldText, SelectedValue, oldValue));
        }

        protected virtual void OnSelectedIndexChanged(RadComboBoxSelectedIndexChangedEventArgs e)
        {
            if (SelectedIndexChanged != null) SelectedIndexChanged(this, e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            changeScript = AutoPostBack && Page != null ? "setTimeout(function(){" + Page.ClientScript.GetPostBackEventReference(this, "") + "},0);" : null;
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            StandInScript.MergeHandler(Attributes, "onchange", changeScript);
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            int selected = SelectedIndex;
            for (int i = 0; i < items.Count; i++)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Value, items[i].Value);
                if (i == selected) writer.AddAttribute(HtmlTextWriterAttribute.Selected, "selected");
                writer.RenderBeginTag(HtmlTextWriterTag.Option);
                writer.WriteEncodedText(items[i].Text);
                writer.RenderEndTag();
            }
        }
    }

    /// <summary>Reads a data source the way the stand-in's data-bound controls do.</summary>
    internal static class Data
    {
        public static List<object> Enumerate(object source)
        {
            var list = new List<object>();
            var listSource = source as IListSource;
            if (listSource != null) source = listSource.GetList();
            var enumerable = source as IEnumerable;
            if (enumerable != null && !(source is string))
                foreach (object row in enumerable) list.Add(row);
            return list;
        }

        public static object Eval(object row, string field)
        {
            object value = DataBinder.Eval(row, field);
            return value is DBNull ? null : value;
        }
    }

    /// <summary>Base of the stand-in's &lt;input&gt; controls: inner markup content (if any) is ignored.</summary>
    public abstract class InputControl : WebControl
    {
        protected InputControl() : base(HtmlTextWriterTag.Input) { }
        protected override void RenderContents(HtmlTextWriter writer) { }
    }

    // ---------------------------------------------------------------- RadButton

    public enum ButtonToggleType { None, CheckBox, Radio }

    /// <summary>
    /// A push button (&lt;input type="submit"&gt;, Click; with AutoPostBack="false" a plain client button),
    /// or, with ToggleType="Radio"/"CheckBox", a radio (grouped by GroupName within its naming
    /// container) or check box with Checked and CheckedChanged. Toggles post back on click unless
    /// AutoPostBack="false". OnClientClicked names a client function called as fn(element, {}).
    /// Posted form: a push button posts its name (UniqueID); a check box posts UniqueID=on; a radio
    /// posts its group's name with the button's ID as value.
    /// </summary>
    public class RadButton : InputControl, IPostBackDataHandler, IPostBackEventHandler
    {
        string postBackCall;

        public RadButton() { }

        public event EventHandler Click;
        public event EventHandler CheckedChanged;

        public string Text { get { return (string)ViewState["Text"] ?? ""; } set { ViewState["Text"] = value; } }
        public ButtonToggleType ToggleType { get { return (ButtonToggleType?)ViewState["ToggleType"] ?? ButtonToggleType.None; } set { ViewState["ToggleType"] = value; } }
        public string GroupName { get { return (string)ViewState["GroupName"] ?? ""; } set { ViewState["GroupName"] = value; } }
        public bool Checked { get { return (bool?)ViewState["Checked"] ?? false; } set { ViewState["Checked"] = value; } }
        public bool AutoPostBack { get { return (bool?)ViewState["AutoPostBack"] ?? true; } set { ViewState["AutoPostBack"] = value; } }
        public bool CausesValidation { get { return (bool?)ViewState["CausesValidation"] ?? true; } set { ViewState["CausesValidation"] = value; } }
        public string ValidationGroup { get { return (string)ViewState["ValidationGroup"] ?? ""; } set { ViewState["ValidationGroup"] = value; } }
        public string CommandName { get { return (string)ViewState["CommandName"] ?? ""; } set { ViewState["CommandName"] = value; } }
        public string CommandArgument { get { return (string)ViewState["CommandArgument"] ?? ""; } set { ViewState["CommandArgument"] = value; } }
        public string OnClientClicked { get { return (string)ViewState["OnClientClicked"] ?? ""; } set { ViewState["OnClientClicked"] = value; } }

        bool IsToggle { get { return ToggleType != ButtonToggleType.None; } }

        string PostedName
        {
            get
            {
                if (ToggleType != ButtonToggleType.Radio) return UniqueID;
                if (GroupName.Length == 0) return UniqueID;
                Control container = NamingContainer;
                return container == null || container is Page ? GroupName : container.UniqueID + IdSeparator + GroupName;
            }
        }

        string PostedValue { get { return ToggleType == ButtonToggleType.Radio ? (ID ?? UniqueID) : "on"; } }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            if (!IsToggle)
            {
                if (postCollection[UniqueID] != null) Page.RegisterRequiresRaiseEvent(this);
                return false;
            }
            bool now = ToggleType == ButtonToggleType.Radio ? postCollection[PostedName] == PostedValue : postCollection[UniqueID] != null;
            if (now == Checked) return false;
            Checked = now;
            return true;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            if (CheckedChanged != null) CheckedChanged(this, EventArgs.Empty);
        }

        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            if (!IsToggle && CausesValidation) Page.Validate(ValidationGroup);
            if (Click != null) Click(this, EventArgs.Empty);
            // The command is only bubbled to the naming containers, for example a grid's
            // ItemCommand. This stub has no Command event on the button itself, unlike Telerik's
            // RadButton, so a page's handler for the button's own Command event is never called.
            RaiseBubbleEvent(this, new CommandEventArgs(CommandName, CommandArgument));
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page == null) return;
            if (IsToggle && IsEnabled) Page.RegisterRequiresPostBack(this);
            if (IsToggle && AutoPostBack) postBackCall = Page.ClientScript.GetPostBackEventReference(this, "") + ";";
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (!IsToggle) { base.Render(writer); return; }
            writer.AddAttribute(HtmlTextWriterAttribute.Class, ("rb-toggle " + CssClass).Trim());
            string style = (ControlStyle.GetStyleAttributes(this).Value + ";" + Style.Value).Trim(';');
            if (style.Length > 0) writer.AddAttribute(HtmlTextWriterAttribute.Style, style);
            writer.RenderBeginTag(HtmlTextWriterTag.Span);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Type, ToggleType == ButtonToggleType.Radio ? "radio" : "checkbox");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, PostedName);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, PostedValue);
            if (Checked) writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
            if (!IsEnabled) writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
            if (ToolTip.Length > 0) writer.AddAttribute(HtmlTextWriterAttribute.Title, ToolTip);
            // The client function receives the DOM input element and an empty object. Telerik
            // passes its client-side RadButton object and event arguments instead, so handlers
            // that call methods such as get_checked() on the sender fail here.
            StandInScript.MergeHandler(Attributes, "onclick", StandInScript.CallClient(OnClientClicked));
            StandInScript.MergeHandler(Attributes, "onclick", postBackCall);
            foreach (string key in Attributes.Keys)
                if (!string.Equals(key, "style", StringComparison.OrdinalIgnoreCase)) writer.AddAttribute(key, Attributes[key]);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            if (Text.Length > 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.For, ClientID);
                writer.RenderBeginTag(HtmlTextWriterTag.Label);
                writer.WriteEncodedText(Text);
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // push button
            writer.AddAttribute(HtmlTextWriterAttribute.Type, AutoPostBack ? "submit" : "button");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
            StandInScript.MergeHandler(Attributes, "onclick", StandInScript.CallClient(OnClientClicked));
            if (AutoPostBack && CausesValidation)
                StandInScript.MergeHandler(Attributes, "onclick", "if(typeof(Page_ClientValidate)==='function'&&!Page_ClientValidate('" +
                    HttpUtility.JavaScriptStringEncode(ValidationGroup) + "'))return false;");
            base.AddAttributesToRender(writer);
        }
    }

    // ---------------------------------------------------------------- RadNumericTextBox

    public enum NumericType { Number, Currency, Percent }

    /// <summary>How a RadNumericTextBox shows its value: NumberFormat-DecimalDigits="0" in markup.</summary>
    public class NumberFormat
    {
        public NumberFormat() { DecimalDigits = 2; GroupSeparator = ""; }
        public int DecimalDigits { get; set; }
        /// <summary>Thousands separator shown (none by default); ignored when reading posted text.</summary>
        public string GroupSeparator { get; set; }
    }

    /// <summary>
    /// A text &lt;input&gt; holding a number: Value (double?, null when empty), Text, TextChanged (raised
    /// when the posted value differs), AutoPostBack, MinValue/MaxValue, ReadOnly, EmptyMessage,
    /// NumberFormat-DecimalDigits. Posted text is read leniently (separators and symbols ignored); a
    /// ReadOnly box still takes the value that the page's script posts (a footer total).
    /// </summary>
    public class RadNumericTextBox : InputControl, IPostBackDataHandler
    {
        readonly NumberFormat numberFormat = new NumberFormat();
        string changeScript;

        public RadNumericTextBox() { }

        public event EventHandler TextChanged;

        public double? Value { get { return (double?)ViewState["Value"]; } set { ViewState["Value"] = value; } }

        public string Text
        {
            get { return Format(Value); }
            set { Value = Parse(value); }
        }

        public NumericType Type { get { return (NumericType?)ViewState["Type"] ?? NumericType.Number; } set { ViewState["Type"] = value; } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NumberFormat NumberFormat { get { return numberFormat; } }

        public double MinValue { get { return (double?)ViewState["MinValue"] ?? double.MinValue; } set { ViewState["MinValue"] = value; } }
        public double MaxValue { get { return (double?)ViewState["MaxValue"] ?? double.MaxValue; } set { ViewState["MaxValue"] = value; } }
        public bool AutoPostBack { get { return (bool?)ViewState["AutoPostBack"] ?? false; } set { ViewState["AutoPostBack"] = value; } }
        public bool ReadOnly { get { return (bool?)ViewState["ReadOnly"] ?? false; } set { ViewState["ReadOnly"] = value; } }
        public string EmptyMessage { get { return (string)ViewState["EmptyMessage"] ?? ""; } set { ViewState["EmptyMessage"] = value; } }

        string Format(double? value)
        {
            if (value == null) return "";
            int digits = Math.Max(0, Math.Min(15, numberFormat.DecimalDigits));
            if (string.IsNullOrEmpty(numberFormat.GroupSeparator))
                return value.Value.ToString("F" + digits, CultureInfo.InvariantCulture);
            var nfi = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
            nfi.NumberGroupSeparator = numberFormat.GroupSeparator;
            return value.Value.ToString("N" + digits, nfi);
        }

        double? Parse(string text)
        {
            string cleaned = Regex.Replace(text ?? "", @"[^0-9.\-eE]", "");
            double number;
            if (!double.TryParse(cleaned, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return null;
            number = Math.Round(number, Math.Max(0, Math.Min(15, numberFormat.DecimalDigits)), MidpointRounding.AwayFromZero);
            if (number < MinValue) number = MinValue;
            if (number > MaxValue) number = MaxValue;
            return number;
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null) return false;
            double? now = Parse(posted);
            if (now == Value) return false;
            Value = now;
            return true;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            if (TextChanged != null) TextChanged(this, EventArgs.Empty);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            changeScript = AutoPostBack && Page != null ? "setTimeout(function(){" + Page.ClientScript.GetPostBackEventReference(this, "") + "},0);" : null;
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
            if (ReadOnly) writer.AddAttribute(HtmlTextWriterAttribute.ReadOnly, "readonly");
            if (EmptyMessage.Length > 0) writer.AddAttribute("placeholder", EmptyMessage);
            StandInScript.MergeHandler(Attributes, "onchange", changeScript);
            base.AddAttributesToRender(writer);
        }
    }

    // ---------------------------------------------------------------- RadDatePicker

    /// <summary>An &lt;input type="date"&gt; (posted as yyyy-MM-dd): SelectedDate, MinDate, MaxDate.</summary>
    public class RadDatePicker : InputControl, IPostBackDataHandler
    {
        public RadDatePicker() { }

        public DateTime? SelectedDate { get { return (DateTime?)ViewState["SelectedDate"]; } set { ViewState["SelectedDate"] = value; } }
        public DateTime MinDate { get { return (DateTime?)ViewState["MinDate"] ?? DateTime.MinValue; } set { ViewState["MinDate"] = value; } }
        public DateTime MaxDate { get { return (DateTime?)ViewState["MaxDate"] ?? DateTime.MaxValue; } set { ViewState["MaxDate"] = value; } }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null) return false;
            DateTime date;
            DateTime? now = null;
            if (DateTime.TryParseExact(posted.Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                || DateTime.TryParse(posted, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
                now = date.Date;
            if (now == SelectedDate) return false;
            SelectedDate = now;
            return true;
        }

        /// <summary>
        /// Does nothing: this stub has no SelectedDateChanged event and no AutoPostBack. Telerik's
        /// RadDatePicker raises SelectedDateChanged when the posted date differs. Here a changed
        /// date only updates SelectedDate.
        /// </summary>
        void IPostBackDataHandler.RaisePostDataChangedEvent() { }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "date");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, SelectedDate == null ? "" : SelectedDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            if (MinDate != DateTime.MinValue) writer.AddAttribute("min", MinDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            if (MaxDate != DateTime.MaxValue) writer.AddAttribute("max", MaxDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            base.AddAttributesToRender(writer);
        }
    }

    // ---------------------------------------------------------------- RadAsyncUpload

    /// <summary>A file posted through a RadAsyncUpload.</summary>
    public class UploadedFile
    {
        readonly HttpPostedFile file;
        internal UploadedFile(HttpPostedFile file) { this.file = file; }

        public string FileName { get { return Path.GetFileName(file.FileName.Replace('\\', '/')); } }
        /// <summary>The extension with its dot, e.g. ".png".</summary>
        public string GetExtension() { return Path.GetExtension(FileName); }
        public void SaveAs(string fileName) { file.SaveAs(fileName); }
    }

    public class UploadedFileCollection : ReadOnlyCollection<UploadedFile>
    {
        internal UploadedFileCollection(IList<UploadedFile> files) : base(files) { }
    }

    /// <summary>
    /// An &lt;input type="file"&gt; named by its UniqueID; makes the page's form multipart. UploadedFiles
    /// holds the non-empty files posted with the request (only AllowedFileExtensions, when set).
    /// </summary>
    public class RadAsyncUpload : InputControl
    {
        UploadedFileCollection uploaded;

        public RadAsyncUpload() { }

        /// <summary>E.g. AllowedFileExtensions="jpg,jpeg,png,gif" (with or without dots).</summary>
        [TypeConverter(typeof(StringArrayConverter))]
        public string[] AllowedFileExtensions { get; set; }

        /// <summary>
        /// Files are read from the request's own form post, keyed by UniqueID, and cached for the
        /// rest of the request. Telerik's RadAsyncUpload instead uploads files ahead of the
        /// postback through its handler into a temporary folder and fills UploadedFiles from there.
        /// </summary>
        public UploadedFileCollection UploadedFiles
        {
            get
            {
                if (uploaded == null)
                {
                    var list = new List<UploadedFile>();
                    HttpContext context = Context;
                    if (context != null && Page != null && Page.IsPostBack)
                    {
                        HttpFileCollection files = context.Request.Files;
                        for (int i = 0; i < files.Count; i++)
                        {
                            HttpPostedFile f = files[i];
                            if (files.GetKey(i) != UniqueID || f == null || f.ContentLength == 0 || string.IsNullOrEmpty(f.FileName)) continue;
                            var file = new UploadedFile(f);
                            if (Allowed(file.GetExtension())) list.Add(file);
                        }
                    }
                    uploaded = new UploadedFileCollection(list);
                }
                return uploaded;
            }
        }

        bool Allowed(string extension)
        {
            if (AllowedFileExtensions == null || AllowedFileExtensions.Length == 0) return true;
            foreach (string allowed in AllowedFileExtensions)
                if (string.Equals("." + allowed.Trim().TrimStart('.'), extension, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null && Page.Form != null) Page.Form.Enctype = "multipart/form-data";
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "file");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            if (AllowedFileExtensions != null && AllowedFileExtensions.Length > 0)
                writer.AddAttribute("accept", "." + string.Join(",.", Array.ConvertAll(AllowedFileExtensions, x => x.Trim().TrimStart('.'))));
            base.AddAttributesToRender(writer);
        }
    }
}
