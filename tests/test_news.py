import datetime
import os

import pytest

ERROR = "error/news_error.htm"


def add_class(site, admin, name):
    return admin.submit("news_manage/admin_news_addclass.aspx", {"TextBox1": name})


def add_article(site, admin, name, title="Title", body="<p>Body</p>"):
    add_class(site, admin, name)
    status, location, _ = admin.submit("news_manage/admin_news.aspx", {
        "TextBox1": title, "DropDownList1": name, "DropDownList2": "red", "TextBox2": "Author", "txtContent": body})
    assert (status, location) == (302, site.base + "admin.aspx")
    return site.sql("select bh from news where title=?", title)[0][0]


def pages(site, name):
    return sorted(os.listdir(site.path("news", name)))


def test_add_category_inserts_the_row_and_makes_its_folder(site, admin):
    status, location, _ = add_class(site, admin, "sports")
    assert location == site.base + "news_manage/admin_news_manage.aspx"
    assert site.sql("select count(*) from bigclass where bigclassname='sports'") == [(1,)]
    assert os.path.isdir(site.path("news", "sports"))
    assert 'href="class_modi.aspx?classname=sports"' in admin.get("news_manage/admin_news_addclass.aspx")[2]


@pytest.mark.parametrize("name", ["", "dup", "../outside"])
def test_add_category_refuses_empty_duplicate_and_outside_names(site, admin, name):
    add_class(site, admin, "dup")
    before = site.sql("select * from bigclass")
    assert add_class(site, admin, name)[1] == site.base + ERROR
    assert site.sql("select * from bigclass") == before
    assert not os.path.exists(site.path("outside"))


def test_rename_category_renames_it_in_its_news_and_moves_its_folder(site, admin):
    bh = add_article(site, admin, "old", title="renamed")
    status, location, _ = admin.submit("news_manage/class_modi.aspx?classname=old", {"TextBox1": "new"})
    assert location == site.base + "news_manage/admin_news_manage.aspx"
    assert site.sql("select bigclassname from bigclass where bigclassname in ('old', 'new')") == [("new",)]
    assert site.sql("select bigclassname from news where bh=?", bh) == [("new",)]
    assert not os.path.exists(site.path("news", "old")) and len(pages(site, "new")) == 1


def test_delete_category_deletes_its_news_and_folder(site, admin):
    bh = add_article(site, admin, "gone", title="in gone")
    cls = site.sql("select bh from bigclass where bigclassname='gone'")[0][0]
    admin.submit("news_manage/admin_class_del.aspx?bh=%d" % cls, {})
    assert site.sql("select * from bigclass where bh=?", cls) == []
    assert site.sql("select * from news where bh=?", bh) == []
    assert not os.path.exists(site.path("news", "gone"))


def test_add_article_writes_the_row_and_its_page_from_the_template(site, admin):
    bh = add_article(site, admin, "tech", title="Launch", body="<b>new product</b>")
    assert site.sql("select title, bigclassname, color, author, content from news where bh=?", bh) == [
        ("Launch", "tech", "red", "Author", "<b>new product</b>")]
    [page] = pages(site, "tech")
    html = open(site.path("news", "tech", page), encoding="utf-8").read()
    assert "<b>new product</b>" in html and "Launch" in html and "color:red" in html and "E_" not in html


def test_modify_article_opens_filled_and_rewrites_the_same_page(site, admin):
    bh = add_article(site, admin, "edit", title="Before", body="old body")
    before = pages(site, "edit")
    form = admin.fields(admin.get("news_manage/admin_news_modi.aspx?bh=%d" % bh)[2])
    assert (form["TextBox1"], form["DropDownList1"], form["DropDownList2"], form["txtContent"]) == ("Before", "edit", "red", "old body")
    status, location, _ = admin.submit("news_manage/admin_news_modi.aspx?bh=%d" % bh, {"TextBox1": "After", "txtContent": "new body"})
    assert location == site.base + "news_manage/admin_news_manage.aspx"
    assert site.sql("select title, content from news where bh=?", bh) == [("After", "new body")]
    assert pages(site, "edit") == before
    html = open(site.path("news", "edit", before[0]), encoding="utf-8").read()
    assert "After" in html and "new body" in html and "Before" not in html


def test_articles_at_one_time_of_day_on_two_days_keep_their_own_pages(site, admin):
    bh = add_article(site, admin, "days", title="today")
    [(time,)] = site.sql("select time from news where bh=?", bh)
    day_before = datetime.datetime.strptime(time, "%m/%d/%Y %H:%M:%S") - datetime.timedelta(days=1)
    site.sql("insert into news (title, bigclassname, color, time) values ('day before', 'days', 'red', ?)", str(day_before))
    admin.submit("news_manage/admin_news_modi.aspx?bh=%d" % site.sql("select max(bh) from news")[0][0], {})
    texts = [open(site.path("news", "days", name), encoding="utf-8").read() for name in pages(site, "days")]
    assert len(texts) == 2 and any("today" in text for text in texts)


def test_delete_article_deletes_the_row_and_its_page(site, admin):
    bh = add_article(site, admin, "del", title="to delete")
    admin.submit("news_manage/del.aspx?bh=%d" % bh, {})
    assert site.sql("select * from news where bh=?", bh) == []
    assert pages(site, "del") == []


def test_unknown_numbers_change_nothing(site, admin):
    before = site.sql("select count(*) from bigclass"), site.sql("select count(*) from news")
    assert admin.get("news_manage/del.aspx?bh=9999")[1] == site.base + ERROR
    assert admin.get("news_manage/admin_news_modi.aspx?bh=9999")[1] == site.base + ERROR
    assert "Something made mistake!" in admin.submit("news_manage/admin_class_del.aspx?bh=9999", {})[2]
    assert (site.sql("select count(*) from bigclass"), site.sql("select count(*) from news")) == before


@pytest.mark.parametrize("page", ["admin_news_addclass.aspx", "class_modi.aspx?classname=x", "admin_class_del.aspx?bh=1",
                                  "admin_news.aspx", "admin_news_modi.aspx?bh=1", "del.aspx?bh=1"])
def test_news_pages_send_a_visitor_without_login_to_the_login_page(site, page):
    assert site.browser(login=False).get("news_manage/" + page)[1] == site.base + "default.aspx"
