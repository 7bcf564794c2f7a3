<%@ Page Language="C#" AutoEventWireup="true" Inherits="shop_manage_admin_shops_del" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">

<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>删除商品</title>
</head>
<body>
    <form id="form1" runat="server">
    <div>
        编号: <asp:TextBox ID="TextBox1" runat="server" ReadOnly="true"></asp:TextBox>
        文件: <asp:TextBox ID="TextBox2" runat="server" ReadOnly="true"></asp:TextBox>
        类别: <asp:TextBox ID="TextBox3" runat="server" ReadOnly="true"></asp:TextBox>
        <asp:Button ID="Button1" runat="server" Text="删除" OnClick="Del_news" />
    </div>
    </form>
</body>
</html>
