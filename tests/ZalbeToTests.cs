/*
 * Checks the subscription lines built from recurring charges for one account and month, using
 * in-memory charges so no server is needed.
 */
using PropertyFuzeData;

namespace Billing.Tests
{
    public class ZalbeToTests
    {
        [Fact]
        public void SubscriptionLinesAreProratedOverTheMonthForTheAccountOnly()
        {
            // The expected amounts prorate each 31.00 charge at 1.00 per day of March's 31 days.
            // The 10th to the 31st is 22 days, giving 22.00, and the 1st to the 20th gives 20.00.
            // A charge spanning the month and one with no dates are billed in full.
            List<RecurringCharge> charges = new List<RecurringCharge>()
            {
                new RecurringCharge() { EntityKeyID = 501, FromDate = new DateTime(2025, 3, 10), Amount = 31.00m, ChargeTypeID = 201, ChargeType = new ChargeType() { Description = "From the 10th" } },
                new RecurringCharge() { EntityKeyID = 501, FromDate = new DateTime(2024, 6, 15), ToDate = new DateTime(2025, 3, 20), Amount = 31.00m, ChargeTypeID = 202, ChargeType = new ChargeType() { Description = "Until the 20th" } },
                new RecurringCharge() { EntityKeyID = 501, FromDate = new DateTime(2025, 2, 20), ToDate = new DateTime(2025, 6, 5), Amount = 31.00m, ChargeTypeID = 203, ChargeType = new ChargeType() { Description = "Across the month" } },
                new RecurringCharge() { EntityKeyID = 501, Amount = 10.00m, ChargeTypeID = 204, ChargeType = new ChargeType() { Description = "No dates" } },
                new RecurringCharge() { EntityKeyID = 502, Amount = 45.00m, ChargeTypeID = 205, ChargeType = new ChargeType() { Description = "Another account" } }
            };

            List<InvoiceDetail> details = new ZalbeTo.ZalbeTo().GetSubscriptionInvoiceDetails(1, 379, 501, new DateOnly(2025, 3, 31), charges);

            // The account 502 charge is absent because only EntityKeyID 501 is passed in.
            Assert.Equal(new[] { (201, "From the 10th", 22.00m), (202, "Until the 20th", 20.00m), (203, "Across the month", 31.00m), (204, "No dates", 10.00m) },
                details.Select(d => (d.ChargeTypeID, d.Comment, d.UnitCost)));
        }
    }
}
