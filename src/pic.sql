create table pic (picName nvarchar(50));
