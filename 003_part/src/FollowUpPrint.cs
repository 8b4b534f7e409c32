/*
 * Shows a printable follow-up record to a doctor. After the session, role and FollowUpID checks,
 * it reads the VW_FollowUP row for the doctor labels, the signature image and PatientDetails. It
 * then lists the fields of tbl_FollowUp as name/value rows bound to OddColumn. Field names come
 * from sys.columns and values from a second query, and the two are paired by position, so a field
 * appears only where both names agree at the same index. Any failed check redirects to
 * Dashboard.aspx.
 */
using System.Linq;
using System.Data;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.IO;

public partial class FollowUpPrint : System.Web.UI.Page
{
    private UtilFunction.UtilFunctions util = new UtilFunction.UtilFunctions();
    
    private ITextEventsNamespace.ITextEvents itEVens = new ITextEventsNamespace.ITextEvents();
    
    protected void Page_Load(object sender, System.EventArgs e)
    {
        if(!IsPostBack)
        {
            long FollowUpNo;
            // All four conditions must hold: a logged-in session, a FollowUpID present and
            // parseable as a long, and the Doctor role. The parsed number, not the raw query text,
            // is what goes into the queries below.
            if (HttpContext.Current.Session["UserName"] != null && HttpContext.Current.Request.QueryString["FollowUpID"] != null && Convert.ToString(Session["RoleName"])=="Doctor" && long.TryParse(Request.QueryString["FollowUpID"], out FollowUpNo))
            {
                string FollowUpID = FollowUpNo.ToString();
                DataTable dt = util.Select("Select * from VW_FollowUP where FollowUpID="+FollowUpID);
                // DoctorID holds a comma-separated list of IDs. For example, "4,12" splits to "4"
                // and "12", so session UserID "12" passes while "1" does not. Entries are compared
                // as exact strings, so a space after a comma would stop a match.
                if (dt.Rows.Count == 0 || !dt.Rows[0]["DoctorID"].ToString().Split(',').Contains(Convert.ToString(Session["UserID"])))
                {
                    Response.Redirect("Dashboard.aspx");
                    return;
                }
                
                lblDoctorName.Text=dt.Rows[0]["DocName"].ToString();
                lblSepciality.Text=dt.Rows[0]["SpecialityName"].ToString();
                lblContactNo.Text=dt.Rows[0]["DocMobileNo"].ToString();
                lblMSVCRegistrationNumber.Text=dt.Rows[0]["MSVCRegistrationNumber"].ToString();
                Logo.ImageUrl = "https://clinic.example/Images/VetLogoWithName.png";  
                
                string Path = "https://clinic.example/docimages/";
                Signature.ImageUrl = Path+dt.Rows[0]["DigiSignPath"].ToString();
                
                // CONVERT with style 126 into char(10) gives yyyy-mm-dd text, and these aliased
                // columns follow the table's own columns returned by Select *.
                DataTable dtData = util.Select("Select *,CONVERT(char(10), FollowUpDate, 126) as FollowUpDate,CONVERT(char(10), NextFollowUp, 126) as NextFollowUp  from tbl_FollowUp where FollowUpID=" + FollowUpID);
                PatientDetails.DataSource = dt;
                PatientDetails.DataBind();
                DataTable dtOddTable = new DataTable();
                dtOddTable.Columns.Add("ColumnName");
                dtOddTable.Columns.Add("ColumnData");
                
                string SP = "select c.name as ColumnName,'' as ColumnData from sys.columns c INNER JOIN sys.types t ON t.user_type_id = c.user_type_id WHERE	[object_id] = object_id('tbl_FollowUp')";                
                DataTable dtColumns = util.Select(SP);
                DataTable dtOdd = new DataTable();
                dtOdd.Columns.Add("ColumnName");
                dtOdd.Columns.Add("ColumnData");
                // Index i walks sys.columns and dtData.Columns in step, so it depends on Select *
                // returning the table's columns first and in the same order.
                for (int i = 0; i < dtColumns.Rows.Count; i++)
                {
                    string ColName = dtColumns.Rows[i]["ColumnName"].ToString();
                    string Cname=dtData.Columns[i].ToString();
                    string ColVal = "";
                    if (ColName == Cname)
                        {
                            ColVal=dtData.Rows[0][dtData.Columns[i]].ToString();
                        // Names containing "ID" (case-sensitive, so FollowUpID is dropped),
                        // "TotalBill" or "Charges" are never listed.
                        if (!ColName.Contains("ID")&&!ColName.Contains("TotalBill")&&!ColName.Contains("Charges"))
                        {
                            if (ColName == "FollowUpDate" || ColName == "NextFollowUp")
                            {
                                // A date read back as full date-time text is longer than ten
                                // characters, so it is reformatted as yyyy-MM-dd; a value already
                                // ten characters long is kept as is.
                                if(dtData.Rows[0][dtData.Columns[i]].ToString().Length>10)
                                {
                                    ColVal = string.Format("{0:yyyy-MM-dd}", dtData.Rows[0][dtData.Columns[i]]);
                                }
                            }
                            
                            // An empty value prints as a dash, so no row is blank.
                            if(ColVal=="")
                            {
                                ColVal="-";
                            }
                            DataRow dr = dtOdd.NewRow();
                            dr["ColumnName"] = dtColumns.Rows[i]["ColumnName"].ToString();
                            dr["ColumnData"] = ColVal;   
                            dtOdd.Rows.Add(dr);
                            dtOdd.AcceptChanges();
                        }
                    }
                }
                OddColumn.DataSource = dtOdd;
                OddColumn.DataBind();
            }
            else
            {
                Response.Redirect("Dashboard.aspx");
            }
        }
    }
}
