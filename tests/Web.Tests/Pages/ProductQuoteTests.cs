/*
 * Exercises the product, supplier, product pop-up and quote pages through signed-in WebSessions,
 * seeding products and quotes directly with SQL and reading results back through Db. The quote
 * tests post each line's inputs and line total under row prefixes such as ctl01 and ctl02. They
 * then check the computed line and footer totals and the item and item_detail rows behind a quote.
 * Several tests load pages in other sessions or tabs between opening and saving a page, to show a
 * save still targets its own record. Most tests end by showing that an expired session is sent to
 * the login page.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Web.Tests.Http;
using Xunit;

namespace Web.Tests.Pages
{
    public class ProductQuoteTests
    {
        /// <summary>
        /// Placeholder picture path stored with seeded products; a product added with no upload is
        /// expected to get this same value.
        /// </summary>
        private const string NoImage = "~/ProductImages/no_image_for_this_product.gif";

        /// <summary>
        /// Seeds a product with a balance of 3, assign_to 1 and the placeholder picture, returning
        /// the id through RETURNING. Price, GST and sales percent are nullable, so a caller can
        /// also store NULL.
        /// </summary>
        private static long NewProduct(string name, double? price = 10, double? gst = 0, double? sales = null)
        {
            return Db.Scalar<long>("INSERT INTO product (product_name, unit_price, gst_percent, sales_percent, balance, description, image, assign_to, date_entered) "
                + "VALUES (@name, @price, @gst, @sales, 3, 'Desc', @image, 1, now()) RETURNING id", new { name, price, gst, sales, image = NoImage });
        }

        // A quote of the administrator's with one line: 2 of the product at 10 (total 20).
        private static long NewQuote(string subject, long productID)
        {
            // The item row comes first because both the detail line and the quote refer to its id.
            long item = Db.Scalar<long>("INSERT INTO item (total_price, date_created) VALUES (20, now()) RETURNING id");
            Db.Execute("INSERT INTO item_detail (item_id, product_id, quantity, discount_percent, discount_price, price) VALUES (@item, @productID, 2, 0, 0, 20)", new { item, productID });
            return Db.Scalar<long>("INSERT INTO quote (subject, quote_stage_id, item_id, assigned_to, date_entered) VALUES (@subject, 1, @item, 1, now()) RETURNING id", new { subject, item });
        }

        /// <summary>
        /// Reads the value attribute of the input whose name ends in rntxtTotalPriceFooter, which
        /// holds the quote's grand total as the page rendered it.
        /// </summary>
        private static string Footer(WebSession s)
        {
            return Regex.Match(s.Html, "name=\"[^\"]*rntxtTotalPriceFooter\" value=\"([^\"]*)\"").Groups[1].Value;
        }

        [Fact]
        public void ProductsSearchByNameAndDeleteKeepsThePlaceholderPicture()
        {
            string name = Db.Unique("Search"), other = Db.Unique("Other");
            NewProduct(name);
            NewProduct(other);
            // a salesman's visit (his own products only) leaves the administrator's list whole
            WebSession sales = CompanyContactTests.Salesman().Get("Product/Products.aspx");
            WebSession s = WebSession.SignIn().Get("Product/Products.aspx");
            Assert.Contains(name, s.Html);
            Assert.Contains("No records to display.", sales.Click("btnSearch").Html);     // and his search his own list
            // A non-numeric unit price of ten is posted, and the results that follow show it does
            // not stop the name search.
            s.Set("txtProductName", name).Set("dpDateCreatedTo", "").Set("txtUnitPrice", "ten").Click("btnSearch");
            Assert.Contains(name, s.Html);
            Assert.DoesNotContain(other, s.Html);

            // ctl01 is the first grid row, the only one left after the name search.
            s.Click("ctl01$lbtnDelete");
            Assert.Contains("Delete product successful", s.Html);
            Assert.Equal(0, Db.Scalar<int>("SELECT count(*) FROM product WHERE product_name = @name", new { name }));
            // Deleting a product that uses the placeholder must leave the shared placeholder file
            // on disk.
            Assert.True(File.Exists(Path.Combine(SiteTests.Root(), "src", "ProductImages", "no_image_for_this_product.gif")));

            s.Get(WebSession.Detailed("Product/Products.aspx")).ExpireSession().Click("btnSearch");
            Assert.EndsWith("/Account/Login.aspx", s.Url.AbsolutePath);
        }

        [Fact]
        public void AddProductWithPictureSupplierAndUsageUnit()
        {
            string name = Db.Unique("New"), plain = Db.Unique("Plain");
            long supplier = Db.Scalar<long>("INSERT INTO product_manufacturer (name) VALUES (@n) RETURNING id", new { n = Db.Unique("Sup") });
            byte[] picture = { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 };
            WebSession s = WebSession.SignIn().Get("Product/AddNewProduct.aspx");
            s.Set("txtProductName", name).Set("ddlSupplier", supplier.ToString()).Set("ddlUsageUnit", "2").Set("rntxtUnitprice", "12.5")
                .Set("chbGST", "on").Set("rntxtGST", "10").Set("rntxtQuantity", "7").SetFile("AsyncUpload1", "pic.png", picture).Click("btnTop_Save");
            Assert.Contains("Add new product successful", s.Html);
            // Single throws unless exactly one row has the name, so a doubled save would fail here
            // too.
            var p = Db.Query<dynamic>("SELECT * FROM product WHERE product_name = @name", new { name }).Single();
            Assert.Equal(supplier, (long)p.manufacturer_id);
            Assert.Equal(2L, (long)p.usage_unit_id);
            Assert.Equal(12.5, (double)p.unit_price);
            Assert.Equal(10.0, (double)p.gst_percent);
            Assert.Equal(7.0, (double)p.balance);
            string image = (string)p.image;
            // The upload is stored under ProductImages with its .png extension. Dropping the
            // leading ~/ turns the stored path into a path under the site's src folder.
            Assert.Matches("^~/ProductImages/.+\\.png$", image);
            string file = Path.Combine(SiteTests.Root(), "src", image.Substring(2));
            // The saved file must hold exactly the uploaded bytes. It is deleted afterwards so the
            // test leaves no upload behind.
            Assert.Equal(picture, File.ReadAllBytes(file));
            File.Delete(file);

            // the next product keeps nothing of the previous one
            s.Get("Product/AddNewProduct.aspx").Set("txtProductName", plain).Click("btnTop_Save");
            // Only the name was posted this time, so supplier and usage unit must be NULL and the
            // picture must be the placeholder.
            var q = Db.Query<dynamic>("SELECT * FROM product WHERE product_name = @plain", new { plain }).Single();
            Assert.Null(q.manufacturer_id);
            Assert.Null(q.usage_unit_id);
            Assert.Equal(NoImage, (string)q.image);

            s.Get(WebSession.Detailed("Product/AddNewProduct.aspx")).ExpireSession().Set("txtProductName", plain + "x").Click("btnTop_Save");
            Assert.EndsWith("/Account/Login.aspx", s.Url.AbsolutePath);
        }

        [Fact]
        public void EditProductPriceKeepsItsTaxesAndDeleteRemovesIt()
        {
            long id = NewProduct(Db.Unique("Edit"), price: 20, gst: 10, sales: 5), other = NewProduct(Db.Unique("Other"), price: 20);
            // A fixed creation date makes it possible to prove that saving does not rewrite
            // date_entered.
            Db.Execute("UPDATE product SET date_entered = '2020-01-02' WHERE id = @id", new { id });
            WebSession s = WebSession.SignIn().Get("Product/EditProduct.aspx?id=" + id);
            WebSession.SignIn().Get("Product/EditProduct.aspx?id=" + other);                  // another user opens another product
            s.Tab().Get("Product/EditProduct.aspx?id=" + other);                               // and so does another tab
            // Saving after the other session and tab opened a different product must still update
            // id. The other product keeping its price of 20 shows that nothing leaked across.
            s.Set("rntxtUnitprice", "25").Click("btnTop_Save");
            Assert.Contains("Update product successful", s.Html);
            var p = Db.Query<dynamic>("SELECT * FROM product WHERE id = @id", new { id }).Single();
            Assert.Equal(25.0, (double)p.unit_price);
            // The GST of 10 and sales percent of 5 seeded above survive a change to the price
            // alone.
            Assert.Equal(10.0, (double)p.gst_percent);
            Assert.Equal(5.0, (double)p.sales_percent);
            Assert.Null(p.manufacturer_id);
            Assert.Equal(new DateTime(2020, 1, 2), (DateTime)p.date_entered);
            Assert.Equal(20.0, Db.Scalar<double>("SELECT unit_price FROM product WHERE id = @other", new { other }));

            s.Get("Product/EditProduct.aspx?id=" + id).Set("chbSales", null).Click("btnTop_Save");     // an unchecked tax is cleared
            // Read as double? so a cleared sales percent shows up as NULL rather than zero.
            Assert.Null(Db.Scalar<double?>("SELECT sales_percent FROM product WHERE id = @id", new { id }));

            s.Get("Product/EditProduct.aspx?id=" + id).Click("btnTop_Delete");
            Assert.Contains("Delete product successful", s.Html);
            Assert.Equal(0, Db.Scalar<int>("SELECT count(*) FROM product WHERE id = @id", new { id }));

            // id has been deleted by now, so the expired-session check uses the other product.
            s.Get(WebSession.Detailed("Product/EditProduct.aspx?id=" + other)).ExpireSession().Click("btnTop_Save");
            Assert.EndsWith("/Account/Login.aspx", s.Url.AbsolutePath);
        }

        [Fact]
        public void AddedSupplierAppearsInTheProductPageSupplierList()
        {
            string name = Db.Unique("Supplier");
            WebSession product = WebSession.SignIn().Get("Product/AddNewProduct.aspx");
            // The supplier window is a separate session, so the product page loaded before it
            // knows nothing of the new supplier until it asks.
            WebSession window = WebSession.SignIn().Get("Product/AddNewSupplier.aspx");
            window.Set("txtName", name).Set("txtWebsite", "www.supplier.example").Set("txtPrimaryEmail", "sales@supplier.example").Click("btnSave");
            Assert.Contains("successful", window.Html);
            Assert.Equal(1, Db.Scalar<int>("SELECT count(*) FROM product_manufacturer WHERE name = @name AND website = 'www.supplier.example' AND primary_email = 'sales@supplier.example'", new { name }));

            Assert.DoesNotContain(name, product.Html);
            // An ajax request through RadAjaxManager1 with the LoadSupplier argument refreshes the
            // supplier list in place.
            product.Click("RadAjaxManager1", "LoadSupplier");
            // Whitespace is collapsed to single spaces so the pattern can span the markup, and the
            // (?!</select>) guard keeps the name match inside the ddlSupplier select.
            Assert.Matches("<select name=\"[^\"]*ddlSupplier\"[^>]*>(?:(?!</select>).)*" + name, Regex.Replace(product.Html, "\\s+", " "));
        }

        [Fact]
        public void ProductPopUpSearchesByNameAndCarriesTheProduct()
        {
            string name = Db.Unique("Pop"), other = Db.Unique("Other");
            long id = NewProduct(name, price: 12.5, gst: 10);
            NewProduct(other);
            WebSession s = WebSession.SignIn().Get("SearchPopUp/Product.aspx");
            s.Set("txtProductName", name).Click("btnSearch");
            Assert.DoesNotContain(other, s.Html);
            // The result row carries the product's data as attributes: id and name here, then GST,
            // price and the seeded balance of 3 on the next line.
            Assert.Contains("data-id=\"" + id + "\" data-name=\"" + name + "\"", s.Html);
            Assert.Matches("data-gst=\"10\"\\s+data-price=\"12.5\" data-balance=\"3\"", s.Html);
        }

        [Fact]
        public void QuotesSearchBySubjectAndDelete()
        {
            long product = NewProduct(Db.Unique("QP"));
            string subject = Db.Unique("Subject"), other = Db.Unique("Other");
            long id = NewQuote(subject, product);
            NewQuote(other, product);
            WebSession s = WebSession.SignIn().Get("Quote/Quotes.aspx");
            s.Set("txtSubject", subject).Click("btnSearch");
            Assert.Contains(subject, s.Html);
            Assert.DoesNotContain(other, s.Html);
            s.Set("dpDateCreatedTo", "").Click("btnSearch");                                       // an empty end date is no end
            Assert.Contains(subject, s.Html);

            // ctl01 is the first grid row, the only quote matching the subject.
            s.Click("ctl01$lbtnDelete");
            Assert.Contains("Delete quote successful", s.Html);
            Assert.Equal(0, Db.Scalar<int>("SELECT count(*) FROM quote WHERE id = @id", new { id }));
            s.Get(WebSession.Detailed("Quote/Quotes.aspx")).ExpireSession().Click("btnSearch");
            Assert.EndsWith("Account/Login.aspx", s.Url.AbsolutePath);
        }

        [Fact]
        public void AddQuoteWithTwoLinesAndAPercentAndAPriceDiscount()
        {
            long a = NewProduct(Db.Unique("QA"), price: 100, gst: 10), b = NewProduct(Db.Unique("QB"), price: 50, gst: 0);
            string subject = Db.Unique("Quote");
            WebSession s = WebSession.SignIn().Get("Quote/AddNewQuote.aspx");
            // Choosing a product in the first line posts back so that line is filled from that
            // product.
            s.Set("ctl01$ddlProduct", a.ToString()).Click("ctl01$ddlProduct");
            s.Click("btnAddProduct");
            Assert.DoesNotContain("Subject is required.", s.Html);                                  // a line is added before the subject is typed
            // btnAddProduct added a second line, which the ctl02 prefix addresses.
            s.Set("ctl02$ddlProduct", b.ToString()).Click("ctl02$ddlProduct");
            // as the page script does on each change, the line totals are posted with their inputs
            s.Set("txtSubject", subject).Set("ctl01$rntxtQuantity", "2").Set("ctl01$rntxtDiscountPercent", "10").Set("ctl01$rntxtTotalPrice", "198.00")
                .Set("ctl02$rntxtQuantity", "3").Set("ctl02$Discount", "rbtnPrice").Set("ctl02$rntxtDiscountPrice", "20").Set("ctl02$rntxtTotalPrice", "130.00")
                .Click("btnTop_Save");
            // Line one is 2 × 100 = 200, plus 10% GST = 220, less 10% = 198. Line two is 3 × 50 =
            // 150 with no GST, less 20 = 130.
            Assert.Contains("Add new quote successful", s.Html);
            // The footer sums the lines: 198 + 130 = 328.00.
            Assert.Equal("328.00", Footer(s));
            long item = Db.Scalar<long>("SELECT item_id FROM quote WHERE subject = @subject", new { subject });
            // The item row stores the same 328 total that the footer shows.
            Assert.Equal(328.0, Db.Scalar<double>("SELECT total_price FROM item WHERE id = @item", new { item }));
            // Ordered by id, the lines come back in the order they were added, a then b.
            var lines = Db.Query<dynamic>("SELECT * FROM item_detail WHERE item_id = @item ORDER BY id", new { item });
            Assert.Equal(new[] { a, b }, lines.Select(l => (long)l.product_id));
            Assert.Equal(new[] { 2.0, 3.0 }, lines.Select(l => (double)l.quantity));
            Assert.Equal(new[] { 10.0, 0.0 }, lines.Select(l => (double)l.discount_percent));
            // Each line stores only its own kind of discount, with the other kept as 0.
            Assert.Equal(new[] { 0.0, 20.0 }, lines.Select(l => (double)l.discount_price));
            Assert.Equal(new[] { 198.0, 130.0 }, lines.Select(l => (double)l.price));

            // Even a complete form posted from an expired session is sent to the login page.
            s.Get(WebSession.Detailed("Quote/AddNewQuote.aspx")).ExpireSession().Set("txtSubject", subject + "2").Click("btnTop_Save");
            Assert.EndsWith("Account/Login.aspx", s.Url.AbsolutePath);
        }

        [Fact]
        public void LineTotalIsPriceTimesQuantityPlusGstLessTheDiscountNotBelowZero()
        {
            long a = NewProduct(Db.Unique("RA"), price: 100, gst: 10), b = NewProduct(Db.Unique("RB"), price: 40, gst: 25);
            WebSession s = WebSession.SignIn().Get("Quote/AddNewQuote.aspx");
            s.Set("ctl01$ddlProduct", a.ToString()).Click("ctl01$ddlProduct");
            // quantity first, then another product: its own price and GST count
            s.Set("ctl01$rntxtQuantity", "3").Set("ctl01$ddlProduct", b.ToString()).Click("ctl01$ddlProduct");
            // 3 × 40 = 120, plus 25% GST = 150; the first product's price of 100 no longer counts.
            Assert.Equal("150.00", s.Value("ctl01$rntxtTotalPrice"));

            // A price discount of 1000 would take 150 below zero, so both the line and the footer
            // stop at 0.00.
            s.Set("ctl01$Discount", "rbtnPrice").Set("ctl01$rntxtDiscountPrice", "1000").Set("ctl01$rntxtTotalPrice", "0.00").Click("btnAddProduct");
            Assert.Equal("0.00", s.Value("ctl01$rntxtTotalPrice"));
            Assert.Equal("0.00", Footer(s));
            // a cleared quantity or discount counts as none
            s.Set("ctl01$rntxtQuantity", "").Set("ctl01$rntxtDiscountPrice", "").Set("ctl01$rntxtTotalPrice", "0.00").Click("ctl01$rntxtQuantity");
            // Quantity 1 with the discount cleared gives 40 plus 25% GST = 50.00.
            s.Set("ctl01$rntxtQuantity", "1").Set("ctl01$rntxtTotalPrice", "50.00").Click("btnAddProduct");
            Assert.Equal("50.00", s.Value("ctl01$rntxtTotalPrice"));
        }

        [Fact]
        public void EditQuoteLinesAndDeleteTheQuote()
        {
            long product = NewProduct(Db.Unique("EQ"));
            long id = NewQuote(Db.Unique("Edit"), product);
            // a salesman's own quote: he sees and changes only his own
            long role = Db.Scalar<long>("INSERT INTO role (role_name, active, is_manager) VALUES (@n, true, false) RETURNING id", new { n = Db.Unique("Sales") });
            string name = SiteTests.NewUser("pw", roleID: role);
            long own = NewQuote(Db.Unique("Own"), product);
            // Reassigns the second quote to the new user so he has one quote of his own.
            Db.Execute("UPDATE quote SET assigned_to = (SELECT id FROM users WHERE user_name = @name) WHERE id = @own", new { name, own });
            WebSession sales = WebSession.SignIn(name, "pw").Get("Quote/EditQuote.aspx?id=" + id);
            // The administrator's quote opens for him only as the error block, and his delete is
            // refused.
            Assert.Contains("divError\" style=\"display:block", sales.Html);
            sales.Click("btnTop_Delete");
            Assert.Contains("Can not delete quote", sales.Html);

            WebSession s = WebSession.SignIn().Get("Quote/EditQuote.aspx?id=" + id);
            sales.Get("Quote/EditQuote.aspx?id=" + own);                                         // opened meanwhile
            // 5 × 10 = 50.00 is posted along with the new quantity.
            s.Set("ctl01$rntxtQuantity", "5").Set("ctl01$rntxtTotalPrice", "50.00").Click("btnTop_Save");
            Assert.Contains("Update quote successful", s.Html);
            long item = Db.Scalar<long>("SELECT item_id FROM quote WHERE id = @id", new { id });
            Assert.Equal(50.0, Db.Scalar<double>("SELECT total_price FROM item WHERE id = @item", new { item }));
            Assert.Equal(5.0, Db.Scalar<double>("SELECT quantity FROM item_detail WHERE item_id = @item", new { item }));
            // The quote's owner stays 1 after the save, even though another user loaded a page in
            // between.
            Assert.Equal(1L, Db.Scalar<long>("SELECT assigned_to FROM quote WHERE id = @id", new { id }));

            // product lines: a new product with the price discount cleared, then two added lines, the salesman's page opened between
            long other = NewProduct(Db.Unique("EQ2"), price: 4);
            // Switching the first line to a product priced 4, with quantity 5 and the price
            // discount left empty, gives 5 × 4 = 20.00.
            s.Get("Quote/EditQuote.aspx?id=" + id).Set("ctl01$Discount", "rbtnPrice").Set("ctl01$rntxtDiscountPrice", "").Set("ctl01$ddlProduct", other.ToString()).Click("ctl01$ddlProduct");
            Assert.Equal("20.00", s.Value("ctl01$rntxtTotalPrice"));
            s.Click("btnAddProduct");
            sales.Get("Quote/EditQuote.aspx?id=" + own);
            s.Set("ctl02$rntxtQuantity", "4").Click("btnAddProduct");
            // Earlier lines keep their quantities across the postbacks, and the third, just-added
            // line starts at 0.
            Assert.Equal(new[] { "5.00", "4.00", "0.00" }, new[] { "ctl01", "ctl02", "ctl03" }.Select(r => s.Value(r + "$rntxtQuantity")));

            s.Get(WebSession.Detailed("Quote/EditQuote.aspx?id=" + id)).ExpireSession().Click("btnTop_Delete");
            Assert.EndsWith("Account/Login.aspx", s.Url.AbsolutePath);
            // A fresh admin session is needed because s was expired.
            s = WebSession.SignIn().Get("Quote/EditQuote.aspx?id=" + id).Click("btnTop_Delete");
            Assert.Contains("Delete quote successful", s.Html);
            Assert.Equal(0, Db.Scalar<int>("SELECT count(*) FROM quote WHERE id = @id", new { id }));
            // Deleting the quote also removes its item row.
            Assert.Equal(0, Db.Scalar<int>("SELECT count(*) FROM item WHERE id = @item", new { item }));
        }
    }
}
