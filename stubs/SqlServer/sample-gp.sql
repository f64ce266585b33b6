-- Stand-in for SQL Server, written for this project: sample GP data, loaded through the stand-in's own
-- T-SQL translation when its data folder is new. System database DYNAMICS; company databases TWO (the
-- lesson company) and ONE. Column names are GP's where the project's SQL names them.
create database DYNAMICS
create database TWO
create database ONE
use DYNAMICS

create table SY01500 (CMPANYID smallint not null primary key, CMPNYNAM char(64) not null, INTERID char(5) not null, CITY char(35) null)
insert SY01500 values (-1, 'Lesson Company', 'TWO', 'Fargo'), (1, 'Second Company', 'ONE', 'Fargo')

-- batches in use: a row for each batch that a user has open or that is posting
create table SY00800 (BCHSOURC char(15) not null, BACHNUMB char(15) not null, USERID char(15) not null, CMPNYNAM char(64) not null,
    POSTING smallint not null default 0, WINTYPE smallint not null default 0, primary key (BCHSOURC, BACHNUMB, CMPNYNAM))
insert SY00800 values ('GL_Normal', 'GLOPEN', 'sa', 'Lesson Company', 0, 1)

create table DU000020 (companyID smallint not null, PRODID smallint not null, versionMajor smallint not null,
    versionMinor smallint not null, versionBuild smallint not null, primary key (companyID, PRODID))
insert DU000020 values (-1, 0, 16, 0, 1000), (1, 0, 16, 0, 1000)

create table ACTIVITY (USERID char(15) not null, CMPNYNAM char(64) not null, LOGINDAT datetime not null, LOGINTIM datetime not null,
    SQLSESID int not null, Language_ID smallint not null, ClientType smallint not null, primary key (USERID, CMPNYNAM))

use TWO
-- batch headers
create table SY00500 (BCHSOURC char(15) not null, BACHNUMB char(15) not null, SERIES smallint not null, GLPOSTDT datetime not null,
    BCHCOMNT char(61) not null, NUMOFTRX int not null, BCHTOTAL numeric(19,5) not null, CNTRLTRX int not null, CNTRLTOT numeric(19,5) not null,
    MKDTOPST tinyint not null, BCHSTTUS smallint not null, USERID char(15) not null, APPROVL tinyint not null, APPRVLDT datetime not null,
    Workflow_Status smallint not null, POSTTOGL tinyint not null default 1, primary key (BCHSOURC, BACHNUMB))
insert SY00500 values
    ('GL_Normal', 'GLDAILY', 2, '2024-01-31', 'Daily journal entries', 3, 1500, 3, 1500, 0, 0, 'sa', 0, '1900-01-01', 9, 1),
    ('GL_Normal', 'GLEMPTY', 2, '2024-01-31', 'No transactions', 0, 0, 0, 0, 0, 0, 'sa', 0, '1900-01-01', 9, 1),
    ('GL_Normal', 'GLOPEN', 2, '2024-01-31', 'Open in a window', 2, 200, 2, 200, 0, 0, 'sa', 0, '1900-01-01', 9, 1),
    ('Rcvg Trx Entry', 'RCVG00001', 4, '2024-01-31', 'Receivings, marked to post', 2, 845.5, 2, 845.5, 1, 0, 'sa', 0, '1900-01-01', 9, 1),
    ('Rcvg Trx Entry', 'RCVG00002', 4, '2024-02-01', 'Receivings', 1, 120, 1, 120, 0, 0, 'sa', 0, '1900-01-01', 9, 1),
    ('Sales Entry', 'SALES00001', 3, '2024-01-31', 'Sales invoices', 4, 2399.95, 4, 2399.95, 0, 0, 'sa', 0, '1900-01-01', 9, 1),
    ('PM_Trxent', 'PMTRX00001', 4, '2024-01-31', 'Payables, workflow completed', 2, 310, 2, 310, 0, 0, 'sa', 1, '2024-01-30', 6, 1),
    ('PM_Trxent', 'PMTRX00002', 4, '2024-01-31', 'Payables, workflow pending', 1, 99, 1, 99, 0, 0, 'sa', 0, '1900-01-01', 4, 1),
    ('IV_Trxent', 'IVTRX00001', 5, '2024-01-31', 'Inventory adjustments', 2, 0, 2, 0, 0, 0, 'sa', 0, '1900-01-01', 9, 1)
-- posting setup per series and transaction source
create table SY02300 (SERIES smallint not null, TRXSOURC char(25) not null, PTGLTRXN tinyint not null, AUTPSTGL tinyint not null,
    REQBAPRV tinyint not null, VERTRX tinyint not null, VERBATOT tinyint not null, primary key (SERIES, TRXSOURC))
insert SY02300 values (2, 'General Entry', 1, 0, 0, 1, 1), (3, 'Sales Transaction Entry', 1, 1, 0, 0, 0),
    (4, 'Receivings Trx Entry', 1, 1, 0, 0, 0), (4, 'Payables Trx Entry', 1, 1, 0, 1, 0), (5, 'Transaction Entry', 1, 0, 0, 0, 0)
-- workflow types
create table WF100002 (Workflow_Type_Name char(51) not null primary key, Workflow_Name char(51) not null, ACTIVE tinyint not null)
insert WF100002 values ('General Ledger Batch Approval', 'GL batches', 0), ('Payables Batch Approval', 'Payables batches', 1),
    ('Receivables Batch Approval', 'Receivables batches', 0)

use ONE
create table SY00500 (BCHSOURC char(15) not null, BACHNUMB char(15) not null, SERIES smallint not null, GLPOSTDT datetime not null,
    BCHCOMNT char(61) not null, NUMOFTRX int not null, BCHTOTAL numeric(19,5) not null, CNTRLTRX int not null, CNTRLTOT numeric(19,5) not null,
    MKDTOPST tinyint not null, BCHSTTUS smallint not null, USERID char(15) not null, APPROVL tinyint not null, APPRVLDT datetime not null,
    Workflow_Status smallint not null, POSTTOGL tinyint not null default 1, primary key (BCHSOURC, BACHNUMB))
insert SY00500 values ('GL_Normal', 'ONEGL0001', 2, '2024-01-31', 'Second company journal', 1, 50, 1, 50, 0, 0, 'sa', 0, '1900-01-01', 9, 1),
    ('Sales Entry', 'ONESLS0001', 3, '2024-01-31', 'Second company sales', 2, 75, 2, 75, 0, 0, 'sa', 0, '1900-01-01', 9, 1)
create table SY02300 (SERIES smallint not null, TRXSOURC char(25) not null, PTGLTRXN tinyint not null, AUTPSTGL tinyint not null,
    REQBAPRV tinyint not null, VERTRX tinyint not null, VERBATOT tinyint not null, primary key (SERIES, TRXSOURC))
insert SY02300 values (2, 'General Entry', 1, 0, 0, 0, 0), (3, 'Sales Transaction Entry', 1, 1, 0, 0, 0)
create table WF100002 (Workflow_Type_Name char(51) not null primary key, Workflow_Name char(51) not null, ACTIVE tinyint not null)
insert WF100002 values ('General Ledger Batch Approval', 'GL batches', 0)
