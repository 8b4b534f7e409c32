using System;
public partial class MasterPage : System.Web.UI.MasterPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first load checks the session; postbacks skip the redirect and keep the label
        // from view state.
        if (!IsPostBack)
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
