public partial class DepartmentMaster
{
    protected global::System.Web.UI.WebControls.Label lblID;
    protected global::System.Web.UI.WebControls.Label lblUserID;
    protected global::System.Web.UI.WebControls.TextBox txtDepartmentName;
    protected global::System.Web.UI.WebControls.Button btnSave;
    protected global::System.Web.UI.WebControls.Label lblMsg;
    protected global::System.Web.UI.WebControls.Label lblError;
    protected global::System.Web.UI.WebControls.GridView GridDepartmentMaster;
}
