<%@ Page Language="C#" AutoEventWireup="true" Inherits="Transactions_TA_UI_Transactions_BonusLeaveList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Bonus Leave</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3><asp:Label ID="lbl_HeaderBonusLeave" runat="server" /></h3>
        <ul>
            <li><asp:Label ID="lbl_BonusLeaveAllocation" runat="server" /></li>
            <li><asp:Label ID="lbl_BonusLeaveApproval" runat="server" /></li>
        </ul>
    </form>
</body>
</html>
