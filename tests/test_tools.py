import base64
import hashlib
import os

import pytest

ERROR = "error/news_error.htm"
MANAGE = "tools_manage/admin_manage.aspx"
TEMPLATES = "templates_manage/tamplates_manage.aspx"


def add_admin(admin, name, password):
    return admin.submit(MANAGE, {"TextBox1": name, "TextBox2": password})


def test_add_admin_stores_the_md5_and_the_new_admin_can_log_in(site, admin):
    assert add_admin(admin, "bob", "secret")[1] == site.base + MANAGE
    assert site.sql("select password from admin where name='bob'") == [(base64.b64encode(hashlib.md5(b"secret").digest()).decode(),)]
    assert site.browser(login=False).submit("default.aspx", {"TextBox1": "bob", "TextBox2": "secret"})[1] == site.base + "admin.aspx"
    assert 'href="admin_modi.aspx?name=bob"' in admin.get(MANAGE)[2]


@pytest.mark.parametrize("name, password", [("", "pw"), ("carol", ""), ("admin", "pw")])
def test_add_admin_refuses_an_empty_field_or_an_existing_name(site, admin, name, password):
    before = site.sql("select * from admin")
    assert add_admin(admin, name, password)[1] == site.base + ERROR
    assert site.sql("select * from admin") == before


def test_rename_admin_keeps_its_number_and_password(site, admin):
    add_admin(admin, "dave", "pw")
    row = site.sql("select bh, password from admin where name='dave'")
    assert admin.submit("tools_manage/admin_modi.aspx?name=dave", {"TextBox1": ""})[1] == site.base + ERROR
    assert admin.submit("tools_manage/admin_modi.aspx?name=dave", {"TextBox1": "david"})[1] == site.base + MANAGE
    assert site.sql("select bh, password from admin where name='david'") == row
    assert site.sql("select * from admin where name='dave'") == []


def browse(admin, path):
    return admin.submit("tools_manage/comment_manage.aspx", {"TextBox1": path})[2]


def test_user_folder_lists_its_files_and_folders(site, admin):
    os.makedirs(site.path("user_files", "alice", "photos"))
    open(site.path("user_files", "alice", "notes.txt"), "w").close()
    body = browse(admin, "alice")
    assert "该文件夹包含的文件和目录列表如下:" in body and "notes.txt</option>" in body and "photos</option>" in body


def test_user_folder_tells_an_empty_folder_from_a_missing_one(site, admin):
    os.makedirs(site.path("user_files", "empty"))
    assert "该文件夹为空!" in browse(admin, "empty")
    assert "找不到该用户自定义文件夹!" in browse(admin, "nobody")


@pytest.fixture
def templates(site):
    saved = site.sql("select bh, example from example")
    yield saved
    for bh, text in saved:
        site.sql("update example set example=? where bh=?", text, bh)


def test_templates_page_shows_the_three_and_each_button_saves_its_own(site, admin, templates):
    form = admin.fields(admin.get(TEMPLATES)[2])
    assert [form["TextBox1"], form["TextBox2"], form["TextBox3"]] == [text.replace("\r", "") for _, text in templates]
    for box, button, bh in [("TextBox1", "Button1", 1), ("TextBox2", "Button3", 2), ("TextBox3", "Button2", 3)]:
        assert admin.submit(TEMPLATES, {box: "<h1>saved %d</h1>" % bh}, button)[1] == site.base + TEMPLATES
        assert site.sql("select bh from example where example like '%saved%'") == [(bh,)]
        site.sql("update example set example=? where bh=?", templates[bh - 1][1], bh)


@pytest.mark.parametrize("choice, box, folder, table, row", [
    ("新闻模板", "TextBox1", "news", "bigclass (bigclassname)",
     "insert into news (title, bigclassname, time) values ('Fresh', 'refreshed', '2026-12-14 09:05:07')"),
    ("下载模板", "TextBox2", "downloads", "download_class (classname)",
     "insert into downloads (name, bigclassname, time) values ('Fresh', 'refreshed', '2026-12-14 09:05:07')"),
    ("商城模板", "TextBox3", "shops", "shop_class (classname)",
     "insert into shops (shop_name, bigclassname, shop_time) values ('Fresh', 'refreshed', '2026-12-14 09:05:07')"),
])
def test_refresh_makes_missing_folders_and_rewrites_every_page(site, admin, choice, box, folder, table, row):
    site.sql("insert into %s values ('refreshed')" % table)
    site.sql(row)
    placeholder = "E_title" if folder == "news" else "E_name"
    admin.submit(TEMPLATES, {"DropDownList1": choice, box: "<p>new look: %s</p>" % placeholder}, "Button4")
    with open(site.path(folder, "refreshed", "20261214090507.html"), encoding="utf-8") as f:
        assert f.read().strip() == "<p>new look: Fresh</p>"


def test_forms_sent_after_the_session_ended_go_to_the_login_page_and_change_nothing(site, admin, templates):
    before = site.sql("select * from admin"), site.sql("select * from example")
    for page in ["tools_manage/admin_modi.aspx?name=admin", TEMPLATES]:
        assert admin.submit(page, {"TextBox1": "lost"}, sender=site.browser(login=False))[1] == site.base + "default.aspx"
    assert (site.sql("select * from admin"), site.sql("select * from example")) == before


@pytest.mark.parametrize("page", [MANAGE, "tools_manage/admin_modi.aspx?name=admin", TEMPLATES, "tools_manage/comment_manage.aspx"])
def test_pages_that_check_the_session_send_a_visitor_without_login_to_the_login_page(site, page):
    assert site.browser(login=False).get(page)[1] == site.base + "default.aspx"
