<%@ Page Language="C#" AutoEventWireup="true" Inherits="shop_manage_admin_shops_manage" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">

<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>商城管理</title>
</head>
<body>
    <form id="form1" runat="server">
    <div>
        类别名: <asp:TextBox ID="TextBox1" runat="server"></asp:TextBox>
        <asp:Button ID="Button1" runat="server" Text="添加类别" OnClick="Add_shop_class" />
        <a href="../admin.aspx">管理首页</a>
        <h3>商品类别</h3>
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" DataSourceID="SqlDataSource1">
            <Columns>
                <asp:BoundField DataField="classname" HeaderText="类别" />
                <asp:HyperLinkField Text="修改" DataNavigateUrlFields="classname" DataNavigateUrlFormatString="admin_shops_class_modi.aspx?classname={0}" />
                <asp:HyperLinkField Text="删除" DataNavigateUrlFields="bh" DataNavigateUrlFormatString="admin_class_del.aspx?bh={0}" />
            </Columns>
        </asp:GridView>
        <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:appdata %>"
            SelectCommand="select bh, classname from shop_class order by bh"></asp:SqlDataSource>
        <h3>商品</h3>
        <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="False" DataSourceID="SqlDataSource2">
            <Columns>
                <asp:BoundField DataField="shop_name" HeaderText="名称" />
                <asp:BoundField DataField="bigclassname" HeaderText="类别" />
                <asp:HyperLinkField Text="修改" DataNavigateUrlFields="bh" DataNavigateUrlFormatString="admin_shops_modi.aspx?bh={0}" />
                <asp:HyperLinkField Text="删除" DataNavigateUrlFields="bh" DataNavigateUrlFormatString="admin_shops_del.aspx?bh={0}" />
            </Columns>
        </asp:GridView>
        <asp:SqlDataSource ID="SqlDataSource2" runat="server" ConnectionString="<%$ ConnectionStrings:appdata %>"
            SelectCommand="select bh, shop_name, bigclassname from shops order by bh desc"></asp:SqlDataSource>
    </div>
    </form>
</body>
</html>
