public partial class DoctorMaster
{
    protected global::System.Web.UI.WebControls.Label lblID;
    protected global::System.Web.UI.WebControls.Label lblUserID;
    protected global::System.Web.UI.WebControls.Label lblImagePath;
    protected global::System.Web.UI.WebControls.Label lblDigiSignPath;
    protected global::System.Web.UI.WebControls.TextBox txtDoctorName;
    protected global::System.Web.UI.WebControls.TextBox txtDocAddress;
    protected global::System.Web.UI.WebControls.TextBox txtMobNum;
    protected global::System.Web.UI.WebControls.CheckBoxList ddlspeciality;
    protected global::System.Web.UI.WebControls.TextBox txtMSVCRegistrationNumber;
    protected global::System.Web.UI.WebControls.FileUpload ImageUpload;
    protected global::System.Web.UI.WebControls.Button btnImageUpload;
    protected global::System.Web.UI.WebControls.Image DocImage;
    protected global::System.Web.UI.WebControls.FileUpload UploadDigiSignPath;
    protected global::System.Web.UI.WebControls.Button btnSigUpload;
    protected global::System.Web.UI.WebControls.Image DigiSign;
    protected global::System.Web.UI.WebControls.TextBox txtUserName;
    protected global::System.Web.UI.WebControls.TextBox txtPassword;
    protected global::System.Web.UI.WebControls.Button btnSave;
    protected global::System.Web.UI.WebControls.Button btnReset;
    protected global::System.Web.UI.WebControls.Label lblMsg;
    protected global::System.Web.UI.WebControls.Label lblError;
    protected global::System.Web.UI.WebControls.GridView GridDoctorMaster;
}
