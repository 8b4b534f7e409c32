public partial class BreedMaster
{
    protected global::System.Web.UI.WebControls.Label lblID;
    protected global::System.Web.UI.WebControls.Label lblSrNo;
    protected global::System.Web.UI.WebControls.Label lblUserID;
    protected global::System.Web.UI.WebControls.DropDownList ddlSpeciesType;
    protected global::System.Web.UI.WebControls.TextBox txtBreedName;
    protected global::System.Web.UI.WebControls.Button btnAdd;
    protected global::System.Web.UI.WebControls.GridView GridBreeds;
    protected global::System.Web.UI.WebControls.Button btnSave;
    protected global::System.Web.UI.WebControls.Label lblMsg;
    protected global::System.Web.UI.WebControls.Label lblError;
    protected global::System.Web.UI.WebControls.GridView GridSpecies;
}
