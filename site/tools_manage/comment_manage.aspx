<%@ Page Language="C#" AutoEventWireup="true" Inherits="tools_manage_comment_manage" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">

<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>用户文件夹</title>
</head>
<body>
    <form id="form1" runat="server">
    <div>
        文件夹: <asp:TextBox ID="TextBox1" runat="server"></asp:TextBox>
        <asp:DropDownList ID="DropDownList1" runat="server"><asp:ListItem></asp:ListItem></asp:DropDownList>
        <asp:DropDownList ID="DropDownList2" runat="server"><asp:ListItem></asp:ListItem></asp:DropDownList>
        <asp:Button ID="Button1" runat="server" Text="查看" OnClick="search" /><br />
        <asp:Label ID="Label1" runat="server"></asp:Label><br />
        <asp:ListBox ID="ListBox1" runat="server" Rows="10"></asp:ListBox>
    </div>
    </form>
</body>
</html>
