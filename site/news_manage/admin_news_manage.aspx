<%@ Page Language="C#" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">

<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>新闻管理</title>
</head>
<body>
    <form id="form1" runat="server">
    <div>
        <a href="admin_news.aspx">添加新闻</a> | <a href="admin_news_addclass.aspx">新闻类别</a> | <a href="../admin.aspx">管理首页</a>
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" DataSourceID="SqlDataSource1">
            <Columns>
                <asp:BoundField DataField="title" HeaderText="标题" />
                <asp:BoundField DataField="bigclassname" HeaderText="类别" />
                <asp:HyperLinkField Text="修改" DataNavigateUrlFields="bh" DataNavigateUrlFormatString="admin_news_modi.aspx?bh={0}" />
                <asp:HyperLinkField Text="删除" DataNavigateUrlFields="bh" DataNavigateUrlFormatString="del.aspx?bh={0}" />
            </Columns>
        </asp:GridView>
        <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:appdata %>"
            SelectCommand="select bh, title, bigclassname from news order by bh desc"></asp:SqlDataSource>
    </div>
    </form>
</body>
</html>
