-- Database appdata of the site (Microsoft SQL Server), with its seed.
-- bh is the identity key of every table; password is Base64 of the MD5 of the typed text.
create table admin (bh int identity(1,1) primary key, name nvarchar(50), password nvarchar(50));
create table bigclass (bh int identity(1,1) primary key, bigclassname nvarchar(50));
create table news (bh int identity(1,1) primary key, title nvarchar(200), bigclassname nvarchar(50), color nvarchar(20),
    author nvarchar(50), time datetime, content ntext);
create table download_class (bh int identity(1,1) primary key, classname nvarchar(50));
create table downloads (bh int identity(1,1) primary key, name nvarchar(100), bigclassname nvarchar(50), dengji nvarchar(20),
    pic nvarchar(200), banquan nvarchar(50), infor ntext, kaifa nvarchar(100), time datetime, leixing nvarchar(50),
    admin nvarchar(50), place nvarchar(200));
create table shop_class (bh int identity(1,1) primary key, classname nvarchar(50));
create table shops (bh int identity(1,1) primary key, shop_name nvarchar(100), bigclassname nvarchar(50), shop_pic nvarchar(200),
    shop_money nvarchar(50), shop_infor ntext, shop_place nvarchar(200), shop_time datetime, shop_end_time datetime,
    seller_name nvarchar(50), seller_qq nvarchar(20), seller_phone nvarchar(20), seller_email nvarchar(100));
create table example (bh int identity(1,1) primary key, example ntext);

-- Templates: row 1 news, row 2 downloads, row 3 shops; the E_ words are replaced when a page is written.
insert into example (example) values ('<html><head><meta charset="utf-8"><title>E_title</title></head><body>
<h1 style="color:E_color">E_title</h1><p>E_bigclassname | E_author | E_time</p><div>E_content</div></body></html>');
insert into example (example) values ('<html><head><meta charset="utf-8"><title>E_name</title></head><body>
<h1>E_name</h1><p>E_bigclassname | E_dengji | E_leixing | E_banquan | E_kaifa | E_time | E_admin</p>
<p><img src="E_pic"></p><div>E_infor</div><p><a href="E_place">download</a></p></body></html>');
insert into example (example) values ('<html><head><meta charset="utf-8"><title>E_name</title></head><body>
<h1>E_name</h1><p>E_classname | E_money | E_time - E_end_time</p><p><img src="E_pic"></p><div>E_infor</div>
<p>E_place</p><p>E_seller_name | E_seller_qq | E_seller_phone | E_seller_enmail</p></body></html>');

-- The first admin account: admin / admin.
insert into admin (name, password) values ('admin', 'ISMvKXpXpadDiUoOSoAfww==');
