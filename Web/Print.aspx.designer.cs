public partial class Print
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.DropDownList ddlLanguage;
    protected global::System.Web.UI.WebControls.Label lblTable;
    protected global::System.Web.UI.WebControls.Image Logo;
    protected global::System.Web.UI.WebControls.Label lblDoctorName;
    protected global::System.Web.UI.WebControls.Label lblSepciality;
    protected global::System.Web.UI.WebControls.Label lblContactNo;
    protected global::System.Web.UI.WebControls.Label lblMSVCRegistrationNumber;
    protected global::System.Web.UI.WebControls.Repeater PatientDetails;
    protected global::System.Web.UI.WebControls.Repeater OddColumn;
    protected global::System.Web.UI.WebControls.Image Signature;
}
