/*
 * Service checks for products, loyalty records and email templates: date-range ends, deletes
 * blocked by use, owner filters, and how null or empty filters behave. Rows come from TestData and
 * from unique names, so each test finds only its own records.
 */
using System;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using Web.Tests.Http;
using Xunit;

namespace Web.Tests.Services
{
    public class ProductLoyaltyEmailServiceTests
    {
        [Fact]
        public void GetProductByCondition_DateRangeEndIsExclusive()
        {
            var entered = new DateTime(2001, 2, 3, 10, 0, 0);
            var p = TestData.Product(1, entered);
            // The range [entered, entered + 1s) contains the entry time, while a range that ends
            // exactly at it is empty, so the end is exclusive.
            Assert.Contains(ProductService.GetProductByCondition(entered, entered.AddSeconds(1), p.PRODUCT_NAME, "", null, null), x => x.ID == p.ID);
            Assert.Empty(ProductService.GetProductByCondition(entered.AddDays(-1), entered, p.PRODUCT_NAME, "", null, null));
        }

        [Fact]
        public void DeleteProduct_UsedByAnInvoiceLine_ReturnsZero()
        {
            var p = TestData.Product(5);
            // An invoice line that uses the product makes its delete return 0; a fresh product
            // with no lines deletes with a result of 1.
            InvoiceService.AddNewInvoice(new INVOICE { INVOICE_NUMBER = Db.Unique("INV") }, new ITEM(), TestData.Lines(p.ID, 1));
            Assert.Equal(0, ProductService.DeleteProduct(p.ID));
            Assert.Equal(1, ProductService.DeleteProduct(TestData.Product(5).ID));
        }

        [Fact]
        public void GetLoyaltyByCondition_AssigneeFilterMatchesOwner()
        {
            long owner = TestData.User();
            var loyalty = new LOYALTY { NAME = Db.Unique("Loyal"), ASSIGN_TO_ID = owner, DATE_CREATED = DateTime.Now };
            Assert.Equal(1, LoyaltyService.AddNewLoyalty(loyalty));
            // TestData.User stores name 'Test' and surname 'User', and the assignee's name is
            // expected back as "User Test".
            Assert.Contains(LoyaltyService.GetLoyaltyByCondition(null, null, loyalty.NAME, null, null, owner), x => x.ID == loyalty.ID && x.ASSIGN_TO_NAME == "User Test");
            Assert.Empty(LoyaltyService.GetLoyaltyByCondition(null, null, loyalty.NAME, null, null, 1));
        }

        [Fact]
        public void EmailTemplate_AddSetsIdAndNullFiltersMatchAll()
        {
            var template = new EMAIL_TEMPLATE { TEMPLATE_NAME = Db.Unique("Tpl"), SUBJECT = "Hello", MESSAGE = "Body" };
            Assert.Equal(1, EmailTemplateService.addNewEmailTemplate(template));
            Assert.Equal(template.TEMPLATE_NAME, EmailTemplateService.GetEmailTemplateByID(template.ID).TEMPLATE_NAME);
            // An ID with no row gives null rather than throwing.
            Assert.Null(EmailTemplateService.GetEmailTemplateByID(-1));
            Assert.Contains(EmailTemplateService.GetEmailTemplateByCondition(null, null, null), x => x.ID == template.ID);
            // Empty strings count as no filter, just like null, so the new template is found
            // either way.
            Assert.Contains(EmailTemplateService.GetEmailTemplateByCondition("", "", ""), x => x.ID == template.ID);
        }
    }
}
