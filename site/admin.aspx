<%@ Page Language="C#" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">

<html xmlns="http://www.w3.org/1999/xhtml">
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>后台管理</title>
</head>
<body>
    <h2>新闻</h2>
    <a href="news_manage/admin_news_manage.aspx">新闻管理</a> |
    <a href="news_manage/admin_news.aspx">添加新闻</a> |
    <a href="news_manage/admin_news_addclass.aspx">新闻类别</a>
    <h2>下载</h2>
    <a href="download_manage/admin_downloads_manage.aspx">下载管理</a>
    <h2>商城</h2>
    <a href="shop_manage/admin_shops_manage.aspx">商城管理</a>
    <h2>工具</h2>
    <a href="tools_manage/admin_manage.aspx">管理员</a> |
    <a href="tools_manage/comment_manage.aspx">用户文件夹</a> |
    <a href="templates_manage/tamplates_manage.aspx">模板管理</a>
</body>
</html>
