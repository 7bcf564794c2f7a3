<%@ Page Language="C#" AutoEventWireup="true" ValidateRequest="false" Inherits="ASP.download_manage_admin_downloads_modi" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">

<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>修改下载</title>
</head>
<body>
    <form id="form1" runat="server">
    <div>
        编号: <asp:TextBox ID="TextBox5" runat="server" ReadOnly="true"></asp:TextBox><br />
        名称: <asp:TextBox ID="TextBox1" runat="server"></asp:TextBox><br />
        类别: <asp:DropDownList ID="DropDownList1" runat="server" DataSourceID="SqlDataSource1"
            DataTextField="classname" DataValueField="classname"></asp:DropDownList>
        <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:appdata %>"
            SelectCommand="select classname from download_class order by bh"></asp:SqlDataSource>
        等级: <asp:DropDownList ID="DropDownList2" runat="server">
            <asp:ListItem Value="1">一星</asp:ListItem>
            <asp:ListItem Value="2">二星</asp:ListItem>
            <asp:ListItem Value="3">三星</asp:ListItem>
            <asp:ListItem Value="4">四星</asp:ListItem>
            <asp:ListItem Value="5">五星</asp:ListItem>
        </asp:DropDownList><br />
        图片: <asp:TextBox ID="TextBox2" runat="server"></asp:TextBox><br />
        版权: <asp:TextBox ID="TextBox3" runat="server"></asp:TextBox><br />
        开发: <asp:TextBox ID="TextBox4" runat="server"></asp:TextBox><br />
        时间: <asp:TextBox ID="TextBox6" runat="server"></asp:TextBox>
        文件: <asp:TextBox ID="TextBox10" runat="server" ReadOnly="true"></asp:TextBox><br />
        类型: <asp:TextBox ID="TextBox7" runat="server"></asp:TextBox><br />
        发布人: <asp:TextBox ID="TextBox8" runat="server"></asp:TextBox><br />
        地址: <asp:TextBox ID="TextBox9" runat="server"></asp:TextBox><br />
        <asp:TextBox ID="txtContent" runat="server" TextMode="MultiLine"></asp:TextBox>
        <iframe id="eWebEditor1" runat="server" frameborder="0" scrolling="no" width="620" height="360"></iframe><br />
        <asp:TextBox ID="cnWords" runat="server" Visible="false"></asp:TextBox>
        <asp:Button ID="Button1" runat="server" Text="修改" OnClick="Modi_downloads" />
    </div>
    </form>
</body>
</html>
