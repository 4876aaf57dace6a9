<%@ Page Language="C#" AutoEventWireup="true" CodeFile="frmAssign.aspx.cs" Inherits="MasterForms_frmAssign" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Assign Test Parameters</title>
    <style type="text/css">
        body { font-family: sans-serif; font-size: 13px; }
        td, th { padding: 2px 6px; vertical-align: top; }
        .modalBackground { background-color: #333; opacity: 0.6; }
        .modalPopup { background-color: #fff; border: 1px solid #666; padding: 10px; }
    </style>
    <script type="text/javascript">
        var hiddenFields = { one: 'hdncustid', two: 'hdnchallanid', three: 'hdnitemid' };

        // Opens or closes the div of a customer ('one'), challan ('two') or item ('three') and keeps the id opened.
        function expandcollapse(divId, level) {
            var div = document.getElementById(divId + '_' + level);
            if (div == null) return;
            if (div.style.display == 'none') {
                div.style.display = 'block';
                document.getElementById(hiddenFields[level]).value = divId.substring(3);
            } else {
                div.style.display = 'none';
            }
        }

        // Fills the remark from whether the result lies within min and max.
        function setRemark(min, max, result, remark) {
            var value = parseFloat(result.value);
            remark.value = isNaN(value) ? '' : (value >= min && value <= max ? 'Within range' : 'Out of range');
            return true;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:HiddenField ID="hdncustid" runat="server" />
        <asp:HiddenField ID="hdnchallanid" runat="server" />
        <asp:HiddenField ID="hdnitemid" runat="server" />
        <asp:HiddenField ID="hdntesttype" runat="server" />

        <asp:GridView ID="gridCustomer" runat="server" AutoGenerateColumns="false" DataKeyNames="CustID"
            OnRowDataBound="gridCustomer_RowDataBound">
            <Columns>
                <asp:TemplateField>
                    <ItemTemplate>
                        <a href="javascript:expandcollapse('div<%# Eval("CustID") %>', 'one');">+</a>
                    </ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="CustNm" HeaderText="Customer" />
                <asp:TemplateField HeaderText="Challans">
                    <ItemTemplate>
                        <div id="div<%# Eval("CustID") %>_one" style="display:none">
                        <asp:GridView ID="GridChallan" runat="server" AutoGenerateColumns="false" DataKeyNames="ChallanID"
                            OnRowDataBound="GridChallan_RowDataBound">
                            <Columns>
                                <asp:TemplateField>
                                    <ItemTemplate>
                                        <a href="javascript:expandcollapse('div<%# Eval("ChallanID") %>', 'two');">+</a>
                                    </ItemTemplate>
                                </asp:TemplateField>
                                <asp:BoundField DataField="Cust_Challanno" HeaderText="Challan" />
                                <asp:TemplateField HeaderText="Items">
                                    <ItemTemplate>
                                        <div id="div<%# Eval("ChallanID") %>_two" style="display:none">
                                        <asp:GridView ID="GridItem" runat="server" AutoGenerateColumns="false"
                                            OnRowDataBound="GridItem_RowDataBound">
                                            <Columns>
                                                <asp:TemplateField>
                                                    <ItemTemplate>
                                                        <a href="javascript:expandcollapse('div<%# Eval("ItemID") %>', 'three');">+</a>
                                                    </ItemTemplate>
                                                </asp:TemplateField>
                                                <asp:BoundField DataField="ItemNm" HeaderText="Item" />
                                                <asp:TemplateField HeaderText="Remark">
                                                    <ItemTemplate>
                                                        <asp:Label ID="lblremark" runat="server" />
                                                    </ItemTemplate>
                                                </asp:TemplateField>
                                                <asp:TemplateField HeaderText="Test Types">
                                                    <ItemTemplate>
                                                        <div id="div<%# Eval("ItemID") %>_three" style="display:none">
                                                        <asp:GridView ID="GridTestType" runat="server" AutoGenerateColumns="false" DataKeyNames="TestTypeID"
                                                            OnRowDataBound="GridTestType_RowDataBound" OnRowCommand="GridTestType_RowCommand">
                                                            <Columns>
                                                                <asp:BoundField DataField="TestTypeNm" HeaderText="Test Type" />
                                                                <asp:TemplateField>
                                                                    <ItemTemplate>
                                                                        <asp:LinkButton ID="lnkShowPara" runat="server" CommandName="ShowPara" Text="Parameters" />
                                                                    </ItemTemplate>
                                                                </asp:TemplateField>
                                                                <asp:TemplateField HeaderText="Picked Parameters">
                                                                    <ItemTemplate>
                                                                        <asp:GridView ID="GridPara" runat="server" AutoGenerateColumns="false" DataKeyNames="ParaID"
                                                                            OnRowDataBound="GridPara_RowDataBound" OnRowEditing="GridPara_RowEditing"
                                                                            OnRowUpdating="GridPara_RowUpdating" OnRowCancelingEdit="GridPara_RowCancelingEdit"
                                                                            OnRowDeleting="GridPara_RowDeleting">
                                                                            <Columns>
                                                                                <asp:CommandField ShowEditButton="true" ShowDeleteButton="true" />
                                                                                <asp:TemplateField HeaderText="Parameter">
                                                                                    <ItemTemplate>
                                                                                        <asp:Label ID="lblparaid" runat="server" Text='<%# Eval("ParaID") %>' Visible="false" />
                                                                                        <asp:Label ID="lblparanm" runat="server" Text='<%# Eval("ParaNm") %>' />
                                                                                    </ItemTemplate>
                                                                                </asp:TemplateField>
                                                                                <asp:TemplateField HeaderText="Min">
                                                                                    <ItemTemplate><%# Eval("MinValue") %></ItemTemplate>
                                                                                    <EditItemTemplate>
                                                                                        <asp:TextBox ID="txtMin" runat="server" Text='<%# Eval("MinValue") %>' Columns="6" />
                                                                                    </EditItemTemplate>
                                                                                </asp:TemplateField>
                                                                                <asp:TemplateField HeaderText="Max">
                                                                                    <ItemTemplate><%# Eval("MaxValue") %></ItemTemplate>
                                                                                    <EditItemTemplate>
                                                                                        <asp:TextBox ID="txtMax" runat="server" Text='<%# Eval("MaxValue") %>' Columns="6" />
                                                                                    </EditItemTemplate>
                                                                                </asp:TemplateField>
                                                                                <asp:TemplateField HeaderText="Result">
                                                                                    <ItemTemplate><%# Eval("Result") %></ItemTemplate>
                                                                                    <EditItemTemplate>
                                                                                        <asp:TextBox ID="txtResult" runat="server" Text='<%# Eval("Result") %>' Columns="6" />
                                                                                    </EditItemTemplate>
                                                                                </asp:TemplateField>
                                                                                <asp:TemplateField HeaderText="Remark">
                                                                                    <ItemTemplate><%# Eval("Remark") %></ItemTemplate>
                                                                                    <EditItemTemplate>
                                                                                        <asp:TextBox ID="txtRemark" runat="server" Text='<%# Eval("Remark") %>' />
                                                                                    </EditItemTemplate>
                                                                                </asp:TemplateField>
                                                                            </Columns>
                                                                        </asp:GridView>
                                                                    </ItemTemplate>
                                                                </asp:TemplateField>
                                                            </Columns>
                                                        </asp:GridView>
                                                        </div>
                                                    </ItemTemplate>
                                                </asp:TemplateField>
                                            </Columns>
                                        </asp:GridView>
                                        </div>
                                    </ItemTemplate>
                                </asp:TemplateField>
                            </Columns>
                        </asp:GridView>
                        </div>
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>

        <asp:Panel ID="pnlNewPara" runat="server" CssClass="modalPopup" style="display:none">
            <asp:GridView ID="gdvItem" runat="server" AutoGenerateColumns="false" DataKeyNames="ParaID,TestTypeID">
                <Columns>
                    <asp:TemplateField>
                        <ItemTemplate>
                            <asp:CheckBox ID="Chk" runat="server" />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="ParaID" HeaderText="ID" />
                    <asp:BoundField DataField="ParaNm" HeaderText="Parameter" />
                    <asp:BoundField DataField="MinValue" HeaderText="Min" />
                    <asp:BoundField DataField="MaxValue" HeaderText="Max" />
                </Columns>
            </asp:GridView>
            <asp:Button ID="btnSavePara" runat="server" Text="Save" OnClick="btnSavePara_Click" />
            <asp:Button ID="btnCancel" runat="server" Text="Cancel" />
        </asp:Panel>
    </form>
</body>
</html>
