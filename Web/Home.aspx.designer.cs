public partial class Home
{
    protected global::System.Web.UI.WebControls.Label lblUserID;
    protected global::System.Web.UI.WebControls.Label lblMsg;
    protected global::System.Web.UI.WebControls.Label lblError;
    protected global::System.Web.UI.WebControls.Calendar Calender1;
    protected global::System.Web.UI.WebControls.TextBox txtPatientName;
    protected global::System.Web.UI.WebControls.Repeater repeatList;
    protected global::System.Web.UI.WebControls.TextBox txtDoctor;
    protected global::System.Web.UI.WebControls.Repeater DoctorRepeater;
    protected global::System.Web.UI.WebControls.Label lblAppointmentMsg;
    protected global::System.Web.UI.WebControls.Repeater RepeaterPatientVisit;
    protected global::System.Web.UI.WebControls.Label lblFollowUpMsg;
    protected global::System.Web.UI.WebControls.Repeater RepeaterFollowUP;
}
