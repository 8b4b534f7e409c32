/*
 * Master page code-behind that sets no controls or state when it loads.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Owner_Owner : System.Web.UI.MasterPage
{
    /// <summary>
    /// Empty handler, so nothing here fills lblUserName.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
             
    }
}
