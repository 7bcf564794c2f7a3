<%@ Page Language="C#" AutoEventWireup="true" ValidateRequest="false" Inherits="templates_manage_tamplates_manage" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">

<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>模板管理</title>
</head>
<body>
    <form id="form1" runat="server">
    <div>
        <asp:DropDownList ID="DropDownList1" runat="server">
            <asp:ListItem>新闻模板</asp:ListItem>
            <asp:ListItem>下载模板</asp:ListItem>
            <asp:ListItem>商城模板</asp:ListItem>
        </asp:DropDownList>
        <asp:Button ID="Button4" runat="server" Text="按模板刷新全部页面" OnClick="hurry_fresh" />
        <a href="../admin.aspx">管理首页</a>
        <h3>新闻模板</h3>
        <asp:TextBox ID="TextBox1" runat="server" TextMode="MultiLine" Columns="100" Rows="10"></asp:TextBox><br />
        <asp:Button ID="Button1" runat="server" Text="保存新闻模板" OnClick="add_template_news" />
        <h3>下载模板</h3>
        <asp:TextBox ID="TextBox2" runat="server" TextMode="MultiLine" Columns="100" Rows="10"></asp:TextBox><br />
        <asp:Button ID="Button3" runat="server" Text="保存下载模板" OnClick="add_template_downloads" />
        <h3>商城模板</h3>
        <asp:TextBox ID="TextBox3" runat="server" TextMode="MultiLine" Columns="100" Rows="10"></asp:TextBox><br />
        <asp:Button ID="Button2" runat="server" Text="保存商城模板" OnClick="add_template_shops" />
    </div>
    </form>
</body>
</html>
