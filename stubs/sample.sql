-- Sample billing data for a run as of 2025-04-01 (the month of March 2025); the stand-in serves stubs/sample.json.
INSERT INTO Client (ClientID, CompanyName, RentManagerAccountID, RentManagerRestURL, IsActive) VALUES
    (1, 'Acme Property Group', 501, 'http://127.0.0.1:5080', TRUE),
    (2, 'Birch Lane Rentals', 502, 'http://127.0.0.1:5080', TRUE),
    (3, 'Cedar Court Homes', 503, 'http://127.0.0.1:5080', TRUE),
    (4, 'Dormant Estates', 504, 'http://127.0.0.1:5080', FALSE);

INSERT INTO SendMailTransaction (ClientID, TransactionDate, LocationID, PropertyID, Property, CostCode, Quantity, UnitCost, InvoiceID) VALUES
    (1, '2025-03-03 09:00', 1, NULL, NULL, NULL, 2, 0.50, NULL),
    (1, '2025-03-04 09:00', 1, NULL, NULL, NULL, 1, 0.50, NULL),
    (1, '2025-03-05 09:00', 1, 12, 'Maple Court', 'MC-100', 3, 0.45, NULL),
    (1, '2025-03-06 09:00', 2, NULL, NULL, NULL, 1, 0.50, NULL),
    (1, '2025-03-07 09:00', 1, NULL, NULL, NULL, 4, 0.50, 77),
    (1, '2025-04-02 09:00', 1, NULL, NULL, NULL, 5, 0.50, NULL),
    (4, '2025-03-08 09:00', 1, NULL, NULL, NULL, 1, 0.50, NULL);
