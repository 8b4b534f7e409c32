/*
 * A master page code-behind whose empty Page_Load runs no code on any request.
 */
using System;
public partial class DoctorMasterPage : System.Web.UI.MasterPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
