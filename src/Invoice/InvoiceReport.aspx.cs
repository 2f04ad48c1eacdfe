/*
 * Shows one invoice's line items as a local RDLC report and, on request, turns that report into a
 * PDF that prints itself inside the page. On the first request Page_Load reads the session user
 * and looks up the invoice. That lookup is limited to the user's own invoices unless they are
 * admin or manager. It then fills a DataTable through GetItemListDataTable, which also sums the
 * line totals, and binds the table and the parameters to ReportViewer1. print_Click later renders
 * the report the viewer holds to PDF, copies its pages into a new A4 file carrying a print script,
 * and points the frmPrint frame at that file.
 */
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using Microsoft.Reporting.WebForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Web.Report_Template;

namespace Web.Invoice
{
    public partial class InvoiceReport : System.Web.UI.Page
    {
        /// <summary>
        /// These are set only during the first, non-postback load; on postbacks they start at their
        /// defaults again.
        /// </summary>
        USER user;
        string requestEdit = string.Empty;
        Nullable<Int64> assignedToID = null;

 

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                user = (USER)Session["User"];
                if (user != null)
                {
                    ROLE r = RoleService.GetRoleByID(user.ROLE_ID.Value);
                    // A user who is neither admin nor manager passes their own ID, so the invoice
                    // lookup is limited to invoices assigned to them; null leaves it unrestricted.
                    if (!user.IS_ADMIN.Value && !r.IS_MANAGER)
                    {
                        assignedToID = user.ID;
                    }
                    String invoiceID = Request.QueryString["InvoiceID"];
                    // A missing InvoiceID query value makes Convert.ToInt64 return 0.
                    INVOICE_DETAIL invoiceDetail = InvoiceService.GetInvoiceDetailByID(Convert.ToInt64(invoiceID), assignedToID);

                    #region Load ReportViewer
                    ReportViewer1.ProcessingMode = ProcessingMode.Local;
                    this.ReportViewer1.LocalReport.ReportPath = Server.MapPath("~/Report_Template/Report1.rdlc");
                    DataSet1 dts = new DataSet1();
                    DataTable dt = dts.Tables.Add("ChungTu");
                    dt.Columns.Add("STT", Type.GetType("System.String"));
                    dt.Columns.Add("TenThuoc", Type.GetType("System.String"));
                    dt.Columns.Add("DonVi", Type.GetType("System.String"));
                    dt.Columns.Add("DonGia", Type.GetType("System.Double"));
                    dt.Columns.Add("SoLuong", Type.GetType("System.Double"));
                    dt.Columns.Add("ThanhTien", Type.GetType("System.Double"));
                    // The total starts at 0 and is passed by ref, so GetItemListDataTable returns
                    // the filled table and the grand total in one call.
                    double? thanhtien = 0;
                    dt = GetItemListDataTable(invoiceDetail.ITEM_ID, dt, ref thanhtien);

                    List<Microsoft.Reporting.WebForms.ReportParameter> paralist = new List<Microsoft.Reporting.WebForms.ReportParameter>();

                    Microsoft.Reporting.WebForms.ReportParameter para = new Microsoft.Reporting.WebForms.ReportParameter("TenKhachHang", invoiceDetail.CONTACT_NAME);
                    paralist.Add(para);

                    para = new Microsoft.Reporting.WebForms.ReportParameter("DiaChi", invoiceDetail.OFFICE_ADDRESS);
                    paralist.Add(para);

                    para = new Microsoft.Reporting.WebForms.ReportParameter("DienThoai", invoiceDetail.PHONE_MOBILE);
                    paralist.Add(para);

                    DateTime dtime = DateTime.Now;
                    // The text is built from the current server time, with day and month unpadded.
                    para = new Microsoft.Reporting.WebForms.ReportParameter("Ngay", "Ngày " + dtime.Day + " tháng " + dtime.Month + " năm " + dtime.Year);
                    paralist.Add(para);

                    DocTien dt_dv = new DocTien();
                    para = new Microsoft.Reporting.WebForms.ReportParameter("BangChu", dt_dv.DocTienBangChu(Convert.ToDouble(thanhtien), " đồng"));
                    paralist.Add(para);

                    // Parameter names are looked up in the report loaded from ReportPath, which is
                    // why ReportPath is set before this call.
                    ReportViewer1.LocalReport.SetParameters(paralist);

                    Microsoft.Reporting.WebForms.ReportDataSource rds = new Microsoft.Reporting.WebForms.ReportDataSource("DataSet1", dt);
                    // Clearing first leaves exactly one data source, named "DataSet1", for the
                    // report.
                    ReportViewer1.LocalReport.DataSources.Clear();
                    ReportViewer1.LocalReport.DataSources.Add(rds);
                    ReportViewer1.LocalReport.Refresh();
                    ReportViewer1.DataBind();
                    #endregion
                }


            }
        }

        /// <summary>
        /// Appends one row per item detail of itemID to dt, adds each PRICE to thanhtien, and
        /// returns the same table it received. A null list adds no rows and leaves the total
        /// unchanged. For example, two details priced 10 and 25 give rows numbered 1 and 2 and add
        /// 35 to the total. A null PRICE makes the nullable sum null from then on.
        /// </summary>
        DataTable GetItemListDataTable(Nullable<Int64> itemID, DataTable dt, ref double? thanhtien)
        {
            List<ITEM_DETAILS> itemList = ItemService.GetListItemDetailByItemID(itemID);
            if (itemList != null)
            {
                for (int i = 0; i < itemList.Count; i++)
                {
                    ITEM_DETAILS objItemDetail = itemList[i];
                    DataRow dr = dt.NewRow();
                    // The 1-based row number is converted to the column's String type.
                    dr["STT"] = i + 1;
                    dr["TenThuoc"] = objItemDetail.PRODUCT_NAME;
                    dr["DonVi"] = objItemDetail.USAGE_UNIT_NAME;
                    dr["DonGia"] = objItemDetail.UNIT_PRICE;
                    dr["SoLuong"] = objItemDetail.QUANTITY;
                    dr["ThanhTien"] = objItemDetail.PRICE;
                    thanhtien += objItemDetail.PRICE;
                    dt.Rows.Add(dr);
                }

            }

            return dt;
        }

        /// <summary>
        /// Renders the viewer's current local report, which the first load configured, so the PDF
        /// shows the data bound there.
        /// </summary>
        protected void print_Click(object sender, EventArgs e)
        {
 
            Microsoft.Reporting.WebForms.Warning[] warnings; string[] streamIds; string mimeType, encoding, filenameExtension;
            byte[] bytes = this.ReportViewer1.LocalReport.Render("PDF", null, out mimeType, out encoding, out filenameExtension, out streamIds, out warnings);
            // One file name of this session's own, so prints of other users never share a file and a session's prints replace each other.
            string name = (string)Session["InvoiceReport.name"] ?? Guid.NewGuid().ToString("N");
            Session["InvoiceReport.name"] = name;
            // The path is relative, so MapPath resolves it against this page's folder; the stream
            // is closed before PdfReader opens the same file.
            System.IO.FileStream fs = new System.IO.FileStream(HttpContext.Current.Server.MapPath("output" + name + ".pdf"), System.IO.FileMode.Create);
            fs.Write(bytes, 0, bytes.Length); fs.Close();

            iTextSharp.text.Document document = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4);
            iTextSharp.text.pdf.PdfReader pdfReader = new iTextSharp.text.pdf.PdfReader(HttpContext.Current.Server.MapPath("output" + name + ".pdf"));
            iTextSharp.text.pdf.PdfWriter pdfwriter = iTextSharp.text.pdf.PdfWriter.GetInstance(document, new System.IO.FileStream(HttpContext.Current.Server.MapPath("Print" + name + ".pdf"), System.IO.FileMode.Create));
            document.Open();
            iTextSharp.text.pdf.PdfContentByte cb = pdfwriter.DirectContent;
            int pageCount = 0;
            int pagesToExtract = pdfReader.NumberOfPages;
            // iText page numbers start at 1, so pageCount is incremented before the import; each
            // source page is placed at the origin of a fresh A4 page.
            while (pageCount < pagesToExtract)
            {
                document.NewPage();
                pageCount += 1;
                iTextSharp.text.pdf.PdfImportedPage page = pdfwriter.GetImportedPage(pdfReader, pageCount);
                cb.AddTemplate(page, 0, 0);
            }
            // The script runs when a PDF viewer opens the file and asks it to print.
            iTextSharp.text.pdf.PdfAction js = iTextSharp.text.pdf.PdfAction.JavaScript("this.print(true);\r", pdfwriter);
            pdfwriter.AddJavaScript(js);
            // Closing the document finishes writing the Print file; the reader is closed before
            // the temporary output file is deleted.
            document.Close();
            pdfReader.Close();
            System.IO.File.Delete(HttpContext.Current.Server.MapPath("output" + name + ".pdf"));
            // The Print file stays on disk and is overwritten by the session's next print.
            frmPrint.Attributes["src"] = "Print" + name + ".pdf";
        }
    }
}
