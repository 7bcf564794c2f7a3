def test_login_with_the_seeded_account_goes_to_admin(site):
    status, location, _ = site.browser(login=False).submit("default.aspx", {"TextBox1": "admin", "TextBox2": "admin"})
    assert status == 302 and location == site.base + "admin.aspx"


def test_login_with_an_empty_field_says_it_may_not_be_empty(site):
    status, location, body = site.browser(login=False).submit("default.aspx", {"TextBox1": "admin", "TextBox2": ""})
    assert status == 200 and location is None and "不能为空" in body


def test_login_with_a_wrong_password_is_refused(site):
    status, location, body = site.browser(login=False).submit("default.aspx", {"TextBox1": "admin", "TextBox2": "nimda"})
    assert status == 200 and location is None and "用户名或者密码错误!" in body
