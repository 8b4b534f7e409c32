using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;

// Mono's HtmlTextWriter indents the text of a multi-line text box inside an indented container, so each
// post-back would add tabs to the value. Web.config maps every asp:TextBox to this class, which renders
// the box on a writer of its own, without that indentation.
public class TextBoxRendering : TextBox
{
    protected override void Render(HtmlTextWriter writer)
    {
        StringWriter html = new StringWriter();
        base.Render(new HtmlTextWriter(html));
        writer.Write(html.ToString());
    }
}
