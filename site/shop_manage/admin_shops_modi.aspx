<%@ Page Language="C#" AutoEventWireup="true" ValidateRequest="false" Inherits="shop_manage_admin_shops_modi" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">

<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>修改商品</title>
</head>
<body>
    <form id="form1" runat="server">
    <div>
        编号: <asp:TextBox ID="TextBox11" runat="server" ReadOnly="true"></asp:TextBox><br />
        名称: <asp:TextBox ID="TextBox1" runat="server"></asp:TextBox><br />
        类别: <asp:DropDownList ID="DropDownList1" runat="server" DataSourceID="SqlDataSource1"
            DataTextField="classname" DataValueField="classname"></asp:DropDownList>
        <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:appdata %>"
            SelectCommand="select classname from shop_class order by bh"></asp:SqlDataSource><br />
        图片: <asp:TextBox ID="TextBox2" runat="server"></asp:TextBox><br />
        价格: <asp:TextBox ID="TextBox3" runat="server"></asp:TextBox><br />
        地点: <asp:TextBox ID="TextBox4" runat="server"></asp:TextBox><br />
        上架时间: <asp:TextBox ID="TextBox5" runat="server"></asp:TextBox>
        文件: <asp:TextBox ID="TextBox12" runat="server" ReadOnly="true"></asp:TextBox><br />
        下架时间: <asp:TextBox ID="TextBox6" runat="server"></asp:TextBox><br />
        卖家: <asp:TextBox ID="TextBox7" runat="server"></asp:TextBox><br />
        QQ: <asp:TextBox ID="TextBox8" runat="server"></asp:TextBox><br />
        电话: <asp:TextBox ID="TextBox9" runat="server"></asp:TextBox><br />
        Email: <asp:TextBox ID="TextBox10" runat="server"></asp:TextBox><br />
        <asp:TextBox ID="txtContent" runat="server" TextMode="MultiLine"></asp:TextBox>
        <iframe id="eWebEditor1" runat="server" frameborder="0" scrolling="no" width="620" height="360"></iframe><br />
        <asp:TextBox ID="cnWords" runat="server" Visible="false"></asp:TextBox>
        <asp:Button ID="Button1" runat="server" Text="修改" OnClick="Modi_shops" />
    </div>
    </form>
</body>
</html>
