public partial class VisitEntry
{
    protected global::System.Web.UI.WebControls.Label lblUserID;
    protected global::System.Web.UI.WebControls.Label lblFollowUpID;
    protected global::System.Web.UI.WebControls.Label lblVisitID;
    protected global::System.Web.UI.WebControls.Label lblPatientID;
    protected global::System.Web.UI.WebControls.Label lblOwnerID;
    protected global::System.Web.UI.WebControls.Label lblMsg;
    protected global::System.Web.UI.WebControls.Label lblError;
    protected global::System.Web.UI.WebControls.TextBox txtPatientName;
    protected global::System.Web.UI.WebControls.TextBox txtOwnerName;
    protected global::System.Web.UI.WebControls.TextBox txtVisitDate;
    protected global::System.Web.UI.WebControls.TextBox txtFollowUpDate;
    protected global::System.Web.UI.WebControls.TextBox txtHistory;
    protected global::System.Web.UI.WebControls.TextBox txtPhyExam;
    protected global::System.Web.UI.WebControls.TextBox txtNotes;
    protected global::System.Web.UI.WebControls.TextBox txtTreatment;
    protected global::System.Web.UI.WebControls.TextBox txtAdvice;
    protected global::System.Web.UI.WebControls.TextBox txtNextFollowUp;
    protected global::System.Web.UI.WebControls.Button btnSave;
}
