/*
 * Drives the invoice pages through signed-in sessions. Invoices are seeded through
 * InvoiceService.AddNewInvoice, which also takes the stock, and the pages' line grids are driven
 * by setting the posted fields of rows named ctl01, ctl02 and so on. Pick posts what the product
 * pop-up would hand back, and the totals set before a quantity postback are what the page's script
 * shows. Several tests run a second session on the same page to check that its rows, balances or
 * printed PDF do not leak into the first. PdfText reads the printed PDF back so the report's text
 * can be compared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using iTextSharp.text.pdf;
using Web.Tests.Http;
using Xunit;

namespace Web.Tests.Pages
{
    public class InvoiceTests
    {
        // A product of 10 in stock at 100 with 10 % GST.
        private static long Product()
        {
            // Each call makes a fresh product, so every test counts its own stock down from 10.
            return Db.Scalar<long>("INSERT INTO product (product_name, unit_price, gst_percent, balance, qty_out_stock) VALUES (@n, 100, 10, 10, 0) RETURNING id", new { n = Db.Unique("Prod") });
        }

        // An invoice of admin's with one line of the product, through the service (which takes the stock).
        private static INVOICE Invoice(long product, double quantity, double price, long? contact = null, long? org = null, string number = null)
        {
            // ASSIGNED_TO 1 is the value the owner test later finds unchanged; the number defaults
            // to a Db.Unique one.
            INVOICE invoice = new INVOICE { INVOICE_NUMBER = number ?? Db.Unique("INV"), CONTACT_ID = contact, ORGANIZATION_ID = org, OFFICE_ADDRESS = "12 Le Loi", ASSIGNED_TO = 1, DATE_ENTERED = DateTime.Now };
            // Unit price and GST match Product, while PRICE is the line total the caller gives,
            // for example 330 for 3 units at 100 plus 10 %.
            ITEM_DETAIL line = new ITEM_DETAIL { PRODUCT_ID = product, QUANTITY = quantity, UNIT_PRICE = 100, GST = 10, DISCOUNT_PERCENT = 0, DISCOUNT_PRICE = 0, PRICE = price };
            // AddNewInvoice must return 1. Afterwards the invoice carries the ID and ITEM_ID that
            // later queries bind as parameters.
            Assert.Equal(1, InvoiceService.AddNewInvoice(invoice, new ITEM { DATE_CREATED = DateTime.Now, TOTAL_PRICE = price }, new List<ITEM_DETAIL> { line }));
            return invoice;
        }

        // What the product pop-up hands back: the product into the hidden fields, then a click on btnCloseRadWin.
        private static void Pick(WebSession s, long product, int row, string balance = "10")
        {
            // hdntxtCurrentRow picks the 0-based grid line that receives the product, and balance
            // is the stock the pop-up reports.
            s.Set("hdntxtProductID", product.ToString()).Set("hdntxtProductName", "Widget").Set("hdntxtProductDes", "").Set("hdntxtProductGST", "10")
                .Set("hdntxtProductImage", "").Set("hdntxtProductUnitPrice", "100").Set("hdntxtProductBalance", balance).Set("hdntxtCurrentRow", row.ToString()).Click("btnCloseRadWin");
        }

        [Fact]
        public void InvoicesSearchByNumberShowsTheirCompanyGroups()
        {
            string token = Db.Unique("N"), orgA = Db.Unique("OrgA"), orgB = Db.Unique("OrgB");
            long product = Product();
            // Each invoice belongs to its own organization, and both numbers contain the token
            // searched for below.
            Invoice(product, 1, 110, org: Db.Scalar<long>("INSERT INTO organization (organization_name) VALUES (@orgA) RETURNING id", new { orgA }), number: "INV-" + token + "-1");
            Invoice(product, 1, 110, org: Db.Scalar<long>("INSERT INTO organization (organization_name) VALUES (@orgB) RETURNING id", new { orgB }), number: "INV-" + token + "-2");

            WebSession s = WebSession.SignIn().Get("Invoice/Invoices.aspx").Set("txtInvoiceNumber", token).Click("btnSearch");
            Assert.Contains("INV-" + token + "-1", s.Html);
            Assert.Contains("INV-" + token + "-2", s.Html);
            // The group headers must list orgA and then orgB, one group per organization.
            Assert.Equal(new[] { orgA, orgB }, Regex.Matches(s.Html, "lblGroupHeader[^>]*>([^<]*)<").Cast<Match>().Select(m => m.Groups[1].Value).ToArray());
            Assert.Contains("INV-" + token + "-2", s.Set("dpDateCreatedTo", "").Click("btnSearch").Html);      // no end date: no upper bound
        }

        [Fact]
        public void AddNewInvoiceSavesLinesTotalsAndTakesStockCuttingAQuantityToTheBalance()
        {
            long product = Product();
            WebSession s = WebSession.SignIn().Get("Invoice/AddNewInvoice.aspx");
            // The first line's percent discount is set before its product is picked.
            s.Set("ctl01$rntxtDiscountPercent", "10");
            Pick(s, product, 0);
            // a quantity change posts back with the line's total and the footer that the page's script shows (3 x 100 + 10 % - 10 %)
            s.Set("ctl01$rntxtQuantity", "3").Set("ctl01$rntxtTotalPrice", "297.00").Set("ctl01$rntxtCurrentBalance", "7.00").Set("rntxtTotalPriceFooter", "297.00").Click("ctl01$rntxtQuantity");
            // The footer must equal the sum of every line total in the returned HTML, so a line
            // counted twice or missed would show.
            Assert.Equal(Regex.Matches(s.Html, "\\$rntxtTotalPrice\" value=\"([^\"]*)\"").Cast<Match>().Sum(m => double.Parse(m.Groups[1].Value)), double.Parse(s.Value("rntxtTotalPriceFooter")));
            // The second line asks for 12 although only 7 remain after the first line's 3, and
            // takes a flat discount of 5 instead of a percentage.
            s.Click("btnAddProduct").Set("ctl02$rntxtQuantity", "12").Set("ctl02$Discount", "rbtnPrice").Set("ctl02$rntxtDiscountPrice", "5");
            Pick(s, product, 1);
            s.Click("btnAddProduct").Click("btnTop_Save");                                          // a spare empty line is left out
            Assert.Contains("Add new Invoice successful", s.Html);
            // The saved page returns hdntxtPrint 1 and the new invoice id, and the number is
            // generated from today's date.
            Assert.Equal("1", s.Value("hdntxtPrint"));
            Assert.StartsWith("INV-" + DateTime.Now.ToString("yyyyMMdd"), Db.Scalar<string>("SELECT invoice_number FROM invoice WHERE id = @id", new { id = long.Parse(s.Value("hdntxtInvoiceID")) }));

            long item = Db.Scalar<long>("SELECT item_id FROM invoice WHERE id = @id", new { id = long.Parse(s.Value("hdntxtInvoiceID")) });
            var lines = Db.Query<ITEM_DETAIL>("SELECT * FROM item_detail WHERE item_id = @item ORDER BY id", new { item });
            Assert.Equal(new double?[] { 3, 7 }, lines.Select(l => l.QUANTITY));                    // 12 is cut to the 7 left
            Assert.Equal(new double?[] { 297, 765 }, lines.Select(l => l.PRICE));                   // 300 + 10 % - 10 %; 700 + 10 % - 5
            Assert.Equal(new double?[] { 10, 0 }, lines.Select(l => l.DISCOUNT_PERCENT));
            Assert.Equal(new double?[] { 0, 5 }, lines.Select(l => l.DISCOUNT_PRICE));
            // 297 + 765 = 1062.
            Assert.Equal(1062, Db.Scalar<double>("SELECT total_price FROM item WHERE id = @item", new { item }));
            // Stock of 10 less 3 and 7 leaves 0.
            Assert.Equal(0, Db.Scalar<double>("SELECT balance FROM product WHERE id = @product", new { product }));
            Assert.Equal(1062, double.Parse(s.Value("rntxtTotalPriceFooter")));                    // the footer shows the total once

            s.Get(WebSession.Detailed("Invoice/AddNewInvoice.aspx")).ExpireSession().Click("btnTop_Save");
            Assert.EndsWith("/Account/Login.aspx", s.Url.AbsolutePath);
        }

        [Fact]
        public void EditInvoiceGivesTheBalanceBackAndTakesTheNewLines()
        {
            long product = Product();
            // Seeding takes 3 of the 10 units, leaving 7 in stock.
            INVOICE invoice = Invoice(product, 3, 330);
            WebSession s = WebSession.SignIn().Get("Invoice/EditInvoice.aspx?id=" + invoice.ID);
            Assert.Equal("10.00", s.Value("ctl01$rntxtBalance"));                                   // 7 in stock + this invoice's 3

            // a new quantity posts back with the total, balance and footer the page's script shows for it (5 x 100 + 10 %); then a line of 2 less 5
            s.Set("ctl01$rntxtQuantity", "5").Set("ctl01$rntxtTotalPrice", "550.00").Set("ctl01$rntxtCurrentBalance", "5.00").Set("rntxtTotalPriceFooter", "550.00").Click("ctl01$rntxtQuantity");
            Assert.Equal(Regex.Matches(s.Html, "\\$rntxtTotalPrice\" value=\"([^\"]*)\"").Cast<Match>().Sum(m => double.Parse(m.Groups[1].Value)), double.Parse(s.Value("rntxtTotalPriceFooter")));
            // The new line of 2 at 100 plus 10 % less 5 comes to 215.
            s.Click("btnAddProduct").Set("ctl02$rntxtQuantity", "2").Set("ctl02$Discount", "rbtnPrice").Set("ctl02$rntxtDiscountPrice", "5");
            Pick(s, product, 1);
            s.Click("btnAddProduct").Click("btnTop_Save");                                          // a spare empty line is left out
            Assert.Contains("Update invoice successful", s.Html);
            // 10 less 5 and 2 leaves 3, so the invoice's original 3 were given back before the new
            // lines were taken.
            Assert.Equal(3, Db.Scalar<double>("SELECT balance FROM product WHERE id = @product", new { product }));
            Assert.Equal(new double?[] { 550, 215 }, Db.Query<double?>("SELECT price FROM item_detail WHERE item_id = @ITEM_ID ORDER BY id", invoice));
            // 550 + 215 = 765.
            Assert.Equal(765, Db.Scalar<double>("SELECT total_price FROM item WHERE id = @ITEM_ID", invoice));
        }

        [Fact]
        public void EditInvoiceKeepsItsOwnRowsAndOnlyItsOwnersSave()
        {
            long product = Product();
            INVOICE invoice = Invoice(product, 3, 330);
            WebSession s = WebSession.SignIn().Get("Invoice/EditInvoice.aspx?id=" + invoice.ID);
            WebSession.SignIn().Get("Invoice/EditInvoice.aspx?id=" + Invoice(Product(), 1, 110).ID).Click("btnAddProduct").Click("btnAddProduct");   // another session edits another invoice
            // The pop-up reports 7 in stock while the other session's rows exist, yet the grid
            // must keep this invoice's own quantity counted back.
            Pick(s, product, 0, "7");
            Assert.Equal("10.00", s.Value("ctl01$rntxtBalance"));                                   // 7 in stock + this invoice's 3, as on load
            Pick(s.Click("btnAddProduct"), product, 1, "7");
            // Row 1 must hold this session's pick, not a row from the other session's grid.
            Assert.Equal("Widget", Regex.Match(s.Html, "ctl02_lblProductName[^>]*>([^<]*)<").Groups[1].Value);

            // A salesman does not own the invoice, so his save is refused and the row keeps
            // assigned_to 1 and no customer number.
            s = CompanyContactTests.Salesman().Get("Invoice/EditInvoice.aspx?id=" + invoice.ID);
            Assert.Contains("Can not update this invoice", s.Set("txtCustomerNo", "C1").Click("btnTop_Save").Html);
            Assert.Equal(1, Db.Scalar<long>("SELECT assigned_to FROM invoice WHERE id = @ID AND customer_no IS NULL", invoice));
        }

        [Fact]
        public void AddNewInvoiceKeepsItsOwnRowsWhileAnotherUserAddsRows()
        {
            WebSession s = WebSession.SignIn().Get("Invoice/AddNewInvoice.aspx");
            // Another session adds two rows first; this session's added row and pick must still
            // land in its own row 1 and save.
            WebSession.SignIn().Get("Invoice/AddNewInvoice.aspx").Click("btnAddProduct").Click("btnAddProduct");
            Pick(s.Click("btnAddProduct"), Product(), 1);
            Assert.Contains("Add new Invoice successful", s.Click("btnTop_Save").Html);
        }

        [Fact]
        public async Task InvoiceReportShowsTheCustomerAndTheAmountInWordsAndPrintsThemToPdf()
        {
            string name = Db.Unique("Khach");
            // The report shows the customer as surname then name, and both the page and the PDF
            // must show it.
            long contact = Db.Scalar<long>("INSERT INTO contact (sur_name, name) VALUES ('Nguyen', @name) RETURNING id", new { name });
            INVOICE invoice = Invoice(Product(), 1, 1250000, contact);
            // The expected words for the amount 1250000.
            const string words = "Một triệu hai trăm năm mươi nghìn đồng";

            WebSession s = WebSession.SignIn().Get("Invoice/InvoiceReport.aspx?InvoiceID=" + invoice.ID);
            Assert.Contains("Nguyen " + name, WebUtility.HtmlDecode(s.Html));
            Assert.Contains(words, WebUtility.HtmlDecode(s.Html));

            // The print postback names the generated PDF in an iframe src.
            string pdf = Regex.Match(s.Click("print").Html, "<iframe[^>]*src=\"(Print\\w+\\.pdf)\"").Groups[1].Value;
            WebSession.SignIn().Get("Invoice/InvoiceReport.aspx?InvoiceID=" + Invoice(Product(), 1, 110).ID).Click("print").Click("print");   // another session prints another invoice, twice
            // The PDF fetched after the other session's prints must still hold this invoice's
            // customer and amount.
            string text = PdfText(await s.Get("Invoice/" + pdf).Response.Content.ReadAsByteArrayAsync());
            Assert.Contains("Nguyen " + name, text);
            Assert.Contains(words, text);
        }

        [Fact]
        public void DeliveryNoteAddsAndRemovesLinesKeepingWhatIsTyped()
        {
            WebSession s = WebSession.SignIn().Get("Delivery_Note/AddNewDeliveryNote.aspx");
            // Line ctl02 gets 'Bolt', a new line ctl03 gets 'Nut', then ctl02 is deleted.
            s.Set("ctl02$txtProduct", "Bolt").Click("lbtnAddLine").Set("ctl03$txtProduct", "Nut").Click("ctl02$lbtnDelete");
            // Exactly one product input must remain, still holding 'Nut', so typed values move
            // with their lines.
            Assert.Equal(new[] { "Nut" }, Regex.Matches(s.Html, "<input[^>]*txtProduct\"[^>]*>").Cast<Match>().Select(m => Regex.Match(m.Value, "value=\"([^\"]*)\"").Groups[1].Value).ToArray());
        }

        // The text shown by the PDF's Tj operators, read through the fonts' ToUnicode maps (the PDF's fonts are Identity-H).
        private static string PdfText(byte[] pdf)
        {
            PdfReader reader = new PdfReader(pdf);
            // Every object is scanned, but streams with a Length1 entry (embedded font files) are
            // skipped, leaving content streams and ToUnicode maps.
            List<byte[]> streams = Enumerable.Range(1, reader.XrefSize - 1).Select(reader.GetPdfObject).OfType<PrStream>()
                .Where(st => st.Get(PdfName.Length1) == null).Select(PdfReader.GetStreamBytes).ToList();
            // Maps each two-byte glyph code to its Unicode character.
            Dictionary<int, char> map = new Dictionary<int, char>();
            foreach (byte[] bytes in streams)
                foreach (Match m in Regex.Matches(Encoding.ASCII.GetString(bytes), "<(\\w{4})><(\\w{4})><(\\w{4})>"))
                {
                    int[] v = Enumerable.Range(1, 3).Select(i => Convert.ToInt32(m.Groups[i].Value, 16)).ToArray();
                    for (int code = v[0]; code <= v[1]; code++)
                        map[code] = (char)(v[2] + code - v[0]);
                }
            StringBuilder text = new StringBuilder();
            foreach (byte[] bytes in streams)
            {
                // Every stream is parsed as content, the maps included, but only operations ending
                // in Tj add text.
                PdfContentParser parser = new PdfContentParser(new PrTokeniser(bytes));
                List<PdfObject> operands = new List<PdfObject>();
                // Parse fills operands with one operation's operands followed by its operator, and
                // returns an empty list at the end of the stream.
                while (parser.Parse(operands).Count > 0)
                    if (operands[operands.Count - 1].ToString() == "Tj")
                    {
                        // Identity-H strings hold two big-endian bytes per glyph, and a code
                        // missing from the map becomes '?'.
                        byte[] s = ((PdfString)operands[0]).GetBytes();
                        for (int i = 0; i + 1 < s.Length; i += 2)
                            text.Append(map.TryGetValue(s[i] << 8 | s[i + 1], out char c) ? c : '?');
                    }
            }
            return text.ToString();
        }
    }
}
