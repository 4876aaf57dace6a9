-- Sample data: customer 3, challan 3 and item 3 share a number on purpose; Turbidity has no minimum.
USE labdb;
INSERT INTO tbCustMaster (CustID, CustNm, CustPhone) VALUES
    (1, 'Acme Foods', '555-0101'), (2, 'River Water Works', '555-0102'), (3, 'Hill Dairy', '555-0103');
INSERT INTO tbChallanMaster (ChallanID, ChallanDate, CustID, Cust_Challanno, Challan_Description) VALUES
    (1, '2026-12-01', 1, 'AF-101', 'Flour samples'),
    (2, '2026-12-02', 2, 'RW-201', 'Water samples'),
    (3, '2026-12-03', 3, 'HD-301', 'Milk samples'),
    (4, '2026-12-04', 2, 'RW-202', 'Water resample');
INSERT INTO tbChallanItem (ItemID, ChallanID, ItemNm) VALUES
    (1, 1, 'Wheat flour'), (2, 2, 'Tap water'), (3, 3, 'Whole milk'), (4, 3, 'Skimmed milk'), (5, 4, 'Well water');
INSERT INTO tbTestTypeMaster (TestTypeID, TestTypeNm, TestTypeDescription) VALUES
    (1, 'Chemical', 'Chemical analysis'), (2, 'Physical', 'Physical properties');
INSERT INTO tbTestParaMaster (TestTypeID, ParaNm, MinValue, `MaxValue`) VALUES
    (1, 'pH', 6.50, 8.50), (1, 'Chloride', 0.00, 250.00), (1, 'Hardness', 0.00, 300.00),
    (2, 'Moisture', 0.00, 14.00), (2, 'Density', 1.00, 1.10), (2, 'Temperature', 2.00, 8.00),
    (2, 'Turbidity', NULL, 5.00);
