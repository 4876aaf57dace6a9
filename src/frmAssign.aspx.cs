/*
 * Shows a five-level drill-down of nested grids (customers, their challans, each challan's items,
 * test types, then parameters) and keeps a working set of chosen parameters and one edited result
 * in Session. Binding the customer grid on the first request sets off a chain: each RowDataBound
 * handler binds the grid nested in its row, and each level's rows come from stored-procedure calls
 * through dbobj. Session["ParaDetails"] holds parameters picked in a modal popup, and
 * Session["ItemInfo"] holds the last updated parameter row. setParaGrid merges the two and binds a
 * parameter grid. The hidden fields hdncustid, hdnchallanid and hdnitemid name the open rows, and
 * most handlers register client scripts so those rows open again after a postback.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DataAccessLayer;
using System.Data.SqlClient;
using AjaxControlToolkit;


public partial class MasterForms_frmAssign : System.Web.UI.Page
{
    /// <summary>
    /// Shared database helper used by every data method. Each query opens dbManager, declares a
    /// parameter count with CreateParameters, fills slots by index with AddParameters, then runs
    /// ExecuteDataSet.
    /// </summary>
    AccessDB dbobj = new AccessDB();
    /// <summary>
    /// UniqueID of the nested grid that a handler acted on during this request. The RowDataBound
    /// handlers compare a grid's UniqueID with it to decide whether to apply gvNewPageIndex and
    /// gvEditIndex. It is a plain field, so it resets on every request.
    /// </summary>
    private string gvUniqueID = string.Empty;
    /// <summary>
    /// -1 follows the GridView.EditIndex rule for no row in edit mode.
    /// </summary>
    private int    gvEditIndex = -1;
    /// <summary>
    /// While this is empty, the sort branch in the RowDataBound handlers is skipped.
    /// </summary>
    private string gvSortExpr = string.Empty;
    /// <summary>
    /// Working reference to a DataTable with ItemID and Remark columns. GridItem_RowDataBound loads
    /// it from Session["ItemInfo"].
    /// </summary>
    DataTable dtItemInfo;
    /// <summary>
    /// Page index copied onto the matched nested grid. It defaults to 0.
    /// </summary>
    int gvNewPageIndex;
    /// <summary>
    /// Sort direction is kept in ViewState so it survives postbacks. It reads as "ASC" when nothing
    /// has been stored yet.
    /// </summary>
    string gvSortDir { get { return ViewState["SortDirection"] as string ?? "ASC"; } set { ViewState["SortDirection"] = value; } }

    /// <summary>
    /// Flips the stored direction and returns the new value. "ASC" becomes "DESC" and "DESC"
    /// becomes "ASC"; any other value is left as it is. On the first call nothing is stored, so it
    /// reads "ASC" and then stores and returns "DESC".
    /// </summary>
    private string GetSortDirection() { switch (gvSortDir) { case "ASC": gvSortDir = "DESC"; break; case "DESC": gvSortDir = "ASC"; break; } return gvSortDir; }
      
    

    /// <summary>
    /// Binds the customer grid only on the first request, which cascades through the nested grids.
    /// The expand scripts are registered on every request, including postbacks.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.Page.IsPostBack)
        {

            

            // Convert.ToString of a null session value gives an empty string, so this branch runs
            // exactly when no "ItemInfo" is stored. The table built here lives only in dtItemInfo
            // for this request and is not put into Session.
            if (Session["ItemInfo"] == null && Convert.ToString(Session["ItemInfo"]) == "")
            {
                dtItemInfo = new DataTable();
                dtItemInfo.Columns.Add("ItemID", "".GetType());
                dtItemInfo.Columns.Add("Remark", "".GetType());
     
            }
            // Binding fires gridCustomer_RowDataBound for each customer row, and that handler
            // loads the challans.
            FillCustomers();
            
        }
        // Calls the client expandcollapse function with "div" plus the hidden field value and a
        // level tag. For example, hdncustid "12" gives expandcollapse('div12','one'). The value is
        // JavaScript-encoded before it is placed inside the quoted literal. The three
        // registrations use different keys.
        ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "Expand", "<SCRIPT LANGUAGE='javascript'>" + "expandcollapse('div" + HttpUtility.JavaScriptStringEncode(hdncustid.Value) + "','one');</script>", false);
        ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "ExpandChallan", "<SCRIPT LANGUAGE='javascript'>" + "expandcollapse('div" + HttpUtility.JavaScriptStringEncode(hdnchallanid.Value) + "','two');</script>", false);
        ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "ExpandItem", "<SCRIPT LANGUAGE='javascript'>" + "expandcollapse('div" + HttpUtility.JavaScriptStringEncode(hdnitemid.Value) + "','three');</script>", false);
        
    }

   
    /// <summary>
    /// Loads customers through sp_tbCustMaster with flag 6 and placeholder values for the other
    /// inputs, then binds the first result table to gridCustomer.
    /// </summary>
    private void FillCustomers()
    {

        System.Data.DataSet dtcust = new System.Data.DataSet();
        dbobj.dbManager.Open();

        // Ten slots are declared and indexes 0 to 9 are filled below. String outputs are given
        // size 150.
        dbobj.dbManager.CreateParameters(10);
        dbobj.dbManager.AddParameters(0, "@flag", 6, "Input", 0);
        dbobj.dbManager.AddParameters(1, "@CustID", 0, "Input", 0);
        dbobj.dbManager.AddParameters(2, "@CustNm", "", "Input", 0);
        dbobj.dbManager.AddParameters(3, "@CustAddress", "", "Input", 0);
        dbobj.dbManager.AddParameters(4, "@CustPhone", "", "Input", 0);
        dbobj.dbManager.AddParameters(5, "@CustEmail", "", "Input", 0);
        dbobj.dbManager.AddParameters(6, "@CustContactPerson", "", "Input", 0);
        
        dbobj.dbManager.AddParameters(7, "@ResultId", 0, "Output", 0);
        dbobj.dbManager.AddParameters(8, "@OutParaID", "inoutparam", "Output", 150);
        dbobj.dbManager.AddParameters(9, "@OutParaTable", "inoutparam", "Output", 150);

        
        dtcust = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbCustMaster");

        


       // With no table or no rows, the grid is left unbound and keeps whatever it held before.
       if (dtcust.Tables.Count > 0 && dtcust.Tables[0].Rows.Count > 0)
        {
            
                this.gridCustomer.DataSource = dtcust.Tables[0];

                this.gridCustomer.DataBind();
        }
    }

    /// <summary>
    /// Fetches the challans of one customer through sp_tbChallanMaster with flag 6. The date and
    /// text inputs are placeholders. The caller binds the returned DataSet.
    /// </summary>
    private DataSet Populatechallan(int customerid)
    {

        System.Data.DataSet dt = new System.Data.DataSet();
        dbobj.dbManager.Open();
        dbobj.dbManager.CreateParameters(14);
        dbobj.dbManager.AddParameters(0, "@flag", 6, "Input", 0);
        dbobj.dbManager.AddParameters(1, "@ChallanID", 0, "Input", 0);
        dbobj.dbManager.AddParameters(2, "@ChallanDate", DateTime.Now, "Input", 0);
        dbobj.dbManager.AddParameters(3, "@CustID", customerid, "Input", 0);
        dbobj.dbManager.AddParameters(4, "@Cust_Challanno", "", "Input", 0);
        dbobj.dbManager.AddParameters(5, "@Cust_ChallanDate", DateTime.Now, "Input", 0);
        dbobj.dbManager.AddParameters(6, "@Challan_Description", "", "Input", 0);
        dbobj.dbManager.AddParameters(7, "@ReportDeliveryDate", DateTime.Now, "Input", 0);
        dbobj.dbManager.AddParameters(8, "@ReceivedBy", 0, "Input", 0);
        dbobj.dbManager.AddParameters(9, "@ReviewedBy", 0, "Input", 0);
        dbobj.dbManager.AddParameters(10, "@Priority", "0", "Input", 0);
        
        dbobj.dbManager.AddParameters(11, "@ResultId", 0, "Output", 0);
        dbobj.dbManager.AddParameters(12, "@OutParaID", "inoutparam", "Output", 150);
        dbobj.dbManager.AddParameters(13, "@OutParaTable", "inoutparam", "Output", 150);
         dt = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbChallanMaster");

         return dt;
    }

    private DataSet PopulateChallanItems(int challanid)
    {

        System.Data.DataSet dt = new System.Data.DataSet();
        dbobj.dbManager.Open();
        dbobj.dbManager.CreateParameters(14);
        dbobj.dbManager.AddParameters(0, "@flag", 7, "Input", 0);
        dbobj.dbManager.AddParameters(1, "@ChallanID",challanid, "Input", 0);
        dbobj.dbManager.AddParameters(2, "@ChallanDate", DateTime.Now, "Input", 0);
        dbobj.dbManager.AddParameters(3, "@CustID", "0", "Input", 0);
        dbobj.dbManager.AddParameters(4, "@Cust_Challanno", "", "Input", 0);
        dbobj.dbManager.AddParameters(5, "@Cust_ChallanDate", DateTime.Now, "Input", 0);
        dbobj.dbManager.AddParameters(6, "@Challan_Description", "", "Input", 0);
        dbobj.dbManager.AddParameters(7, "@ReportDeliveryDate", DateTime.Now, "Input", 0);
        dbobj.dbManager.AddParameters(8, "@ReceivedBy", 0, "Input", 0);
        dbobj.dbManager.AddParameters(9, "@ReviewedBy", 0, "Input", 0);
        dbobj.dbManager.AddParameters(10, "@Priority", "0", "Input", 0);

        dbobj.dbManager.AddParameters(11, "@ResultId", 0, "Output", 0);
        dbobj.dbManager.AddParameters(12, "@OutParaID", "inoutparam", "Output", 150);
        dbobj.dbManager.AddParameters(13, "@OutParaTable", "inoutparam", "Output", 150);
        dt = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbChallanMaster");

        return dt;
    }


    protected void gridCustomer_RowCreated(object sender, GridViewRowEventArgs e)
    {
        GridView grdcust=(GridView)sender;
        string custid = grdcust.ClientID;
        
        int cellcount = e.Row.Cells.Count;
        
    }
    /// <summary>
    /// For each customer data row, binds the nested GridChallan with that customer's challans. With
    /// N customer rows this issues N challan queries, and every challan row then issues its own
    /// item query.
    /// </summary>
    protected void gridCustomer_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        GridViewRow rw = e.Row;
        string datafld = string.Empty;
        
        
        // Header and footer rows have RowIndex -1 and carry no customer, so they are skipped.
        if (e.Row.RowIndex == -1)
        {
           
            return;
        }

        if (rw.DataItem == null)
        {
            return;
        }

        
        
        // The row template must contain a control with ID GridChallan. Otherwise FindControl
        // returns null and the UniqueID read on the next line throws.
        GridView gvNewChallan = (GridView)rw.FindControl("GridChallan");
        // Matches only when a handler in this request stored this grid's UniqueID in gvUniqueID.
        if (gvNewChallan.UniqueID == gvUniqueID)
        {
            gvNewChallan.PageIndex = gvNewPageIndex;
            gvNewChallan.EditIndex = gvEditIndex;

            if (gvSortExpr != string.Empty)
            {
                GetSortDirection();
                string sortStr = " ORDER BY " + string.Format("{0} {1}", gvSortExpr, gvSortDir);
            }
            // Opens this customer's div, using CustID from the bound row.
            ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "Expand", "<SCRIPT LANGUAGE='javascript'>" + "expandcollapse('div" + ((System.Data.DataRowView)(e.Row.DataItem)).Row["CustID"].ToString() + "','one');</script>", false);
        }


        // CustID must convert to an int, or Convert.ToInt32 throws FormatException.
        string custid = ((System.Data.DataRowView)(e.Row.DataItem)).Row["CustID"].ToString();
        gvNewChallan.DataSource =Populatechallan(Convert.ToInt32(custid));
        gvNewChallan.DataBind();



       
        string Promoter = e.Row.ClientID;
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            GridView gvchallan = (GridView)e.Row.FindControl("GridChallan");
            int Count = gvchallan.Rows.Count;
            GridViewRow FooterRow = gvchallan.FooterRow;
        }

    }


    protected void gridCustomer_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        
    }
    protected void gridCustomer_Sorting(object sender, GridViewSortEventArgs e)
    {

    }

    protected void GridChallan_RowCreated(object sender, GridViewRowEventArgs e)
    {

        int cellcount = e.Row.Cells.Count;
        string celldata = string.Empty;
        string hfvalue = string.Empty;

    }
    /// <summary>
    /// For each challan data row, binds its nested GridItem with the challan's items and then
    /// re-registers the expand scripts.
    /// </summary>
    protected void GridChallan_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        int challanid = 0;
        
        string NamingContainer = ((GridView)sender).Parent.Parent.ClientID;
        
        GridView grdchallan = (GridView)sender;
        GridViewRow rw1 = e.Row;
        string datafld = string.Empty;
        if (rw1.RowIndex == -1)
        {
            return;
        }
        
        // The challan row template must contain GridItem, or the UniqueID read below throws.
        GridView gvNewItem = (GridView)rw1.FindControl("GridItem");
        if (gvNewItem.UniqueID == gvUniqueID)
        {
            gvNewItem.PageIndex = gvNewPageIndex;
            gvNewItem.EditIndex = gvEditIndex;

            if (gvSortExpr != string.Empty)
            {
                GetSortDirection();
                string sortStr = " ORDER BY " + string.Format("{0} {1}", gvSortExpr, gvSortDir);
            }
        }


        // ChallanID is read through the DataRowView indexer. It must be numeric for
        // Convert.ToInt32.
        challanid = Convert.ToInt32(((System.Data.DataRowView)(e.Row.DataItem))["ChallanID"]);
        gvNewItem.DataSource = PopulateChallanItems(challanid);
        gvNewItem.DataBind();

        ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "Expand", "<SCRIPT LANGUAGE='javascript'>" + "expandcollapse('div" + HttpUtility.JavaScriptStringEncode(hdncustid.Value) + "','one');</script>", false);
        ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "Expand", "<SCRIPT LANGUAGE='javascript'>" + "expandcollapse('div" + HttpUtility.JavaScriptStringEncode(hdnchallanid.Value) + "','two');</script>", false);
        ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "Expand", "<SCRIPT LANGUAGE='javascript'>" + "expandcollapse('div" + HttpUtility.JavaScriptStringEncode(hdnitemid.Value) + "','three');</script>", false);

      
    }
    protected void GridChallan_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
       
    }
    protected void GridChallan_Sorting(object sender, GridViewSortEventArgs e)
    {
    }


    protected void GridItem_RowCreated(object sender, GridViewRowEventArgs e)
    {

        GridView grditem = (GridView)sender;
        string gridClientID = grditem.ClientID;
        string celldata = string.Empty;
        string hfvalue = string.Empty;
        // Climbs eight Parent levels. The control tree must be at least that deep, or a null
        // Parent throws.
        string NamingContainer = grditem.Parent.Parent.Parent.Parent.Parent.Parent.Parent.Parent.UniqueID;
        string DivID = grditem.NamingContainer.ClientID;
       
    }
    /// <summary>
    /// For each item data row, binds the nested GridTestType and shows the saved remark when
    /// Session["ItemInfo"] belongs to this item.
    /// </summary>
    protected void GridItem_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        GridViewRow rw = e.Row;
        string datafld = string.Empty;


        if (e.Row.RowIndex == -1)
        {

            return;
        }

        if (rw.DataItem == null)
        {
            return;
        }

        
        GridView grditem = (GridView)sender;
        


        GridView gvNewTestType = (GridView)rw.FindControl("GridTestType");
        // Here the item grid itself (sender) is compared with gvUniqueID, not a grid found inside
        // the row.
        if (grditem.UniqueID == gvUniqueID)
        {
            grditem.PageIndex = gvNewPageIndex;
            grditem.EditIndex = gvEditIndex;

            if (gvSortExpr != string.Empty)
            {
                GetSortDirection();
                string sortStr = " ORDER BY " + string.Format("{0} {1}", gvSortExpr, gvSortDir);
            }
        }

        // ItemID is used only for the remark match below.
        string itemid = ((System.Data.DataRowView)(e.Row.DataItem)).Row["ItemID"].ToString();

        // PopulateTestTypes takes no item id, so every item row gets the same test-type list, and
        // each row costs one query.
        gvNewTestType.DataSource = PopulateTestTypes();
        gvNewTestType.DataBind();

        Label lblRemark;

        lblRemark = (Label)e.Row.FindControl("lblremark");

        if (lblRemark != null)
        {
         

            // Only row 0 of the stored table is checked. GridPara_RowUpdating always stores
            // exactly one row. Example: a stored ItemID "7" with Remark "High" puts "High" on the
            // label of the item row whose ItemID is "7". Other rows keep their label text.
            if (Session["ItemInfo"] != null)
            {
                dtItemInfo = (DataTable)Session["ItemInfo"];

                if (dtItemInfo.Rows[0]["ItemID"].ToString() == itemid)
                {
                    lblRemark.Text = dtItemInfo.Rows[0]["Remark"].ToString();  
               
                }

             }
        
        
        }

        
                

        ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "Expand", "<SCRIPT LANGUAGE='javascript'>" + "expandcollapse('div" + HttpUtility.JavaScriptStringEncode(hdncustid.Value) + "','one');</script>", false);
        ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "Expand", "<SCRIPT LANGUAGE='javascript'>" + "expandcollapse('div" + HttpUtility.JavaScriptStringEncode(hdnchallanid.Value) + "','two');</script>", false);
        ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "Expand", "<SCRIPT LANGUAGE='javascript'>" + "expandcollapse('div" + HttpUtility.JavaScriptStringEncode(hdnitemid.Value) + "','three');</script>", false);
    
    }
    protected void GridItem_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        
    }
    protected void GridItem_Sorting(object sender, GridViewSortEventArgs e)
    {
    }

    protected void GridTestType_RowCreated(object sender, GridViewRowEventArgs e)
    {
        
       
    }
    /// <summary>
    /// Handles the "ShowPara" command. It builds a modal popup for the clicked test-type row, loads
    /// that test type's parameters into the popup grid gdvItem, binds the row's GridPara from
    /// Session, and opens the popup.
    /// </summary>
    protected void GridTestType_RowCommand(object sender, GridViewCommandEventArgs e)
    {
    string strScript = string.Empty;
        GridView gdvTestType = (GridView)sender;
        String gvid = gdvTestType.ClientID;
        int testtypeid = 0;
        
        if (e.CommandName == "ShowPara")
        {
            // The command source's NamingContainer is the GridViewRow holding the button. The
            // as-cast yields null for any other container.
            GridViewRow row = ((Control)e.CommandSource).NamingContainer as GridViewRow;
        if (row.RowIndex == -1)
        {
            return;
        }
         if (row.RowType == DataControlRowType.DataRow)
          {
            GridView gvPara = (GridView)(row.FindControl("GridPara"));
            // GridTestType needs DataKeyNames set. Values[0] is its first key, the test type id.
            testtypeid = int.Parse(gdvTestType.DataKeys[row.RowIndex].Values[0].ToString());

            LinkButton lnkShowPara = (LinkButton)row.FindControl("lnkShowPara");
            AjaxControlToolkit.ModalPopupExtender mpeShow = new ModalPopupExtender();
            // The extender ID combines the grid's client id with the 1-based row number, so each
            // row gets its own ID. Row index 0 of grid "G" gives "G_mpeShowPara1".
            mpeShow.ID = gvid + "_mpeShowPara" + (row.RowIndex + 1).ToString();
            mpeShow.TargetControlID = lnkShowPara.UniqueID;
            mpeShow.PopupControlID = "pnlNewPara";
            mpeShow.CancelControlID = btnCancel.UniqueID;
            mpeShow.BackgroundCssClass = "modalBackground";
            // The extender renders only once it is in the control tree, so it is added to the
            // row's second cell.
            row.Cells[1].Controls.Add(mpeShow);
            // Fills the popup grid. The id is also kept in hdntesttype for later requests.
            PopulatePara(testtypeid); 
            hdntesttype.Value = testtypeid.ToString();
            if (row.RowType == DataControlRowType.DataRow)
            {
                setParaGrid(gvPara, testtypeid.ToString());
            }
            // Show makes the popup open when the response renders, without waiting for a click on
            // the target link.
            mpeShow.Show();
        }
        }
    }
    /// <summary>
    /// For each test-type row, binds its nested GridPara from Session through setParaGrid and
    /// re-registers the expand scripts.
    /// </summary>
    protected void GridTestType_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        GridViewRow rw = e.Row;
        string datafld = string.Empty;
        
        
        // Header and footer rows have no DataItem and stop here before TestTypeID is read.
        if (rw.DataItem == null)
        {
            return;
        }
        string testtypeid = ((System.Data.DataRowView)(e.Row.DataItem)).Row["TestTypeID"].ToString();
        GridView gvTestType = (GridView)sender;
        String GndCtID = gvTestType.ClientID;

        if (e.Row.RowType == DataControlRowType.DataRow)
        {
           
            GridView gvpara =(GridView)(e.Row.FindControl("GridPara"));
            // The row's first data key is the test type id that setParaGrid compares against.
            string keyvalue = gvTestType.DataKeys[e.Row.RowIndex].Value.ToString();
            
            setParaGrid(gvpara, keyvalue.ToString());
            LinkButton lnkShowPara = (LinkButton)e.Row.FindControl("lnkShowPara");
            
        }
        ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "Expand", "<SCRIPT LANGUAGE='javascript'>" + "expandcollapse('div" + HttpUtility.JavaScriptStringEncode(hdncustid.Value) + "','one');</script>", false);
        ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "Expand", "<SCRIPT LANGUAGE='javascript'>" + "expandcollapse('div" + HttpUtility.JavaScriptStringEncode(hdnchallanid.Value) + "','two');</script>", false);
        ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "Expand", "<SCRIPT LANGUAGE='javascript'>" + "expandcollapse('div" + HttpUtility.JavaScriptStringEncode(hdnitemid.Value) + "','three');</script>", false);

    }
    
    
   
    /// <summary>
    /// Loads the parameters of one test type through sp_tbTestParaMaster with flag 6 and binds them
    /// to the popup grid gdvItem. On an empty result gdvItem keeps its previous rows.
    /// </summary>
    private void PopulatePara(int testtypeID)
    {
        System.Data.DataSet dt = new System.Data.DataSet();
        dbobj.dbManager.Open();

        dbobj.dbManager.CreateParameters(9);
        dbobj.dbManager.AddParameters(0, "@flag", 6, "Input", 0);
        dbobj.dbManager.AddParameters(1, "@ParaID", 0, "Input", 0);
        dbobj.dbManager.AddParameters(2, "@ParaNm", "temp", "Input", 0);
        dbobj.dbManager.AddParameters(3, "@ParaNomenclature", "temp", "Input", 0);
        dbobj.dbManager.AddParameters(4, "@ParaDescription", "temp", "Input", 0);
        dbobj.dbManager.AddParameters(5, "@TestTypeID", testtypeID, "Input", 0);
        dbobj.dbManager.AddParameters(6, "@ResultId", "inoutparam", "Output", 150);
        dbobj.dbManager.AddParameters(7, "@OutParaID", "inoutparam", "Output", 150);
        dbobj.dbManager.AddParameters(8, "@OutParaTable", "inoutparam", "Output", 150);
        dt = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbTestParaMaster");
      

        if (dt.Tables.Count > 0 && dt.Tables[0].Rows.Count > 0)
        {
            
                gdvItem.DataSource = dt;

                gdvItem.DataBind();
        }
    }

    /// <summary>
    /// Merges the last saved Result and Remark from Session["ItemInfo"] into the parameter rows in
    /// Session["ParaDetails"], then binds them to gvpara. Binding happens only when the stored rows
    /// belong to the given test type. With no ParaDetails, or an empty table, nothing is bound.
    /// </summary>
    public void setParaGrid(GridView gvpara, string testtypeid)
    {

        DataTable newds = new DataTable();
        if (Session["ParaDetails"] != null)
        {

            newds = (DataTable)Session["ParaDetails"];
            if (newds.Rows.Count > 0)
            {
                if (Session["ItemInfo"] != null)
                {
                    DataTable dtnew = (DataTable)Session["ItemInfo"];

                    // Nested loop over parameter rows and saved rows. The cost is the product of
                    // the two row counts.
                    for (int i = 0; i < newds.Rows.Count; i++)
                    {
                        for (int j = 0; j < dtnew.Rows.Count; j++)
                        {
                            // Rows are matched by ParaNm. Example: a ParaDetails row "P1" and an
                            // ItemInfo row "P1" with Result "4" give the ParaDetails row Result
                            // "4" and the saved Remark.
                            if (Convert.ToString(dtnew.Rows[j]["ParaNm"]).ToString() == Convert.ToString(newds.Rows[i]["ParaNm"].ToString()))
                            {
                                newds.Rows[i]["Result"] = Convert.ToString(dtnew.Rows[j]["Result"]);
                                newds.Rows[i]["Remark"] = Convert.ToString(dtnew.Rows[j]["Remark"]);
                            }

                        }
                    }

                }
 
                // Only the first row's TestTypeID decides. Rows holding "3" bind when testtypeid
                // is "3" and leave the grid unbound for "5".
                if (newds.Rows[0]["TestTypeID"].ToString() == testtypeid)
                {
                    gvpara.DataSource = newds;
                    gvpara.DataBind();
                }

            }
        }
    }

    /// <summary>
    /// Rebinds one item grid for a challan id given as a string. The id must be numeric, or
    /// Convert.ToInt32 throws.
    /// </summary>
    public void BindItemInnerGrid(GridView gv1, string id)
    {
        int challanid = Convert.ToInt32(id);
        gv1.DataSource = PopulateChallanItems(challanid);
        gv1.DataBind();
    }
    /// <summary>
    /// Loads the test-type list through sp_tbTestTypeMaster with flag 2 and binds it straight to
    /// the given grid. The parameters match PopulateTestTypes.
    /// </summary>
    public void BindTestInnerGrid(GridView gv1)
    {

        dbobj.dbManager.Open();
        dbobj.dbManager.CreateParameters(10);
        DataSet dtesttype = new DataSet();
        
            dbobj.dbManager.Open();

            dbobj.dbManager.CreateParameters(9);
            dbobj.dbManager.AddParameters(0, "@flag", 2, "Input", 0);
            dbobj.dbManager.AddParameters(1, "@TestTypeId", 0, "Input", 0);
                dbobj.dbManager.AddParameters(2, "@TestTypeNm", "temp", "Input", 0);
                dbobj.dbManager.AddParameters(3, "@TestTypeDescription", 0, "Input", 0);
                dbobj.dbManager.AddParameters(5, "@Observation", 0, "Input", 0);
                dbobj.dbManager.AddParameters(6, "@ResultId", "inoutparam", "Output", 150);
                dbobj.dbManager.AddParameters(7, "@OutParaID", "inoutparam", "Output", 150);
                dbobj.dbManager.AddParameters(8, "@OutParaTable", "inoutparam", "Output", 150);
                 dtesttype = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbTestTypeMaster");

                 gv1.DataSource = dtesttype;
                 gv1.DataBind();
    }

    /// <summary>
    /// Returns the full test-type list through sp_tbTestTypeMaster with flag 2. The second
    /// CreateParameters call sets the slot count used by the AddParameters calls after it.
    /// </summary>
    private DataSet PopulateTestTypes()
    {
        dbobj.dbManager.Open();
        dbobj.dbManager.CreateParameters(10);
        DataSet dtesttype = new DataSet();

        dbobj.dbManager.Open();

        dbobj.dbManager.CreateParameters(9);
        dbobj.dbManager.AddParameters(0, "@flag", 2, "Input", 0);
        dbobj.dbManager.AddParameters(1, "@TestTypeId", 0, "Input", 0);
        dbobj.dbManager.AddParameters(2, "@TestTypeNm", "temp", "Input", 0);
        dbobj.dbManager.AddParameters(3, "@TestTypeDescription", 0, "Input", 0);
        dbobj.dbManager.AddParameters(5, "@Observation", 0, "Input", 0);
        dbobj.dbManager.AddParameters(6, "@ResultId", "inoutparam", "Output", 150);
        dbobj.dbManager.AddParameters(7, "@OutParaID", "inoutparam", "Output", 150);
        dbobj.dbManager.AddParameters(8, "@OutParaTable", "inoutparam", "Output", 150);
        dtesttype = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbTestTypeMaster");

        return dtesttype;
    }



    /// <summary>
    /// Saves the parameters checked in the popup grid as the new Session["ParaDetails"], tagged
    /// with the open customer, challan and item from the hidden fields. It then rebinds every item
    /// grid, so the test-type and parameter grids below them pick up the new selection through
    /// setParaGrid.
    /// </summary>
    protected void btnSavePara_Click(object sender, EventArgs e)
    {

        CheckBox cbSelect;
        int paraId = 0;
        string strCust = string.Empty;
        String strChallan = string.Empty;
        // Every column is typed string, so ids and numbers are stored as text and compared as text
        // in setParaGrid and GridPara_RowDeleting.
        System.Data.DataTable dtSetpara = new System.Data.DataTable();
        dtSetpara.Columns.Add("CustID", "".GetType());
        dtSetpara.Columns.Add("ChallanID", "".GetType());
        dtSetpara.Columns.Add("ItemID", "".GetType());
        dtSetpara.Columns.Add("TestTypeID", "".GetType());
        dtSetpara.Columns.Add("ParaID", "".GetType());
        dtSetpara.Columns.Add("ParaNm", "".GetType());
        dtSetpara.Columns.Add("MinValue", "".GetType());
        dtSetpara.Columns.Add("MaxValue", "".GetType());
        dtSetpara.Columns.Add("Result", "".GetType());
        dtSetpara.Columns.Add("Remark", "".GetType());
        
        // Each popup row must contain a CheckBox with ID Chk, or reading Checked throws.
        foreach (GridViewRow row in gdvItem.Rows)
        {
            cbSelect = (CheckBox)row.FindControl("Chk");
            if (cbSelect.Checked)
            {
                // The first data key is the ParaID, and DataKeys Values[1] supplies the
                // TestTypeID.
                paraId = Convert.ToInt32(gdvItem.DataKeys[row.RowIndex].Value.ToString());

                try
                {
                    // Cells 3 and 4 are HTML-decoded because bound-field text is rendered encoded;
                    // "&lt;5" becomes "<5". Result and Remark start empty.
                    dtSetpara.Rows.Add(hdncustid.Value, hdnchallanid.Value, hdnitemid.Value, gdvItem.DataKeys[row.RowIndex].Values[1].ToString(),paraId.ToString(),
                            row.Cells[2].Text,
                            HttpUtility.HtmlDecode(row.Cells[3].Text), HttpUtility.HtmlDecode(row.Cells[4].Text), "", "");
                }
                catch (Exception)
                {
                }
            }
        }

        // Replaces any earlier selection rather than appending to it.
        Session["ParaDetails"] = dtSetpara;
        




        // Walks the grids already in the control tree instead of querying customers and challans
        // again.
        foreach (GridViewRow rwCust in gridCustomer.Rows)
        {
            if (rwCust.RowType == DataControlRowType.DataRow)
            {
                GridView gvNewChallan = (GridView)rwCust.FindControl("GridChallan");

                foreach (GridViewRow rwChallan in gvNewChallan.Rows)
                {
                   
                    if (rwChallan.RowType == DataControlRowType.DataRow)
                    {
                        // The challan grid's first data key is passed on as the challan id.
                        strChallan = gvNewChallan.DataKeys[rwChallan.RowIndex].Value.ToString();
                        GridView gvNewItem = (GridView)rwChallan.FindControl("GridItem");
                        
                        BindItemInnerGrid(gvNewItem, strChallan);
                    }
                }
            }
        }




        ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "Expand", "<SCRIPT LANGUAGE='javascript'>" + "expandcollapse('div" + HttpUtility.JavaScriptStringEncode(hdncustid.Value) + "','one');</script>");
        ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "Expand", "<SCRIPT LANGUAGE='javascript'>" + "expandcollapse('div" + HttpUtility.JavaScriptStringEncode(hdnchallanid.Value) + "','two');</script>");
        ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "Expand", "<SCRIPT LANGUAGE='javascript'>" + "expandcollapse('div" + HttpUtility.JavaScriptStringEncode(hdnitemid.Value) + "','three');</script>");
    }
   
   

    protected void GridPara_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        
    }
    /// <summary>
    /// Puts one parameter row into edit mode. The nested grid has no data source of its own, so it
    /// is rebound from Session through setParaGrid.
    /// </summary>
    protected void GridPara_RowEditing(object sender, GridViewEditEventArgs e)
    {
        string strKeynm = "";
        GridView gvPara =(GridView)(sender);
        string strPara = ((GridView)sender).ClientID;
        // Four Parent levels up from GridPara is the enclosing GridTestType. This depends on the
        // template nesting, and the cast throws if that structure changes.
        GridView grdTestType =(GridView)gvPara.Parent.Parent.Parent.Parent;
        gvUniqueID = gvPara.UniqueID;
        // EditIndex has to be set before rebinding so that the chosen row renders with its edit
        // template.
        gvPara.EditIndex = e.NewEditIndex;

        // The GridPara's NamingContainer is the test-type row, and its index selects the data key.
        // GridTestType's DataKeyNames must include TestTypeID.
        strKeynm = grdTestType.DataKeys[((GridViewRow)gvPara.NamingContainer).RowIndex].Values["TestTypeID"].ToString();

        setParaGrid(gvPara, strKeynm);

        
        ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "Expand", "<SCRIPT LANGUAGE='javascript'>" + "expandcollapse('div" + HttpUtility.JavaScriptStringEncode(hdncustid.Value) + "','one');</script>");
        ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "Expand", "<SCRIPT LANGUAGE='javascript'>" + "expandcollapse('div" + HttpUtility.JavaScriptStringEncode(hdnchallanid.Value) + "','two');</script>");
        ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "Expand", "<SCRIPT LANGUAGE='javascript'>" + "expandcollapse('div" + HttpUtility.JavaScriptStringEncode(hdnitemid.Value) + "','three');</script>");
    }
    /// <summary>
    /// Leaves edit mode and rebinds from Session. Nothing is written to Session, so values typed
    /// into the edit boxes are dropped.
    /// </summary>
    protected void GridPara_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
        GridView gvPara = (GridView)(sender);
        string strPara = ((GridView)sender).ClientID;
        GridView grdTestType = (GridView)gvPara.Parent.Parent.Parent.Parent;
        gvUniqueID = gvPara.UniqueID;
        
        gvPara.EditIndex = -1;

        string strKeynm = grdTestType.DataKeys[((GridViewRow)gvPara.NamingContainer).RowIndex].Values["TestTypeID"].ToString();

        setParaGrid(gvPara, strKeynm);

  


    }
    protected void GridPara_RowCommand(object sender, GridViewCommandEventArgs e)
    {
       
    }
    /// <summary>
    /// Shows the delete error in a browser alert and marks it handled. Single quotes are stripped
    /// first so the message cannot close the JavaScript string literal.
    /// </summary>
    protected void GridPara_RowDeleted(object sender, GridViewDeletedEventArgs e)
    {
        if ((e.Exception != null))
        {

            ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "Message", "<SCRIPT LANGUAGE='javascript'>alert('"+ e.Exception.Message.ToString().Replace("'", "") +"');</script>", false);
            e.ExceptionHandled = true;
            
        }
        
    }
    /// <summary>
    /// Removes the row whose ParaID equals the grid's data key from Session["ParaDetails"], rebinds
    /// the grid, and reports the result in an alert.
    /// </summary>
    protected void GridPara_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        GridView gdv = (GridView)sender;
        gvUniqueID = gdv.UniqueID;
       
        

        // The row must contain a Label with ID lblparanm. A missing label throws and lands in the
        // catch below.
        string paranm = ((Label)gdv.Rows[e.RowIndex].FindControl("lblparanm")).Text;


        try
        {
           
            // With no ParaDetails in Session, dtDel is null and the Rows read throws into the
            // catch below.
            DataTable dtDel = (DataTable)Session["ParaDetails"];
            if (dtDel.Rows.Count > 0)
            {

                
                // ParaID is a string column, so the key is quoted in the filter. If no row
                // matches, [0] throws and goes to the catch. AcceptChanges removes the deleted row
                // for good, so Rows.Count below counts only what remains.
                dtDel.Select("ParaID = '" + gdv.DataKeys[e.RowIndex].Value + "'")[0].Delete();
                dtDel.AcceptChanges();
                Session["ParaDetails"] = dtDel;
                gdv.EnableViewState = true;
                
                

                // After the last row is removed, a single placeholder row is bound and the grid is
                // hidden. The rows are then cleared, which leaves the table stored in Session on
                // the previous step empty.
                if (dtDel.Rows.Count == 0)
                {

                    DataRow dataRow = dtDel.NewRow();
                    dataRow["CustID"] = "--";
                    dataRow["ChallanID"] = "--";
                    dataRow["ItemID"] = "--";
                    dataRow["TestTypeID"] = "--";
                    dataRow["ParaID"] = "No";
                    dataRow["ParaNm"] = "No ParaNm";
                    dataRow["MinValue"] = "No MinValue";
                    dataRow["MaxValue"] = "No MaxValue";
                    dataRow["Result"] = "No Result";
                    dataRow["Remark"] = "No Remark";
                    dtDel.Rows.Add(dataRow); 
                    gdv.DataSource = dtDel;
                    gdv.DataBind();
                    gdv.Visible = false;
                    dtDel.Rows.Clear();

                }
                else
                {
                    gdv.DataSource = dtDel;
                    gdv.DataBind();
                }
            }
            else
            {
                // The doubled backslash puts \' into the script, which escapes the apostrophe
                // inside the JavaScript string.
                string msg1 = "Can\\'t delete this row..";
                string script1 = string.Format("alert('{0}');", msg1);
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "MyScript", script1, true);
                return;
            }

            string msg = string.Empty;
            string script = string.Empty;

            // When the label is empty the message stays empty, and the alert shows a blank line.
            if (paranm != "")
            {
                msg = paranm + " Deleted Successfully. ";
            }
            
            script = "<script language=\"javascript\">" + "alert('" + HttpUtility.JavaScriptStringEncode(msg) + "'); </script>";
            ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "UserMessage", script, false);
           

            

            ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "Expand", "<SCRIPT LANGUAGE='javascript'>" + "expandcollapse('div" + HttpUtility.JavaScriptStringEncode(hdncustid.Value) + "','one');</script>");
            ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "Expand", "<SCRIPT LANGUAGE='javascript'>" + "expandcollapse('div" + HttpUtility.JavaScriptStringEncode(hdnchallanid.Value) + "','two');</script>");

            ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "Expand", "<SCRIPT LANGUAGE='javascript'>" + "expandcollapse('div" + HttpUtility.JavaScriptStringEncode(hdnitemid.Value) + "','three');</script>", false);
        }

        catch
        {
            // Reached by any failure above: a missing session table, no matching ParaID, or a
            // missing label.
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "MyScript", "alert('Can\\'t delete this row..');", true);
        }

    }
    protected void GridPara_RowUpdated(object sender, GridViewUpdatedEventArgs e)
    {
    }

    /// <summary>
    /// Binds the saved row in Session["ItemInfo"] directly to the grid when its first row's
    /// TestTypeID equals testtypeid.
    /// </summary>
    private void BindParaResult(GridView gvpara, string testtypeid)
    {

        DataTable newds = new DataTable();
        if (Session["ItemInfo"] != null)
        {

           newds = (DataTable)Session["ItemInfo"];
            if (newds.Rows.Count > 0)
            {
                if (newds.Rows[0]["TestTypeID"].ToString() == testtypeid)
                {
                    gvpara.DataSource = newds;
                    gvpara.DataBind();
                }

            }
        }
    }

    /// <summary>
    /// Saves the edited parameter row as the one-row Session["ItemInfo"], leaves edit mode, and
    /// rebinds through setParaGrid. That merge copies the saved Result and Remark into the matching
    /// ParaDetails row.
    /// </summary>
    protected void GridPara_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
        String testtypeid = "";
        
        // Clearing first means the branch below always runs, so ItemInfo only ever holds the row
        // from this update.
        Session["ItemInfo"]=null;
        
        String grditemid = ((GridView)(((GridView)sender).Parent.Parent.Parent.Parent)).ClientID;
      
        GridView grdTestType = (GridView)(((GridView)sender).Parent.Parent.Parent.Parent);

        // The test type id comes from the parent GridTestType's first data key, at the row that
        // contains this GridPara.
        testtypeid = grdTestType.DataKeys[((GridViewRow)((GridView)sender).NamingContainer).RowIndex].Value.ToString();


        GridView grdSun = (GridView)sender;
        if (Session["ItemInfo"] == null)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("CustID", "".GetType());
            dt.Columns.Add("ChallanID", "".GetType());
            dt.Columns.Add("ItemID", "".GetType());
            dt.Columns.Add("TestTypeID", "".GetType());
            dt.Columns.Add("ParaID", "".GetType());
            dt.Columns.Add("ParaNm", "".GetType());
            dt.Columns.Add("MinValue", "".GetType());
            dt.Columns.Add("MaxValue", "".GetType());
            dt.Columns.Add("Result", "".GetType());
            dt.Columns.Add("Remark", "".GetType());

            // In a template cell, Controls[0] is the literal markup before the first server
            // control. So Controls[1] is the first TextBox and Controls[3] the second server
            // control. Changing the template's markup shifts these indexes and breaks the casts.
            dt.Rows.Add(hdncustid.Value,hdnchallanid.Value, hdnitemid.Value, testtypeid, grdSun.DataKeys[e.RowIndex].Value.ToString(), ((Label)grdSun.Rows[e.RowIndex].Cells[1].Controls[3]).Text,
                ((TextBox)grdSun.Rows[e.RowIndex].Cells[2].Controls[1]).Text, ((TextBox)grdSun.Rows[e.RowIndex].Cells[3].Controls[1]).Text,
                ((TextBox)grdSun.Rows[e.RowIndex].Cells[4].Controls[1]).Text,
                ((TextBox)grdSun.Rows[e.RowIndex].Cells[5].Controls[1]).Text);
        Session["ItemInfo"] = dt; 
        
        }
        
        gvUniqueID = grdSun.UniqueID;
        // EditIndex must be reset before the rebind so the rows render in item mode again.
        grdSun.EditIndex = -1;

        setParaGrid(grdSun, testtypeid);
    }
    protected void GridPara_RowCreated(object sender, GridViewRowEventArgs e)
    {
        
    }
    protected void GridPara_Sorting(object sender, GridViewSortEventArgs e)
    {
    }
    /// <summary>
    /// In edit rows, wires the result box so that each keystroke calls the client function
    /// setRemark with the row's minimum and maximum values.
    /// </summary>
    protected void GridPara_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        GridView gvPara = (GridView)(sender);

        String strKeynm = "";
        // RowState is a flags value, so the bitwise test also matches combined states such as
        // Alternate | Edit.
        if (e.Row.RowType == DataControlRowType.DataRow && (e.Row.RowState & DataControlRowState.Edit) > 0)//we are in edit mode
        {
            TextBox tresult = (TextBox)e.Row.Cells[4].Controls[1];
            TextBox tmin = (TextBox)e.Row.Cells[2].Controls[1];
            TextBox tmax = (TextBox)e.Row.Cells[3].Controls[1];
            TextBox tremark = (TextBox)e.Row.Cells[5].Controls[1];
            

            if (tmin != null && tmax != null && tresult != null)
            {
                // Min and max are JavaScript-encoded into quoted literals. The remark box's
                // ClientID is inserted unquoted. Min "5" and max "10" give
                // setRemark('5','10',this,<remark client id>).
                tresult.Attributes.Add("onkeyup", "return  setRemark('" + HttpUtility.JavaScriptStringEncode(tmin.Text) + "','" + HttpUtility.JavaScriptStringEncode(tmax.Text) + "',this," + tremark.ClientID + ");");
                   

            }
        }

       

    }

   
}
