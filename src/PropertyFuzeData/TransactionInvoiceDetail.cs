/*
 * Runs one query for a client's pending mailing transactions and copies each row, in query order,
 * into a PendingTransactionInvoiceDetail. The connection, command and reader are using
 * declarations, so they close when the method returns, after the list is fully built.
 */
using MySqlConnector;

namespace PropertyFuzeData.SendMailTransaction
{
    public class TransactionInvoiceDetail
    {
        public class PendingTransactionInvoiceDetail
        {
            public int LocationID { get; set; }
            public int PropertyID { get; set; }
            public string Property { get; set; } = string.Empty;
            public string CostCode { get; set; } = string.Empty;
            public int Quantity { get; set; }
            public decimal UnitCost { get; set; }
        }

        /// <summary>
        /// The client's mailing transactions that are not yet invoiced and dated before asOfDate, oldest first. A
        /// transaction with no location gives LocationID 0, with no property PropertyID -1 and Property "", with
        /// no cost code CostCode "".
        /// </summary>
        public List<PendingTransactionInvoiceDetail> GetPendingSendMailInvoiceTransactionDetailsForClient(string connectionString, int clientID, DateOnly asOfDate)
        {
            using MySqlConnection connection = new MySqlConnection(connectionString);
            connection.Open();
            using MySqlCommand command = new MySqlCommand(@"SELECT COALESCE(LocationID, 0), COALESCE(PropertyID, -1), COALESCE(Property, ''), COALESCE(CostCode, ''), Quantity, UnitCost
                FROM SendMailTransaction
                WHERE ClientID = @ClientID AND InvoiceID IS NULL AND TransactionDate < @AsOfDate
                ORDER BY TransactionDate, SendMailTransactionID", connection);
            command.Parameters.AddWithValue("@ClientID", clientID);
            // The date filter is strict: with asOfDate 2025-04-01, a transaction dated March 31 is
            // kept and one dated April 1 is not.
            command.Parameters.AddWithValue("@AsOfDate", asOfDate);
            using MySqlDataReader reader = command.ExecuteReader();
            List<PendingTransactionInvoiceDetail> details = new List<PendingTransactionInvoiceDetail>();
            while (reader.Read())
            {
                // Columns are read by position, so they must stay in the SELECT's order. The
                // COALESCE defaults in the query are what let columns 0 to 3 be read without null
                // checks.
                details.Add(new PendingTransactionInvoiceDetail()
                {
                    LocationID = reader.GetInt32(0),
                    PropertyID = reader.GetInt32(1),
                    Property = reader.GetString(2),
                    CostCode = reader.GetString(3),
                    Quantity = reader.GetInt32(4),
                    UnitCost = reader.GetDecimal(5)
                });
            }
            // An empty list, not null, when no row matches.
            return details;
        }
    }
}
