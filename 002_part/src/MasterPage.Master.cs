/*
 * Runs the same session guard as the doctor master: with no user name in session the request goes
 * to the login page, and otherwise the first load shows the name in lblUserName.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class MasterPage : System.Web.UI.MasterPage
{

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack || this.Session["UserName"] == null)
        {
            if (this.Session["UserName"] == null)
            {
                this.Response.Redirect("LoginPage.aspx");
            }
            else
            {
                lblUserName.Text = this.Session["UserName"].ToString();

            }
        }
    }
}
