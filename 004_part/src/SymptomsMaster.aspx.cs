/*
 * A page code-behind whose empty Page_Load means loading the page runs no code.
 */
using System;
using UtilFunction;
public partial class SymptomsMaster : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
     
    }
}
