using System;
public partial class MasterPage : System.Web.UI.MasterPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The first load and any postback without a session check the session; a logged-in
        // user's postbacks keep the label from view state.
        if (!IsPostBack || Session["UserName"] == null)
        {
            //From Session                  
            if (Session["UserName"] == null)
            {
                // An expired or never-set session sends the visitor back to the start page.
                Response.Redirect("Default.aspx");
            }
            else
            {
                lblUserName.Text = Session["UserName"].ToString();                                
            }
        }
    }
}
