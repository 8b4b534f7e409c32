public partial class SpeciesMaster
{
    protected global::System.Web.UI.WebControls.Label lblID;
    protected global::System.Web.UI.WebControls.Label lblSrNo;
    protected global::System.Web.UI.WebControls.Label lblUserID;
    protected global::System.Web.UI.WebControls.TextBox txtSpeciesName;
    protected global::System.Web.UI.WebControls.DropDownList ddlSpeciesType;
    protected global::System.Web.UI.WebControls.TextBox txtPartName;
    protected global::System.Web.UI.WebControls.TextBox txtPartDetails;
    protected global::System.Web.UI.WebControls.Button btnAdd;
    protected global::System.Web.UI.WebControls.GridView GridSpeciesPartDetails;
    protected global::System.Web.UI.WebControls.Button btnSave;
    protected global::System.Web.UI.WebControls.Label lblMsg;
    protected global::System.Web.UI.WebControls.Label lblError;
    protected global::System.Web.UI.WebControls.GridView GridSpeciesMaster;
}
