/*
 * Turns a client's recurring charges into invoice lines prorated by day over the calendar month of
 * AsOfDate, one line per charge whose EntityKeyID matches AccountID.
 */
using System;
using PropertyFuzeData;
namespace ZalbeTo
{
    public class ZalbeTo
    {
        public List<InvoiceDetail> GetSubscriptionInvoiceDetails(int ClientID, int InvoicePropertyID, int AccountID, DateOnly AsOfDate, List<RecurringCharge> recurringCharges)
        {
            List<InvoiceDetail> invoiceDetails = new List<InvoiceDetail>();

            // A null list is coalesced to empty here so the filter runs without error; the null
            // case then returns an empty list below.
            var recordsForAccount = (recurringCharges ?? new List<RecurringCharge>()).Where(rc => rc.EntityKeyID == AccountID).ToList();

            if(recurringCharges == null)
            {
                return new List<InvoiceDetail>();
            }
            else
            {
                // Month bounds come from AsOfDate itself; when called with the day before a
                // first-of-month date, this is the whole previous month.
                int DaysInMonth = DateTime.DaysInMonth(AsOfDate.Year, AsOfDate.Month);
                int Year = AsOfDate.Year;
                int Month = AsOfDate.Month;
                DateTime FirstDayOfMonth = new DateTime(Year, Month, 1);
                DateTime LastDayOfMonth = new DateTime(Year, Month, DaysInMonth);

                foreach(var billingCharge in recordsForAccount)
                {
                    // Dates outside the month are held to its 1st and last day, so only the
                    // day-of-month parts are used. Amount 31.00 from the 10th of a 31-day month
                    // gives 31.00 * 22 / 31 = 22.00. Math.Round on decimal rounds half to even.
                    DateTime FromDateInMonth = billingCharge.FromDate > FirstDayOfMonth ? billingCharge.FromDate.Value : FirstDayOfMonth;
                    // A null FromDate or ToDate makes its comparison false, so the month's first
                    // or last day is used; a charge with neither date bills its full Amount.
                    DateTime ToDateInMonth = billingCharge.ToDate < LastDayOfMonth ? billingCharge.ToDate.Value : LastDayOfMonth;
                    decimal UnitCost = Math.Round((billingCharge.Amount * (ToDateInMonth.Day - FromDateInMonth.Day + 1)) / DaysInMonth, 2);

                    // Comment reads ChargeType.Description, so the charges must be loaded with
                    // their charge type, as the caller does.
                    invoiceDetails.Add(new InvoiceDetail()
                    {
                        InvoiceDetailID = -1,
                        InvoiceID = -1,
                        InventoryItemID = -1, 
                        PropertyID = InvoicePropertyID,
                        UnitID = -1,
                        AccountID = AccountID,
                        ChargeTypeID = billingCharge.ChargeTypeID,
                        Comment = billingCharge.ChargeType.Description,
                        UnitCost = UnitCost,
                        Quantity = 1                        
                    });
                }
            }

            return invoiceDetails;
        }

    }
}
