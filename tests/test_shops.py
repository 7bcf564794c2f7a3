import os

import pytest

ERROR = "error/news_error.htm"
MANAGE = "shop_manage/admin_shops_manage.aspx"


def add_class(admin, name):
    return admin.submit(MANAGE, {"TextBox1": name})


def add_item(site, admin, cls, name="Phone"):
    """Rows of shops come from a part of the site outside this code, so they go straight into the database."""
    add_class(admin, cls)
    site.sql("insert into shops (shop_name, bigclassname, shop_pic, shop_money, shop_infor, shop_place, shop_time, shop_end_time,"
             " seller_name, seller_qq, seller_phone, seller_email) values (?, ?, 'p.png', '99', '<p>info</p>', 'Beijing',"
             " '2026-12-14 09:05:07', '2027-01-14 09:05:07', 'Li', '12345', '555-1', 'li@example.com')", name, cls)
    return site.sql("select max(bh) from shops")[0][0]


def page(site, cls):
    return site.path("shops", cls, "20261214090507.html")


def test_add_category_inserts_the_row_and_makes_its_folder(site, admin):
    bh = add_item(site, admin, "phones")
    assert site.sql("select count(*) from shop_class where classname='phones'") == [(1,)]
    assert os.path.isdir(site.path("shops", "phones"))
    body = admin.get(MANAGE)[2]
    assert 'href="admin_shops_class_modi.aspx?classname=phones"' in body and 'href="admin_shops_modi.aspx?bh=%d"' % bh in body


@pytest.mark.parametrize("name", ["", "dup", "../outside"])
def test_add_category_refuses_empty_duplicate_and_outside_names(site, admin, name):
    add_class(admin, "dup")
    before = site.sql("select * from shop_class")
    assert add_class(admin, name)[1] == site.base + ERROR
    assert site.sql("select * from shop_class") == before
    assert not os.path.exists(site.path("outside"))


def test_rename_category_renames_it_in_its_items_and_moves_its_folder(site, admin):
    bh = add_item(site, admin, "old")
    status, location, _ = admin.submit("shop_manage/admin_shops_class_modi.aspx?classname=old", {"TextBox1": "new"})
    assert location == site.base + MANAGE
    assert site.sql("select classname from shop_class where classname in ('old', 'new')") == [("new",)]
    assert site.sql("select bigclassname from shops where bh=?", bh) == [("new",)]
    assert not os.path.exists(site.path("shops", "old")) and os.path.isdir(site.path("shops", "new"))


def test_delete_category_deletes_its_items_and_folder(site, admin):
    bh = add_item(site, admin, "gone")
    cls = site.sql("select bh from shop_class where classname='gone'")[0][0]
    assert admin.submit("shop_manage/admin_class_del.aspx?bh=%d" % cls, {})[1] == site.base + MANAGE
    assert site.sql("select * from shop_class where bh=?", cls) == []
    assert site.sql("select * from shops where bh=?", bh) == []
    assert not os.path.exists(site.path("shops", "gone"))


def test_modify_item_opens_filled_and_writes_its_page_from_the_template(site, admin):
    add_class(admin, "other")
    bh = add_item(site, admin, "edit")
    form = admin.fields(admin.get("shop_manage/admin_shops_modi.aspx?bh=%d" % bh)[2])
    assert (form["TextBox1"], form["DropDownList1"], form["TextBox3"], form["txtContent"]) == ("Phone", "edit", "99", "<p>info</p>")
    status, location, _ = admin.submit("shop_manage/admin_shops_modi.aspx?bh=%d" % bh,
                                       {"TextBox1": "Phone 2", "TextBox3": "120", "txtContent": "<b>new</b>"})
    assert location == site.base + MANAGE
    assert site.sql("select shop_name, shop_money, shop_infor from shops where bh=?", bh) == [("Phone 2", "120", "<b>new</b>")]
    html = open(page(site, "edit"), encoding="utf-8").read()
    assert "Phone 2" in html and "<b>new</b>" in html and "li@example.com" in html and "E_" not in html


def test_delete_item_deletes_the_row_and_its_page(site, admin):
    bh = add_item(site, admin, "del")
    admin.submit("shop_manage/admin_shops_modi.aspx?bh=%d" % bh, {})
    assert os.path.exists(page(site, "del"))
    admin.submit("shop_manage/admin_shops_del.aspx?bh=%d" % bh, {})
    assert site.sql("select * from shops where bh=?", bh) == []
    assert not os.path.exists(page(site, "del"))


def test_unknown_numbers_change_nothing(site, admin):
    before = site.sql("select count(*) from shop_class"), site.sql("select count(*) from shops")
    assert admin.get("shop_manage/admin_shops_del.aspx?bh=9999")[1] == site.base + ERROR
    assert admin.get("shop_manage/admin_shops_modi.aspx?bh=9999")[1] == site.base + ERROR
    assert "Something made mistake!" in admin.submit("shop_manage/admin_class_del.aspx?bh=9999", {})[2]
    assert (site.sql("select count(*) from shop_class"), site.sql("select count(*) from shops")) == before


def test_forms_sent_after_the_session_ended_go_to_the_login_page_and_change_nothing(site, admin):
    bh = add_item(site, admin, "kept")
    before = site.sql("select * from shop_class"), site.sql("select * from shops")
    for form in ["admin_shops_class_modi.aspx?classname=kept", "admin_shops_modi.aspx?bh=%d" % bh]:
        status, location, _ = admin.submit("shop_manage/" + form, {"TextBox1": "lost"}, sender=site.browser(login=False))
        assert location == site.base + "default.aspx"
    assert (site.sql("select * from shop_class"), site.sql("select * from shops")) == before
    assert os.path.isdir(site.path("shops", "kept")) and not os.path.exists(page(site, "kept"))


@pytest.mark.parametrize("page", ["admin_shops_manage.aspx", "admin_shops_class_modi.aspx?classname=x", "admin_class_del.aspx?bh=1",
                                  "admin_shops_modi.aspx?bh=1", "admin_shops_del.aspx?bh=1"])
def test_shop_pages_send_a_visitor_without_login_to_the_login_page(site, page):
    assert site.browser(login=False).get("shop_manage/" + page)[1] == site.base + "default.aspx"
