public partial class PatientProfile
{
    protected global::System.Web.UI.WebControls.Label lblID;
    protected global::System.Web.UI.WebControls.Label lblOwnerID;
    protected global::System.Web.UI.WebControls.Label lblUserID;
    protected global::System.Web.UI.WebControls.Label lblMsg;
    protected global::System.Web.UI.WebControls.Label lblError;
    protected global::System.Web.UI.WebControls.TextBox txtOwnerName;
    protected global::System.Web.UI.WebControls.TextBox txtPatientName;
    protected global::System.Web.UI.WebControls.Repeater repeatList;
    protected global::System.Web.UI.WebControls.TextBox txtWaNo;
    protected global::System.Web.UI.WebControls.TextBox txtAltNo;
    protected global::System.Web.UI.WebControls.TextBox txtEmailID;
    protected global::System.Web.UI.WebControls.TextBox txtAddress;
    protected global::System.Web.UI.WebControls.TextBox txtDOB;
    protected global::System.Web.UI.WebControls.DropDownList ddlGender;
    protected global::System.Web.UI.WebControls.TextBox txtAge;
    protected global::System.Web.UI.WebControls.TextBox txtWeight;
    protected global::System.Web.UI.WebControls.DropDownList ddlPatientType;
    protected global::System.Web.UI.WebControls.DropDownList ddlSpeciesType;
    protected global::System.Web.UI.WebControls.DropDownList ddlBreed;
    protected global::System.Web.UI.WebControls.TextBox txtAllergies;
    protected global::System.Web.UI.WebControls.TextBox txtHistory;
    protected global::System.Web.UI.WebControls.TextBox txtPrevTreat;
    protected global::System.Web.UI.WebControls.TextBox txtRemark;
    protected global::System.Web.UI.WebControls.TextBox txtNos;
    protected global::System.Web.UI.WebControls.TextBox txtUserName;
    protected global::System.Web.UI.WebControls.TextBox txtPassword;
    protected global::System.Web.UI.WebControls.Repeater RepeaterPatientVisit;
    protected global::System.Web.UI.WebControls.Repeater PatientAppointment;
    protected global::System.Web.UI.WebControls.GridView GridPatientMaster;
}
