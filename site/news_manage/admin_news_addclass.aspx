<%@ Page Language="C#" AutoEventWireup="true" Inherits="class_add" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">

<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>新闻类别</title>
</head>
<body>
    <form id="form1" runat="server">
    <div>
        类别名: <asp:TextBox ID="TextBox1" runat="server"></asp:TextBox>
        <asp:Button ID="Button1" runat="server" Text="添加类别" OnClick="Add_class" />
        <a href="admin_news_manage.aspx">新闻管理</a>
        <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="False" DataSourceID="SqlDataSource1"
            OnSelectedIndexChanged="GridView2_SelectedIndexChanged">
            <Columns>
                <asp:BoundField DataField="bigclassname" HeaderText="类别" />
                <asp:HyperLinkField Text="修改" DataNavigateUrlFields="bigclassname" DataNavigateUrlFormatString="class_modi.aspx?classname={0}" />
                <asp:HyperLinkField Text="删除" DataNavigateUrlFields="bh" DataNavigateUrlFormatString="admin_class_del.aspx?bh={0}" />
            </Columns>
        </asp:GridView>
        <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:appdata %>"
            SelectCommand="select bh, bigclassname from bigclass order by bh"></asp:SqlDataSource>
    </div>
    </form>
</body>
</html>
