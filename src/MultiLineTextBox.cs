using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web
{
    // Every asp:TextBox (tagMapping in Web.config). Mono writes a multi-line box's text after WriteLine(), so the
    // writer indents it with tabs that the browser posts back as part of the value; write the line break plainly.
    public class MultiLineTextBox : TextBox
    {
        protected override void Render(HtmlTextWriter writer)
        {
            if (TextMode != TextBoxMode.MultiLine) { base.Render(writer); return; }
            RenderBeginTag(writer);
            writer.Write("\r\n");
            HttpUtility.HtmlEncode(Text, writer);
            RenderEndTag(writer);
        }
    }
}
