// A plain stand-in for Microsoft's report viewer (Microsoft.ReportViewer.WebForms), written for this
// project: Microsoft's control is not available here and its report renderer is not rebuilt. The stand-in
// holds only the members the pages call. It reads nothing of the report definition beyond requiring the
// file at ReportPath to exist, as the real viewer does; it shows on the page (HTML) and renders to PDF
// (iTextSharp) what it was given: the parameters' values and the data sources' rows in column order.
// What the page set is kept in view state, so a postback (e.g. a print button) can still render it.

using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.Reporting.WebForms
{
    public enum ProcessingMode
    {
        Local = 0
    }

    public class ReportViewer : WebControl
    {
        private readonly LocalReport localReport = new LocalReport();

        public ProcessingMode ProcessingMode
        {
            get
            {
                object value = ViewState["ProcessingMode"];
                return value == null ? ProcessingMode.Local : (ProcessingMode)value;
            }
            set
            {
                ViewState["ProcessingMode"] = value;
            }
        }

        public LocalReport LocalReport
        {
            get
            {
                return localReport;
            }
        }

        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                return HtmlTextWriterTag.Div;
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            localReport.RenderHtml(writer);
        }

        protected override object SaveViewState()
        {
            return new Pair(base.SaveViewState(), localReport.SaveState());
        }

        protected override void LoadViewState(object savedState)
        {
            Pair state = savedState as Pair;
            if (state == null)
            {
                base.LoadViewState(savedState);
                return;
            }
            base.LoadViewState(state.First);
            localReport.LoadState(state.Second as ArrayList);
        }
    }

    public sealed class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        internal string Name { get; private set; }

        internal string Value { get; private set; }
    }

    public sealed class ReportDataSource
    {
        public ReportDataSource(string name, System.Data.DataTable dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }

        internal string Name { get; private set; }

        internal System.Data.DataTable Value { get; private set; }
    }

    public sealed class Warning
    {
    }
}
