/*
 * Code-behind for a prescription page whose load handler does nothing.
 */
using System;
using System.Web.UI;

    public partial class Prescription : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        
        }
}
