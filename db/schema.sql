-- Tables and stored procedures behind frmAssign. Each procedure takes the parameters the page passes;
-- only the flags the page uses are carried out: 6 lists (customers; a customer's challans; a test type's
-- parameters), 7 lists a challan's items, and 2 lists the test types.
CREATE DATABASE IF NOT EXISTS labdb;
USE labdb;

CREATE TABLE tbCustMaster (
    CustID INT AUTO_INCREMENT PRIMARY KEY,
    CustNm VARCHAR(100) NOT NULL,
    CustAddress VARCHAR(200),
    CustPhone VARCHAR(20),
    CustEmail VARCHAR(100),
    CustContactPerson VARCHAR(100)
);

CREATE TABLE tbChallanMaster (
    ChallanID INT AUTO_INCREMENT PRIMARY KEY,
    ChallanDate DATETIME,
    CustID INT NOT NULL REFERENCES tbCustMaster (CustID),
    Cust_Challanno VARCHAR(50),
    Cust_ChallanDate DATETIME,
    Challan_Description VARCHAR(200),
    ReportDeliveryDate DATETIME,
    ReceivedBy INT,
    ReviewedBy INT,
    Priority VARCHAR(10)
);

CREATE TABLE tbChallanItem (
    ItemID INT AUTO_INCREMENT PRIMARY KEY,
    ChallanID INT NOT NULL REFERENCES tbChallanMaster (ChallanID),
    ItemNm VARCHAR(100) NOT NULL
);

CREATE TABLE tbTestTypeMaster (
    TestTypeID INT AUTO_INCREMENT PRIMARY KEY,
    TestTypeNm VARCHAR(100) NOT NULL,
    TestTypeDescription VARCHAR(200),
    Observation VARCHAR(200)
);

CREATE TABLE tbTestParaMaster (
    ParaID INT AUTO_INCREMENT PRIMARY KEY,
    TestTypeID INT NOT NULL REFERENCES tbTestTypeMaster (TestTypeID),
    ParaNm VARCHAR(100) NOT NULL,
    ParaNomenclature VARCHAR(100),
    ParaDescription VARCHAR(200),
    MinValue DECIMAL(10,2),
    `MaxValue` DECIMAL(10,2)
);

DELIMITER //

CREATE PROCEDURE sp_tbCustMaster(IN flag INT, IN CustID INT, IN CustNm VARCHAR(100), IN CustAddress VARCHAR(200),
    IN CustPhone VARCHAR(20), IN CustEmail VARCHAR(100), IN CustContactPerson VARCHAR(100),
    OUT ResultId INT, OUT OutParaID VARCHAR(150), OUT OutParaTable VARCHAR(150))
BEGIN
    IF flag = 6 THEN
        SELECT c.CustID, c.CustNm FROM tbCustMaster c ORDER BY c.CustID;
    END IF;
END//

CREATE PROCEDURE sp_tbChallanMaster(IN flag INT, IN ChallanID INT, IN ChallanDate DATETIME, IN CustID INT,
    IN Cust_Challanno VARCHAR(50), IN Cust_ChallanDate DATETIME, IN Challan_Description VARCHAR(200),
    IN ReportDeliveryDate DATETIME, IN ReceivedBy INT, IN ReviewedBy INT, IN Priority VARCHAR(10),
    OUT ResultId INT, OUT OutParaID VARCHAR(150), OUT OutParaTable VARCHAR(150))
BEGIN
    IF flag = 6 THEN
        SELECT c.ChallanID, c.Cust_Challanno FROM tbChallanMaster c WHERE c.CustID = CustID ORDER BY c.ChallanID;
    ELSEIF flag = 7 THEN
        SELECT i.ItemID, i.ItemNm FROM tbChallanItem i WHERE i.ChallanID = ChallanID ORDER BY i.ItemID;
    END IF;
END//

CREATE PROCEDURE sp_tbTestTypeMaster(IN flag INT, IN TestTypeId INT, IN TestTypeNm VARCHAR(100),
    IN TestTypeDescription VARCHAR(200), IN Observation VARCHAR(200),
    OUT ResultId VARCHAR(150), OUT OutParaID VARCHAR(150), OUT OutParaTable VARCHAR(150))
BEGIN
    IF flag = 2 THEN
        SELECT t.TestTypeID, t.TestTypeNm FROM tbTestTypeMaster t ORDER BY t.TestTypeID;
    END IF;
END//

CREATE PROCEDURE sp_tbTestParaMaster(IN flag INT, IN ParaID INT, IN ParaNm VARCHAR(100), IN ParaNomenclature VARCHAR(100),
    IN ParaDescription VARCHAR(200), IN TestTypeID INT,
    OUT ResultId VARCHAR(150), OUT OutParaID VARCHAR(150), OUT OutParaTable VARCHAR(150))
BEGIN
    IF flag = 6 THEN
        SELECT p.ParaID, p.TestTypeID, p.ParaNm, p.MinValue, p.MaxValue
        FROM tbTestParaMaster p WHERE p.TestTypeID = TestTypeID ORDER BY p.ParaID;
    END IF;
END//

DELIMITER ;

CREATE USER IF NOT EXISTS 'lab'@'127.0.0.1' IDENTIFIED BY 'lab';
GRANT ALL PRIVILEGES ON labdb.* TO 'lab'@'127.0.0.1';
