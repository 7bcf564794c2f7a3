import os

import pytest

ERROR = "error/news_error.htm"
MANAGE = "download_manage/admin_downloads_manage.aspx"


def add_class(admin, name):
    return admin.submit(MANAGE, {"TextBox1": name})


def add_download(site, admin, cls, name="Tool"):
    """Rows of downloads come from a part of the site outside this code, so they go straight into the database."""
    add_class(admin, cls)
    site.sql("insert into downloads (name, bigclassname, dengji, pic, banquan, infor, kaifa, time, leixing, admin, place)"
             " values (?, ?, '3', 'p.png', 'free', '<p>info</p>', 'us', '2026-12-14 09:05:07', 'zip', 'admin', 'f.zip')", name, cls)
    return site.sql("select max(bh) from downloads")[0][0]


def page(site, cls):
    return site.path("downloads", cls, "20261214090507.html")


def test_add_category_inserts_the_row_and_makes_its_folder(site, admin):
    bh = add_download(site, admin, "apps")
    assert site.sql("select count(*) from download_class where classname='apps'") == [(1,)]
    assert os.path.isdir(site.path("downloads", "apps"))
    body = admin.get(MANAGE)[2]
    assert 'href="class_modi.aspx?classname=apps"' in body and 'href="admin_downloads_modi.aspx?bh=%d"' % bh in body


@pytest.mark.parametrize("name", ["", "dup", "../outside"])
def test_add_category_refuses_empty_duplicate_and_outside_names(site, admin, name):
    add_class(admin, "dup")
    before = site.sql("select * from download_class")
    assert add_class(admin, name)[1] == site.base + ERROR
    assert site.sql("select * from download_class") == before
    assert not os.path.exists(site.path("outside"))


def test_rename_category_renames_it_in_its_downloads_and_moves_its_folder(site, admin):
    bh = add_download(site, admin, "old")
    status, location, _ = admin.submit("download_manage/class_modi.aspx?classname=old", {"TextBox1": "new"})
    assert location == site.base + MANAGE
    assert site.sql("select classname from download_class where classname in ('old', 'new')") == [("new",)]
    assert site.sql("select bigclassname from downloads where bh=?", bh) == [("new",)]
    assert not os.path.exists(site.path("downloads", "old")) and os.path.isdir(site.path("downloads", "new"))


def test_delete_category_deletes_its_downloads_and_folder(site, admin):
    bh = add_download(site, admin, "gone")
    cls = site.sql("select bh from download_class where classname='gone'")[0][0]
    admin.submit("download_manage/admin_class_del.aspx?bh=%d" % cls, {})
    assert site.sql("select * from download_class where bh=?", cls) == []
    assert site.sql("select * from downloads where bh=?", bh) == []
    assert not os.path.exists(site.path("downloads", "gone"))


def test_modify_download_opens_filled_and_writes_its_page_from_the_template(site, admin):
    add_class(admin, "other")
    bh = add_download(site, admin, "edit")
    form = admin.fields(admin.get("download_manage/admin_downloads_modi.aspx?bh=%d" % bh)[2])
    assert (form["TextBox1"], form["DropDownList1"], form["DropDownList2"], form["txtContent"]) == ("Tool", "edit", "3", "<p>info</p>")
    status, location, _ = admin.submit("download_manage/admin_downloads_modi.aspx?bh=%d" % bh,
                                       {"TextBox1": "Tool 2", "DropDownList2": "5", "txtContent": "<b>new</b>"})
    assert location == site.base + MANAGE
    assert site.sql("select name, dengji, infor from downloads where bh=?", bh) == [("Tool 2", "5", "<b>new</b>")]
    html = open(page(site, "edit"), encoding="utf-8").read()
    assert "Tool 2" in html and "<b>new</b>" in html and "f.zip" in html and "E_" not in html


def test_delete_download_deletes_the_row_and_its_page(site, admin):
    bh = add_download(site, admin, "del")
    admin.submit("download_manage/admin_downloads_modi.aspx?bh=%d" % bh, {})
    assert os.path.exists(page(site, "del"))
    admin.submit("download_manage/admin_downloads_del.aspx?bh=%d" % bh, {})
    assert site.sql("select * from downloads where bh=?", bh) == []
    assert not os.path.exists(page(site, "del"))


def test_unknown_numbers_change_nothing(site, admin):
    before = site.sql("select count(*) from download_class"), site.sql("select count(*) from downloads")
    assert admin.get("download_manage/admin_downloads_del.aspx?bh=9999")[1] == site.base + ERROR
    assert admin.get("download_manage/admin_downloads_modi.aspx?bh=9999")[1] == site.base + ERROR
    assert "Something made mistake!" in admin.submit("download_manage/admin_class_del.aspx?bh=9999", {})[2]
    assert (site.sql("select count(*) from download_class"), site.sql("select count(*) from downloads")) == before


@pytest.mark.parametrize("page", ["admin_downloads_manage.aspx", "class_modi.aspx?classname=x", "admin_class_del.aspx?bh=1",
                                  "admin_downloads_modi.aspx?bh=1", "admin_downloads_del.aspx?bh=1"])
def test_download_pages_send_a_visitor_without_login_to_the_login_page(site, page):
    assert site.browser(login=False).get("download_manage/" + page)[1] == site.base + "default.aspx"
