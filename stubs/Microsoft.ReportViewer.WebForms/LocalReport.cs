// Part of the plain stand-in for Microsoft's report viewer (see ReportViewer.cs): no report renderer,
// only the parameters' values and the data sources' rows, shown as HTML or written to a PDF.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Web;
using System.Web.UI;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Microsoft.Reporting.WebForms
{
    public sealed class LocalReport
    {
        // A TrueType font with the Vietnamese letters (Debian package fonts-dejavu-core).
        private const string UnicodeFontPath = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";

        private readonly List<ReportParameter> parameters = new List<ReportParameter>();
        private readonly Collection<ReportDataSource> dataSources = new Collection<ReportDataSource>();

        public string ReportPath { get; set; }

        public Collection<ReportDataSource> DataSources
        {
            get
            {
                return dataSources;
            }
        }

        /// <summary>
        /// Any parameter name is accepted, and a name already present (compared case-insensitively)
        /// is replaced. Microsoft's LocalReport checks each name against the parameters that the
        /// report definition declares and rejects a name the definition doesn't declare.
        /// </summary>
        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }
            foreach (ReportParameter parameter in parameters)
            {
                int index = this.parameters.FindIndex(p => string.Equals(p.Name, parameter.Name, StringComparison.OrdinalIgnoreCase));
                if (index >= 0)
                {
                    this.parameters[index] = parameter;
                }
                else
                {
                    this.parameters.Add(parameter);
                }
            }
        }

        public void Refresh()
        {
            // Nothing is cached: every rendering reads the current parameters and data sources.
        }

        public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding, out string fileNameExtension, out string[] streams, out Warning[] warnings)
        {
            // Only "PDF" is accepted, and deviceInfo is ignored. Microsoft's LocalReport also
            // renders formats such as Excel, Word and Image, and applies the device information it
            // is given.
            if (!string.Equals(format, "PDF", StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException("The report viewer stand-in renders only the PDF format, not '" + format + "'.");
            }
            // The definition file is only checked for existence and is never read. Its layout,
            // expressions and declared data sets play no part in the output, unlike Microsoft's
            // LocalReport, which processes the definition to produce the report.
            EnsureReportFile();

            byte[] bytes = RenderPdf();
            mimeType = "application/pdf";
            encoding = null;
            fileNameExtension = "pdf";
            streams = new string[0];
            // Warnings always come back empty, since nothing here validates or processes the
            // report. Microsoft's LocalReport can return processing warnings.
            warnings = new Warning[0];
            return bytes;
        }

        internal void RenderHtml(HtmlTextWriter writer)
        {
            if (string.IsNullOrEmpty(ReportPath))
            {
                return;
            }
            EnsureReportFile();

            if (parameters.Count > 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "report-parameters");
                writer.RenderBeginTag(HtmlTextWriterTag.Table);
                foreach (ReportParameter parameter in parameters)
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                    writer.RenderBeginTag(HtmlTextWriterTag.Th);
                    writer.WriteEncodedText(parameter.Name ?? string.Empty);
                    writer.RenderEndTag();
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    writer.WriteEncodedText(parameter.Value ?? string.Empty);
                    writer.RenderEndTag();
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
            }

            foreach (ReportDataSource dataSource in dataSources)
            {
                DataTable table = dataSource.Value;
                if (table == null || table.Columns.Count == 0)
                {
                    continue;
                }
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "report-data");
                writer.AddAttribute(HtmlTextWriterAttribute.Border, "1");
                writer.RenderBeginTag(HtmlTextWriterTag.Table);
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                foreach (DataColumn column in table.Columns)
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Th);
                    writer.WriteEncodedText(column.ColumnName);
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
                foreach (DataRow row in table.Rows)
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        writer.RenderBeginTag(HtmlTextWriterTag.Td);
                        writer.WriteEncodedText(FormatValue(row[i]));
                        writer.RenderEndTag();
                    }
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
            }
        }

        // The view state keeps what the page set, in types the page state formatter writes natively:
        // [ReportPath, [Pair(name, value)...], [Pair(name, data table as XML with its schema)...]].
        internal ArrayList SaveState()
        {
            ArrayList savedParameters = new ArrayList();
            foreach (ReportParameter parameter in parameters)
            {
                savedParameters.Add(new Pair(parameter.Name, parameter.Value));
            }

            ArrayList savedDataSources = new ArrayList();
            foreach (ReportDataSource dataSource in dataSources)
            {
                string xml = null;
                if (dataSource.Value != null)
                {
                    DataTable table = dataSource.Value.Copy();
                    if (string.IsNullOrEmpty(table.TableName))
                    {
                        table.TableName = "Table";
                    }
                    using (StringWriter writer = new StringWriter(CultureInfo.InvariantCulture))
                    {
                        table.WriteXml(writer, XmlWriteMode.WriteSchema);
                        xml = writer.ToString();
                    }
                }
                savedDataSources.Add(new Pair(dataSource.Name, xml));
            }

            return new ArrayList { ReportPath, savedParameters, savedDataSources };
        }

        internal void LoadState(ArrayList state)
        {
            if (state == null || state.Count != 3)
            {
                return;
            }
            ReportPath = (string)state[0];

            parameters.Clear();
            foreach (Pair savedParameter in (ArrayList)state[1])
            {
                parameters.Add(new ReportParameter((string)savedParameter.First, (string)savedParameter.Second));
            }

            dataSources.Clear();
            foreach (Pair savedDataSource in (ArrayList)state[2])
            {
                DataTable table = null;
                string xml = (string)savedDataSource.Second;
                if (xml != null)
                {
                    table = new DataTable();
                    using (StringReader reader = new StringReader(xml))
                    {
                        table.ReadXml(reader);
                    }
                }
                dataSources.Add(new ReportDataSource((string)savedDataSource.First, table));
            }
        }

        private void EnsureReportFile()
        {
            if (string.IsNullOrEmpty(ReportPath))
            {
                throw new InvalidOperationException("The report definition has not been specified (LocalReport.ReportPath is empty).");
            }
            string path = ReportPath;
            if (path.StartsWith("~", StringComparison.Ordinal) && HttpContext.Current != null)
            {
                path = HttpContext.Current.Server.MapPath(path);
            }
            else if (!Path.IsPathRooted(path))
            {
                path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
            }
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("The report definition '" + ReportPath + "' does not exist.", path);
            }
        }

        private byte[] RenderPdf()
        {
            BaseFont baseFont = File.Exists(UnicodeFontPath)
                ? BaseFont.CreateFont(UnicodeFontPath, BaseFont.IDENTITY_H, BaseFont.EMBEDDED)
                : BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
            Font font = new Font(baseFont, 10, Font.NORMAL);
            Font boldFont = new Font(baseFont, 10, Font.BOLD);

            using (MemoryStream stream = new MemoryStream())
            {
                Document document = new Document(PageSize.A4, 36, 36, 36, 36);
                PdfWriter writer = PdfWriter.GetInstance(document, stream);
                document.Open();

                foreach (ReportParameter parameter in parameters)
                {
                    Paragraph paragraph = new Paragraph();
                    paragraph.Add(new Chunk((parameter.Name ?? string.Empty) + ": ", boldFont));
                    paragraph.Add(new Chunk(parameter.Value ?? string.Empty, font));
                    document.Add(paragraph);
                }

                foreach (ReportDataSource dataSource in dataSources)
                {
                    DataTable table = dataSource.Value;
                    if (table == null || table.Columns.Count == 0)
                    {
                        continue;
                    }
                    PdfPTable pdfTable = new PdfPTable(table.Columns.Count);
                    pdfTable.WidthPercentage = 100;
                    pdfTable.SpacingBefore = 10;
                    pdfTable.HeaderRows = 1;
                    foreach (DataColumn column in table.Columns)
                    {
                        pdfTable.AddCell(new PdfPCell(new Phrase(column.ColumnName, boldFont)));
                    }
                    foreach (DataRow row in table.Rows)
                    {
                        for (int i = 0; i < table.Columns.Count; i++)
                        {
                            pdfTable.AddCell(new PdfPCell(new Phrase(FormatValue(row[i]), font)));
                        }
                    }
                    document.Add(pdfTable);
                }

                // A report given nothing still makes a (blank) page, as an empty report does.
                writer.PageEmpty = false;
                document.Close();
                return stream.ToArray();
            }
        }

        private static string FormatValue(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return string.Empty;
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }
}
