-- The billing database: its clients and their send-mail transactions (MariaDB).
CREATE TABLE Client
(
    ClientID INT NOT NULL PRIMARY KEY,
    CompanyName VARCHAR(200) NOT NULL,
    RentManagerAccountID INT NOT NULL,
    RentManagerRestURL VARCHAR(500) NOT NULL,
    IsActive BOOLEAN NOT NULL DEFAULT TRUE
);

-- One mailing. InvoiceID is set once the mailing has been invoiced.
CREATE TABLE SendMailTransaction
(
    SendMailTransactionID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ClientID INT NOT NULL REFERENCES Client (ClientID),
    TransactionDate DATETIME NOT NULL,
    LocationID INT NULL,
    PropertyID INT NULL,
    Property VARCHAR(200) NULL,
    CostCode VARCHAR(50) NULL,
    Quantity INT NOT NULL,
    UnitCost DECIMAL(10, 2) NOT NULL,
    InvoiceID INT NULL
);
