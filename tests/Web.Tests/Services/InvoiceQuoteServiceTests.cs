/*
 * Checks the invoice and quote services, including how they change product stock. Each test builds
 * its own product with TestData.Product and its own lines with TestData.Lines, then reads the
 * results back through the services. Invoices take stock when added, and on update they return the
 * old lines before taking the new ones. Quotes replace their lines but never touch stock. TestData
 * is shared with the product tests and makes unique products, lines and a second user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using Web.Tests.Http;
using Xunit;

namespace Web.Tests.Services
{
    public class InvoiceQuoteServiceTests
    {
        [Fact]
        public void AddNewInvoice_SetsIdsAndTakesStock()
        {
            // Balance 10 with lines of 3 and 1, so 10 - (3 + 1) = 6 remains and 4 is counted as
            // out.
            var p = TestData.Product(10);
            var invoice = new INVOICE { INVOICE_NUMBER = Db.Unique("INV"), ASSIGNED_TO = 1, DATE_ENTERED = DateTime.Now };
            var item = new ITEM { DATE_CREATED = DateTime.Now };
            Assert.Equal(1, InvoiceService.AddNewInvoice(invoice, item, TestData.Lines(p.ID, 3, 1)));
            Assert.True(invoice.ID > 0);
            // The add writes the item first and copies its new ID onto the invoice.
            Assert.Equal(item.ID, invoice.ITEM_ID);
            Assert.Equal(invoice.INVOICE_NUMBER, InvoiceService.GetInvoiceByID(invoice.ID).INVOICE_NUMBER);
            var after = ProductService.GetProductByID(p.ID);
            Assert.Equal(6, after.BALANCE);
            Assert.Equal(4, after.QTY_OUT_STOCK);
        }

        [Fact]
        public void UpdateInvoice_GivesBackOldLinesThenTakesNewOnes()
        {
            var p = TestData.Product(10);
            var invoice = new INVOICE { INVOICE_NUMBER = Db.Unique("INV"), DATE_ENTERED = DateTime.Now };
            var item = new ITEM();
            // The first line takes 3 from 10, leaving 7.
            InvoiceService.AddNewInvoice(invoice, item, TestData.Lines(p.ID, 3));
            var edited = new INVOICE { ID = invoice.ID, INVOICE_NUMBER = invoice.INVOICE_NUMBER };
            // The update returns the old 3 (7 → 10) and takes the new 5 (10 → 5); the item's lines
            // are replaced, so one line of 5 remains.
            Assert.Equal(1, InvoiceService.UpdateInvoice(edited, ItemService.GetItemByID(invoice.ITEM_ID), TestData.Lines(p.ID, 5)));
            Assert.Equal(5, ProductService.GetProductByID(p.ID).BALANCE);
            Assert.Equal(5, ItemService.GetListItemDetailByItemID(invoice.ITEM_ID).Single().QUANTITY);
        }

        [Fact]
        public void Quote_AddAndUpdateReplaceLinesAndMoveNoStock()
        {
            var p = TestData.Product(10);
            var quote = new QUOTE { SUBJECT = Db.Unique("Q"), QUOTE_STAGE_ID = 1, DATE_ENTERED = DateTime.Now };
            var item = new ITEM();
            // Two lines of 2 and 4 give two detail rows under the quote's item.
            Assert.Equal(1, QuoteService.AddNewQuote(quote, item, TestData.Lines(p.ID, 2, 4)));
            Assert.Equal(item.ID, quote.ITEM_ID);
            Assert.Equal(2, ItemService.GetListItemDetailByItemID(quote.ITEM_ID).Count);
            Assert.Equal(1, QuoteService.UpdateQuote(new QUOTE { ID = quote.ID, SUBJECT = quote.SUBJECT }, item, TestData.Lines(p.ID, 7)));
            Assert.Equal(7, ItemService.GetListItemDetailByItemID(quote.ITEM_ID).Single().QUANTITY);
            // Even after lines of 2, 4 and then 7, the balance is still 10, so quotes do not take
            // stock.
            Assert.Equal(10, ProductService.GetProductByID(p.ID).BALANCE);
        }

        [Fact]
        public void GetInvoiceDetailByID_HidesAnotherOwnersInvoice()
        {
            long owner = TestData.User();
            var invoice = new INVOICE { INVOICE_NUMBER = Db.Unique("INV"), ASSIGNED_TO = owner, DATE_ENTERED = DateTime.Now };
            InvoiceService.AddNewInvoice(invoice, new ITEM(), new List<ITEM_DETAIL>());
            // Asking as user 1 for another owner's invoice gives null, asking as the owner gives
            // the row, and null as the user skips the owner check.
            Assert.Null(InvoiceService.GetInvoiceDetailByID(invoice.ID, 1));
            Assert.Equal(invoice.ID, InvoiceService.GetInvoiceDetailByID(invoice.ID, owner).InvoiceID);
            Assert.NotNull(InvoiceService.GetInvoiceDetailByID(invoice.ID, null));
        }

        [Fact]
        public void GetQuoteByCondition_TextFilterIsCaseInsensitiveContains()
        {
            var quote = new QUOTE { SUBJECT = Db.Unique("Offer"), DATE_ENTERED = DateTime.Now };
            QuoteService.AddNewQuote(quote, new ITEM(), new List<ITEM_DETAIL>());
            // Twelve characters from inside the subject, upper-cased, so a match proves a
            // case-insensitive "contains". With "x" added the text no longer occurs, so the quote
            // must drop out.
            var part = quote.SUBJECT.Substring(2, 12).ToUpperInvariant();
            Assert.Contains(QuoteService.GetQuoteByCondition(null, null, part, null, "", "", null), q => q.QuoteID == quote.ID);
            Assert.DoesNotContain(QuoteService.GetQuoteByCondition(null, null, part + "x", null, "", "", null), q => q.QuoteID == quote.ID);
        }
    }

    internal static class TestData
    {
        public static PRODUCT Product(double balance, DateTime? entered = null)
        {
            // Balance and in-stock start equal and out-of-stock at zero, so the stock checks can
            // predict exact numbers.
            var p = new PRODUCT { PRODUCT_NAME = Db.Unique("Prod"), BALANCE = balance, QTY_IN_STOCK = balance, QTY_OUT_STOCK = 0, DATE_ENTERED = entered ?? DateTime.Now };
            Assert.Equal(1, ProductService.AddNewProduct(p));
            return p;
        }

        public static List<ITEM_DETAIL> Lines(long productID, params double[] quantities)
        {
            // One line per quantity, with unit price 1 and price equal to the quantity.
            return quantities.Select(q => new ITEM_DETAIL { PRODUCT_ID = productID, QUANTITY = q, UNIT_PRICE = 1, PRICE = q }).ToList();
        }

        // A second user, to own rows that user 1 (admin) does not.
        public static long User()
        {
            // Inserts only the name columns and returns the new key through RETURNING id; the name
            // is 'Test' and the surname 'User'.
            return Db.Scalar<long>("INSERT INTO users (user_name, name, sur_name) VALUES (@n, 'Test', 'User') RETURNING id", new { n = Db.Unique("user") });
        }
    }
}
