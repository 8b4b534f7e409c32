/*
 * Serves type-ahead suggestions to script callers. Each web method takes the typed text, runs one
 * parameterized SQL Server query that matches it anywhere inside one or more columns, and returns
 * the matching rows as a string array. Every method opens its own connection from the
 * "ConnectionString" configuration entry, fills a DataSet through a SqlDataAdapter, copies each
 * row of the first table into the array in row order, and closes the connection in a finally
 * block. Most entries pack several columns into one string joined with "#", and the column order
 * differs per method. Two methods read session values that other code must set first.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Configuration;
using System.Data.SqlClient;
using System.Web.Security;
using System.Data;


/// <summary>
/// ScriptService lets client script call these methods and receive the arrays as JSON, on top of
/// the SOAP binding declared by the other two attributes.
/// </summary>
[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[System.Web.Script.Services.ScriptService]
public class AutoComplete : System.Web.Services.WebService
{
    /// <summary>
    /// EnableSession gives the method access to Session, though this one reads no session values.
    /// It returns "OwnerID#OwnerName" for owners whose name or alternate number contains the text,
    /// and DISTINCT collapses repeated (OwnerID, OwnerName) pairs into one entry each.
    /// </summary>
    [WebMethod(EnableSession=true)]
    public string[] GetOwnerName(string prefixText)
    {
        DataSet ds = new DataSet();
        SqlConnection conn = new SqlConnection(System.Web.Configuration.WebConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString.Trim());

        // The pattern wraps the parameter in % on both sides, so "an" matches anywhere in the
        // value, not just at the start. The text is passed as a parameter rather than spliced into
        // the SQL.
        String selectSQL = "SELECT Distinct [OwnerID],[OwnerName] from [tbl_PatientMaster] where OwnerName LIKE '%' + @prefixText + '%' or AlternateNo like '%' + @prefixText + '%'";
        SqlCommand selectCMD = new SqlCommand(selectSQL, conn);
        // A null prefix is sent as DBNull, because a parameter whose value is a plain null is
        // treated as not supplied and the command would fail.
        selectCMD.Parameters.AddWithValue("@prefixText", (object)prefixText ?? DBNull.Value);
        conn.Open();
        SqlDataAdapter adapter = new SqlDataAdapter();
        adapter.SelectCommand = selectCMD;
        adapter.Fill(ds);
        {
            // The array is sized from the filled row count, so no match yields an empty array
            // rather than null. The index i keeps the entries in the same order as the rows.
            string[] items = new string[ds.Tables[0].Rows.Count];
            {
                int i = 0;
                try
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // An owner with ID 7 named X becomes "7#X"; callers split on "#" to
                        // separate the key from the display text.
                        items.SetValue(dr["OwnerID"].ToString() + "#" + dr["OwnerName"].ToString(), i);
                        i++;
                    }
                }
                catch { }
                finally
                {
                    // This close runs whether or not the copy loop completes, and the array is
                    // then returned with whatever entries were written.
                    conn.Close();
                }

                return items;
            }
        }
    }

    [WebMethod(EnableSession = true)]
    public string[] GetPatientName(string prefixText)
    {
        // Patients are limited to the owner stored earlier in the session. With no OwnerID stored,
        // the method returns null instead of an array, and callers must handle that.
        if (HttpContext.Current.Session["OwnerID"] == null)
        {
            return null;
        }
        DataSet ds = new DataSet(); string OwnerCode = Session["OwnerID"].ToString();
        SqlConnection conn = new SqlConnection(System.Web.Configuration.WebConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString.Trim());

        // Unlike the owner search, both conditions must hold: the name contains the text and the
        // patient belongs to the stored owner.
        String selectSQL = "SELECT Distinct PatientID, PatientName from [tbl_PatientMaster] where PatientName LIKE '%' + @prefixText + '%' and OwnerID=@OwnerID";
        SqlCommand selectCMD = new SqlCommand(selectSQL, conn);
        selectCMD.Parameters.AddWithValue("@prefixText", (object)prefixText ?? DBNull.Value);
        selectCMD.Parameters.AddWithValue("@OwnerID", OwnerCode);
        conn.Open();
        SqlDataAdapter adapter = new SqlDataAdapter();
        adapter.SelectCommand = selectCMD;
        adapter.Fill(ds);
        {
            string[] items = new string[ds.Tables[0].Rows.Count];
            {
                int i = 0;
                try
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // Entries read "PatientID#PatientName", with the ID first as in the owner
                        // search.
                        items.SetValue(dr["PatientID"].ToString() + "#" + dr["PatientName"].ToString(), i);
                        i++;
                    }
                }
                catch { }
                finally
                {
                    conn.Close();
                }

                return items;
            }
        }
    }


    [WebMethod(EnableSession = true)]
    public string[] GetDietItem(string prefixText)
    {
        string SelectSQl = "";
        DataSet ds = new DataSet();
        SqlConnection conn = new SqlConnection(System.Web.Configuration.WebConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString.Trim());
        SqlCommand selectCMD = new SqlCommand();
        // Session["DietType"] chooses the source. The exact value "Product" searches product
        // names, and any other value is used as the ItemType filter on tbl_TimeMaster.
        if (Session["DietType"] as string == "Product")
        {
            SelectSQl = "SELECT ProductName from [tbl_ProductMaster] where ProductName LIKE '%' + @prefixText + '%'";
        }
        else
        {
            SelectSQl = "SELECT ItemName from [tbl_TimeMaster] where ItemName LIKE '%' + @prefixText + '%' and ItemType=@ItemType";
            // Parameters can be added before CommandText is set, since they are bound only when
            // the adapter executes the command.
            selectCMD.Parameters.AddWithValue("@ItemType", Session["DietType"].ToString());
        }
        selectCMD.CommandText = SelectSQl;
        selectCMD.Connection = conn;
        selectCMD.Parameters.AddWithValue("@prefixText", (object)prefixText ?? DBNull.Value);
        conn.Open();
        SqlDataAdapter adapter = new SqlDataAdapter();
        adapter.SelectCommand = selectCMD;
        adapter.Fill(ds);
        {
            string[] items = new string[ds.Tables[0].Rows.Count];
            {
                int i = 0;
                try
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // Only one column is selected, so entries are plain names with no "#" key.
                        items.SetValue(dr[0].ToString(), i);
                        i++;
                    }
                }
                catch { }
                finally
                {
                    conn.Close();
                }

                return items;
            }
        }
    }
    /// <summary>
    /// This method is declared without EnableSession because it reads no session state. Entries put
    /// the name first, "UnitName#UnitID", which is the reverse of the owner and patient searches.
    /// </summary>
    [WebMethod]
    public string[] GetUnitByNameID(string prefixText)
    {
        DataSet ds = new DataSet();
        SqlConnection conn = new SqlConnection(System.Web.Configuration.WebConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString.Trim());

        // No DISTINCT is applied, so units whose rows repeat in tbl_UnitNames appear as separate
        // entries.
        String selectSQL = "SELECT [UnitID],[UnitName] from [tbl_UnitNames] where UnitName LIKE '%' + @prefixText + '%'";
        SqlCommand selectCMD = new SqlCommand(selectSQL, conn);
        selectCMD.Parameters.AddWithValue("@prefixText", (object)prefixText ?? DBNull.Value);
        conn.Open();
        SqlDataAdapter adapter = new SqlDataAdapter();
        adapter.SelectCommand = selectCMD;
        adapter.Fill(ds);
        {
            string[] items = new string[ds.Tables[0].Rows.Count];
            {
                int i = 0;
                try
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        items.SetValue(dr["UnitName"].ToString() + "#" + dr["UnitID"].ToString(), i);
                        i++;
                    }
                }
                catch { }
                finally
                {
                    conn.Close();
                }

                return items;
            }
        }
    }
    [WebMethod(EnableSession = true)]
    public string[] GetPatient(string prefixText)
    {

        DataSet ds = new DataSet();
        SqlConnection conn = new SqlConnection(System.Web.Configuration.WebConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString.Trim());

        // The text is matched against name, mobile number or OPD number, so digits can hit either
        // number column. No DISTINCT is applied, so repeated rows stay as separate entries.
        String selectSQL = "SELECT [PAT_OPD_NO],[PAT_MOBILE] from tbl_PatReg where PAT_NAME LIKE '%' + @prefixText + '%' or PAT_MOBILE LIKE '%' + @prefixText + '%' or PAT_OPD_NO LIKE '%' + @prefixText + '%'";
        SqlCommand selectCMD = new SqlCommand(selectSQL, conn);
        selectCMD.Parameters.AddWithValue("@prefixText", (object)prefixText ?? DBNull.Value);
        conn.Open();
        SqlDataAdapter adapter = new SqlDataAdapter();
        adapter.SelectCommand = selectCMD;
        adapter.Fill(ds);
        {
            string[] items = new string[ds.Tables[0].Rows.Count];
            {
                int i = 0;
                try
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // Although the name is searched, it is not returned: entries read
                        // "PAT_MOBILE#PAT_OPD_NO".
                        items.SetValue(dr["PAT_MOBILE"].ToString() + "#" + dr["PAT_OPD_NO"].ToString(), i);
                        i++;
                    }
                }
                catch { }
                finally
                {
                    conn.Close();
                }

                return items;
            }
        }
    }

    [WebMethod(EnableSession = true)]
    public string[] GetPatientNew(string prefixText)
    {

        DataSet ds = new DataSet();
        SqlConnection conn = new SqlConnection(System.Web.Configuration.WebConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString.Trim());

        // This is the same search as GetPatient with the name added as a third field. For example,
        // mobile 555, OPD number 17 and name X give "555#17#X".
        String selectSQL = "SELECT [PAT_OPD_NO],[PAT_MOBILE],pat_name from tbl_PatReg where PAT_NAME LIKE '%' + @prefixText + '%' or PAT_MOBILE LIKE '%' + @prefixText + '%' or PAT_OPD_NO LIKE '%' + @prefixText + '%'";
        SqlCommand selectCMD = new SqlCommand(selectSQL, conn);
        selectCMD.Parameters.AddWithValue("@prefixText", (object)prefixText ?? DBNull.Value);
        conn.Open();
        SqlDataAdapter adapter = new SqlDataAdapter();
        adapter.SelectCommand = selectCMD;
        adapter.Fill(ds);
        {
            string[] items = new string[ds.Tables[0].Rows.Count];
            {
                int i = 0;
                try
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // The column is read as PAT_name while the query selects pat_name. DataRow
                        // lookup by name falls back to a case-insensitive match when no exact name
                        // exists, so the lookup finds it.
                        items.SetValue(dr["PAT_MOBILE"].ToString() + "#" + dr["PAT_OPD_NO"].ToString() + "#" + dr["PAT_name"].ToString(), i);
                        i++;
                    }
                }
                catch { }
                finally
                {
                    conn.Close();
                }

                return items;
            }
        }
    }
    [WebMethod(EnableSession = true)]
    public string[] GetRawItem(string prefixText)
    {

        DataSet ds = new DataSet();
        SqlConnection conn = new SqlConnection(System.Web.Configuration.WebConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString.Trim());

        String selectSQL = "SELECT [Item_Code],[ItemName] from tbl_ItemMaster_Raw where ItemName LIKE '%' + @prefixText + '%'";
        SqlCommand selectCMD = new SqlCommand(selectSQL, conn);
        selectCMD.Parameters.AddWithValue("@prefixText", (object)prefixText ?? DBNull.Value);
        conn.Open();
        SqlDataAdapter adapter = new SqlDataAdapter();
        adapter.SelectCommand = selectCMD;
        adapter.Fill(ds);
        {
            string[] items = new string[ds.Tables[0].Rows.Count];
            {
                int i = 0;
                try
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // Raw items come back as "ItemName#Item_Code", name first like units and
                        // parties.
                        items.SetValue(dr["ItemName"].ToString() + "#" + dr["Item_Code"].ToString(), i);
                        i++;
                    }
                }
                catch { }
                finally
                {
                    conn.Close();
                }

                return items;
            }
        }
    }

    [WebMethod]
    public string[] GetPartyName(string prefixText)
    {
        DataSet ds = new DataSet();
        SqlConnection conn = new SqlConnection(System.Web.Configuration.WebConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString.Trim());

        // This method uses no session and no DISTINCT. Entries read "PartyName#PartyCode".
        String selectSQL = "SELECT [PartyName],[PartyCode] from [tbl_PartyMaster] where PartyName LIKE '%' + @prefixText + '%'";
        SqlCommand selectCMD = new SqlCommand(selectSQL, conn);
        selectCMD.Parameters.AddWithValue("@prefixText", (object)prefixText ?? DBNull.Value);
        conn.Open();
        SqlDataAdapter adapter = new SqlDataAdapter();
        adapter.SelectCommand = selectCMD;
        adapter.Fill(ds);
        {
            string[] items = new string[ds.Tables[0].Rows.Count];
            {
                int i = 0;
                try
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        items.SetValue(dr["PartyName"].ToString() + "#" + dr["PartyCode"].ToString(), i);
                        i++;
                    }
                }
                catch { }
                finally
                {
                    conn.Close();
                }

                return items;
            }
        }
    }

    /// <summary>
    /// An instance field initializer, so a new UtilFunctions object is created whenever a service
    /// object is constructed.
    /// </summary>
    UtilFunction.UtilFunctions Objutil = new UtilFunction.UtilFunctions();


}
