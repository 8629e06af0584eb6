namespace PropertyFuzeData
{
    public class ChargeType
    {
        public string Description { get; set; } = string.Empty;
    }

    /// <summary>
    /// A charge that Rent Manager bills an account (EntityKeyID) every month between FromDate and ToDate.
    /// </summary>
    public class RecurringCharge
    {
        public int EntityKeyID { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public decimal Amount { get; set; }
        public int ChargeTypeID { get; set; }
        public ChargeType? ChargeType { get; set; }

        public class GetRecurringChargesParms
        {
            public DateOnly ActiveAsOfDate { get; set; }
            public bool IncludeChargeType { get; set; }
        }

        /// <summary>
        /// The recurring charges active on parms.ActiveAsOfDate at the Rent Manager REST server at url, each with
        /// its ChargeType when parms.IncludeChargeType is set. A failed call gives ReturnCode -1 and no values.
        /// </summary>
        public PFDataResponse<RecurringCharge> GetRecurringCharges(string url, string reference, GetRecurringChargesParms parms)
        {
            try
            {
                return new PFDataResponse<RecurringCharge>()
                {
                    ValueList = RentManagerRest.Get<List<RecurringCharge>>(url, $"RecurringCharges?activeAsOfDate={parms.ActiveAsOfDate:O}&includeChargeType={parms.IncludeChargeType}", reference)
                };
            }
            catch (HttpRequestException)
            {
                return new PFDataResponse<RecurringCharge>() { ReturnCode = -1 };
            }
        }
    }
}
