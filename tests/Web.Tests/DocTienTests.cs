/*
 * Checks that DocTienBangChu spells an amount as Vietnamese words with the given unit appended,
 * covering zero, teens, a zero hundreds or thousands place in the middle, and billions.
 */
using Web.Report_Template;
using Xunit;

namespace Web.Tests
{
    public class DocTienTests
    {
        [Theory]
        [InlineData(0, " đồng", "Không đồng")]
        [InlineData(1250000, " đồng", "Một triệu hai trăm năm mươi nghìn đồng")]
        [InlineData(21, "", "Hai mươi mốt")]
        [InlineData(105, "", "Một trăm linh năm")]
        [InlineData(15, "", "Mười lăm")]
        [InlineData(1005, "", "Một nghìn không trăm linh năm")]
        [InlineData(1000005, "", "Một triệu không trăm linh năm")]
        [InlineData(2000000000, "", "Hai tỷ")]
        public void DocTienBangChu_ReadsTheAmountInVietnameseWords(double amount, string unit, string expected)
        {
            // A new DocTien is made for each case, so no state carries from one amount to the
            // next.
            DocTien docTien = new DocTien();

            Assert.Equal(expected, docTien.DocTienBangChu(amount, unit));
        }
    }
}
