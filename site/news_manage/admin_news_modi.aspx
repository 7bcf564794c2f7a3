<%@ Page Language="C#" AutoEventWireup="true" ValidateRequest="false" Inherits="modi" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">

<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>修改新闻</title>
</head>
<body>
    <form id="form1" runat="server">
    <div>
        编号: <asp:TextBox ID="TextBox5" runat="server" ReadOnly="true"></asp:TextBox><br />
        标题: <asp:TextBox ID="TextBox1" runat="server"></asp:TextBox><br />
        类别: <asp:DropDownList ID="DropDownList1" runat="server" DataSourceID="SqlDataSource1"
            DataTextField="bigclassname" DataValueField="bigclassname"></asp:DropDownList>
        <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:appdata %>"
            SelectCommand="select bigclassname from bigclass order by bh"></asp:SqlDataSource>
        颜色: <asp:DropDownList ID="DropDownList2" runat="server">
            <asp:ListItem Value="black">黑色</asp:ListItem>
            <asp:ListItem Value="red">红色</asp:ListItem>
            <asp:ListItem Value="blue">蓝色</asp:ListItem>
            <asp:ListItem Value="green">绿色</asp:ListItem>
        </asp:DropDownList><br />
        作者: <asp:TextBox ID="TextBox2" runat="server"></asp:TextBox><br />
        时间: <asp:TextBox ID="TextBox3" runat="server"></asp:TextBox>
        文件: <asp:TextBox ID="TextBox6" runat="server" ReadOnly="true"></asp:TextBox>
        <asp:TextBox ID="TextBox4" runat="server" ReadOnly="true"></asp:TextBox><br />
        <asp:TextBox ID="txtContent" runat="server" TextMode="MultiLine"></asp:TextBox>
        <iframe id="eWebEditor1" runat="server" frameborder="0" scrolling="no" width="620" height="360"></iframe><br />
        <asp:TextBox ID="cnWords" runat="server" Visible="false"></asp:TextBox>
        <asp:Button ID="Button1" runat="server" Text="修改" OnClick="Modi_news" />
    </div>
    </form>
</body>
</html>
