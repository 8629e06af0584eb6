/*
 * Integration tests that call the library against a live database and a REST server named by
 * environment variables. They compare each result with the sample data in order, because
 * Assert.Equal on sequences checks order as well as values.
 */
using System.Data;
using PropertyFuzeData;
using PropertyFuzeData.SendMailTransaction;

namespace Billing.Tests
{
    /// <summary>
    /// The library's rules, against MariaDB and the Rent Manager stand-in on the sample data (bash stubs/start).
    /// </summary>
    public class PropertyFuzeDataTests
    {
        /// <summary>
        /// Both come from the environment, so BILLING_CONNECTION_STRING and RENT_MANAGER_REST_URL
        /// must be set before the tests run.
        /// </summary>
        private static readonly string ConnectionString = Environment.GetEnvironmentVariable("BILLING_CONNECTION_STRING")!;
        private static readonly string RentManagerRestURL = Environment.GetEnvironmentVariable("RENT_MANAGER_REST_URL")!;

        [Fact]
        public void PendingTransactionsLeaveOutOtherClientsInvoicedAndLaterOnes()
        {
            List<TransactionInvoiceDetail.PendingTransactionInvoiceDetail> details = new TransactionInvoiceDetail().GetPendingSendMailInvoiceTransactionDetailsForClient(ConnectionString, 1, new DateOnly(2025, 4, 1));

            // The -1 and empty strings are the query's COALESCE defaults for transactions without
            // a property or cost code. The expected order follows TransactionDate, then
            // transaction ID.
            Assert.Equal(new[] { (1, -1, "", "", 2, 0.50m), (1, -1, "", "", 1, 0.50m), (1, 12, "Maple Court", "MC-100", 3, 0.45m), (2, -1, "", "", 1, 0.50m) },
                details.Select(d => (d.LocationID, d.PropertyID, d.Property, d.CostCode, d.Quantity, d.UnitCost)));
        }

        [Fact]
        public void GetClientsLeavesInactiveClientsOutUnlessAsked()
        {
            Assert.Equal(new[] { 1, 2, 3 }, new Client().GetClients(ConnectionString, false).AsEnumerable().Select(r => r.Field<int>("ClientID")));
            // Client 4 shows up only when inactive clients are asked for.
            Assert.Equal(new[] { 1, 2, 3, 4 }, new Client().GetClients(ConnectionString, true).AsEnumerable().Select(r => r.Field<int>("ClientID")));
        }

        [Fact]
        public void GetEnabledLocationsLeavesDisabledOnesOut()
        {
            DataTable locations = new Locations().GetEnabledLocations(RentManagerRestURL, "test|1");

            Assert.Equal(new[] { (1, "North Office"), (2, "South Office") },
                locations.AsEnumerable().Select(r => (r.Field<int>("LocationID"), r.Field<string>("LocationFriendlyName"))));
        }

        [Fact]
        public void GetRecurringChargesWithNoServerAnsweringGivesAnEmptyList()
        {
            // Nothing is expected to answer on port 1, so the request throws HttpRequestException
            // and GetRecurringCharges returns ReturnCode -1 with ValueList null.
            PFDataResponse<RecurringCharge> response = new RecurringCharge().GetRecurringCharges("http://127.0.0.1:1", "test|1", new RecurringCharge.GetRecurringChargesParms() { ActiveAsOfDate = new DateOnly(2025, 3, 31), IncludeChargeType = true });

            Assert.NotEqual(0, response.ReturnCode);
            Assert.Empty(response.ValueListOrEmpty());
        }
    }
}
