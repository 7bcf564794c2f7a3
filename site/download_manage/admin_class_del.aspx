<%@ Page Language="C#" AutoEventWireup="true" Inherits="download_manage_admin_class_del" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">

<html xmlns="http://www.w3.org/1999/xhtml">
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>删除下载类别</title>
</head>
<body>
    <form id="form1" runat="server">
    <div>
        类别编号: <asp:TextBox ID="TextBox1" runat="server" ReadOnly="true"></asp:TextBox>
        <asp:Button ID="Button1" runat="server" Text="删除类别及其下载" OnClick="Del_class" />
    </div>
    </form>
</body>
</html>
