using System.Data;

namespace Web.Report_Template
{
    // The data set of Report1.rdlc: the page adds its table (ChungTu) itself.
    public class DataSet1 : DataSet
    {
    }
}
