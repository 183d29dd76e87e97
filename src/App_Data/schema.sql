CREATE TABLE SysUser (Id text PRIMARY KEY, UserName text UNIQUE, Password text, TrueName text);
CREATE TABLE SysModule (Id text PRIMARY KEY, Name text, EnglishName text, Url text, Iconic text, ParentId text, Sort int);
CREATE TABLE SysRight (UserId text, ModuleId text);
CREATE TABLE SysLog (Operator text, Message text, Result text, Type text, Module text, CreateTime timestamp);
CREATE TABLE CustomerProfile (Id uuid PRIMARY KEY, Name text, Phone text, FilePath text, CreateTime timestamp);
CREATE TABLE BankMessage (Id text PRIMARY KEY, BankName text, ProductName text, Content text, CreateTime timestamp);
CREATE TABLE RuleTable (Id text PRIMARY KEY, Keyword text, CustomerName text, CreateTime timestamp);

INSERT INTO SysUser VALUES ('admin', 'admin', 'admin123', '管理员');
INSERT INTO SysModule (Id, Name, EnglishName, Url, ParentId, Sort) VALUES
('Customer', '客户管理', 'Customers', 'Customer/Index', '0', 1),
('CustomerList', '客户列表', 'Customer list', 'Customer/Index', 'Customer', 1),
('Spl', '银行产品', 'Bank products', 'Spl/BankMessage/Index', '0', 2),
('BankMessage', '银行产品信息', 'Bank product messages', 'Spl/BankMessage/Index', 'Spl', 1),
('ExcelReport', '规则表导入', 'Rule table import', 'Spl/ExcelReport/Index', 'Spl', 2);
INSERT INTO SysRight SELECT 'admin', Id FROM SysModule;
