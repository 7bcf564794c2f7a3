<%@ Page Language="C#" AutoEventWireup="true" Inherits="tools_manage_admin_manage" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">

<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>管理员</title>
</head>
<body>
    <form id="form1" runat="server">
    <div>
        用户名: <asp:TextBox ID="TextBox1" runat="server"></asp:TextBox>
        密码: <asp:TextBox ID="TextBox2" runat="server" TextMode="Password"></asp:TextBox>
        <asp:Button ID="Button1" runat="server" Text="添加管理员" OnClick="Add_admin" />
        <a href="../admin.aspx">管理首页</a>
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" DataSourceID="SqlDataSource1">
            <Columns>
                <asp:BoundField DataField="bh" HeaderText="编号" />
                <asp:BoundField DataField="name" HeaderText="用户名" />
                <asp:HyperLinkField Text="改名" DataNavigateUrlFields="name" DataNavigateUrlFormatString="admin_modi.aspx?name={0}" />
            </Columns>
        </asp:GridView>
        <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:appdata %>"
            SelectCommand="select bh, name from admin order by bh"></asp:SqlDataSource>
    </div>
    </form>
</body>
</html>
