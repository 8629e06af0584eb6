/*
 * Builds monthly billing invoices for each client and prints them as indented JSON to the console;
 * nothing here saves or sends them. Recurring charges are read once for all clients. Then, for
 * each client row, ZalbeTo prices the subscription lines and the pending mail transactions as of
 * AsOfDate are loaded. With enhanced billing, mail transactions are split into one invoice per
 * location, property and cost code, and the subscription lines ride on one of those or get their
 * own invoice. Otherwise one invoice holds both. SubscriptionChargesAddedToInvoice, reset per
 * client, decides where the subscription lines land.
 */
using System;
using System.Data;
using System.Linq;
using PropertyFuzeData;
using System.Text.Json;

class Program
{
    static void Main(string[] args)
    {
        // Built-in defaults; only the connection string, REST URL and enhanced-billing flag can be
        // replaced from the environment below.
        string connectionString = "Data Source=sqlserver.example;Initial Catalog=BillingTest;User ID=<db-user>;Password=<db-password>";
        string rentManagerRestURL = "https://corp.api.example";
        int alvinexClientID = 6;
        string apiUserName = "<api-user>";
        string apiPassword = "<api-password>";
        int basicChargeTypeID = 109;
        int invoicePropertyID = 379;
        string mainMailFuzeReference = "<main-mailfuze-reference>";
        string subMailFuzeReference = "<sub-mailfuze-reference>";
        bool IsEnhancedBilling = true;
        // Settings from the environment replace the defaults above when set.
        connectionString = Environment.GetEnvironmentVariable("BILLING_CONNECTION_STRING") ?? connectionString;
        rentManagerRestURL = Environment.GetEnvironmentVariable("RENT_MANAGER_REST_URL") ?? rentManagerRestURL;
        // Unset keeps the default of true; any set value other than "false", in any letter case,
        // turns enhanced billing on, so "0" or "no" still enable it.
        string? enhancedBilling = Environment.GetEnvironmentVariable("ENHANCED_BILLING");
        if(enhancedBilling != null) IsEnhancedBilling = !enhancedBilling.Equals("false", StringComparison.OrdinalIgnoreCase);
        // Mail transactions are read as of AsOfDate, while recurring charges and subscription
        // proration use AsOfLastDate, the day before, so with a first-of-month AsOfDate the
        // subscription lines cover the month just ended.
        DateOnly AsOfDate = new DateOnly(2025,4,1);
        DateOnly AsOfLastDate = AsOfDate.AddDays(-1);

        // Fetched once before the client loop from the shared rentManagerRestURL, with charge
        // types included because ZalbeTo uses ChargeType.Description as each line's comment; each
        // client then picks its own rows by account ID.
        List<RecurringCharge> recurringCharges = new RecurringCharge().GetRecurringCharges(rentManagerRestURL, $"{subMailFuzeReference}|{alvinexClientID}", new RecurringCharge.GetRecurringChargesParms() { ActiveAsOfDate = AsOfLastDate, IncludeChargeType = true }).ValueListOrEmpty();
        DataTable alvinexClients = new Client().GetClients(connectionString, false);
        foreach(DataRow ClientRow in alvinexClients.Rows)
        {
            int ClientID = ClientRow.Field<int>("ClientID");
            int RentManagerAccountID = ClientRow.Field<int>("RentManagerAccountID");
            Console.WriteLine($"Client: {ClientRow.Field<string>("CompanyName")} ({ClientID})");
            // Reset for every client and set once the subscription lines are placed on an invoice;
            // checked after the location loop to decide whether they need an invoice of their own.
            bool SubscriptionChargesAddedToInvoice = false;
            ZalbeTo.ZalbeTo zalbeTo = new ZalbeTo.ZalbeTo();
            List<InvoiceDetail> subscriptionInvoiceDetails = zalbeTo.GetSubscriptionInvoiceDetails(ClientID, invoicePropertyID, RentManagerAccountID, AsOfLastDate, recurringCharges);
            PropertyFuzeData.SendMailTransaction.TransactionInvoiceDetail sendMailTransactionInvoiceDetail = new PropertyFuzeData.SendMailTransaction.TransactionInvoiceDetail();
            List<PropertyFuzeData.SendMailTransaction.TransactionInvoiceDetail.PendingTransactionInvoiceDetail> pendingTransactionInvoiceDetails = sendMailTransactionInvoiceDetail.GetPendingSendMailInvoiceTransactionDetailsForClient(connectionString, ClientRow.Field<int>("ClientID"), AsOfDate);
            // This per-client URL is used for the location lookup, unlike the shared URL used for
            // recurring charges.
            string RentManagerRestURL = ClientRow.Field<string>("RentManagerRestURL");

            if(IsEnhancedBilling)
            {
                // Two-level grouping: first by LocationID, then within each location by
                // PropertyID, Property and CostCode together, so one property under two cost codes
                // gives two groups and thus two invoices. The query is deferred and is enumerated
                // again by the check and the loop below.
                var pendingTransactionQuery = 
                    pendingTransactionInvoiceDetails.GroupBy(pendingTransaction => pendingTransaction.LocationID)
                    .Select(LocationGroup => new
                    {
                        LocationID = LocationGroup.Key
                        ,PropertyCostCodeGroups = LocationGroup.GroupBy(PropertyCostCode => new
                            {
                                PropertyCostCode.PropertyID
                                ,Property = PropertyCostCode.Property
                                ,PropertyCostCode.CostCode
                            })
                            .Select(PropertyCostCodeGroup => new
                            {
                                PropertyCostCodeGroup.Key.PropertyID
                                ,PropertyCostCodeGroup.Key.Property
                                ,PropertyCostCodeGroup.Key.CostCode
                                ,DetailLines = PropertyCostCodeGroup.ToList()
                            })
                    });

                DataTable dtLocations = new System.Data.DataTable();
                // Locations are fetched only when some group has a LocationID above zero;
                // otherwise dtLocations stays an empty table and every location name stays empty.
                if(pendingTransactionQuery.Where(x => x.LocationID > 0).Count() > 0)
                {
                    Locations rmLocations = new Locations();
                    dtLocations = rmLocations.GetEnabledLocations(RentManagerRestURL, $"{mainMailFuzeReference}|1");
                }
                foreach (var locationGroup in pendingTransactionQuery)
            {
                string Location = string.Empty;
                if(locationGroup.LocationID > 0 & dtLocations.Rows.Count > 0) 
                {
                    // An ID not among the enabled locations leaves Location empty, so the console
                    // line and invoice comment show no name.
                    DataRow? dr = dtLocations.AsEnumerable().FirstOrDefault(x => x.Field<int>("LocationID") == locationGroup.LocationID);
                    if(dr != null) Location = dr.Field<string>("LocationFriendlyName");
                }
                Console.WriteLine($"Location: {Location} ({locationGroup.LocationID})");

                foreach (var PropertyCostCodeGroup in locationGroup.PropertyCostCodeGroups)
                {
                    Console.WriteLine($"Property: {PropertyCostCodeGroup.Property} ({PropertyCostCodeGroup.PropertyID}), Cost Code: {PropertyCostCodeGroup.CostCode}");
                    // Quantity counts detail lines, not their Quantity values, while the price
                    // uses both: lines of (1, 0.50), (1, 0.50) and (2, 0.50) give "3 mailings" at
                    // one unit of 2.00. A count of 1 drops the plural s.
                    int Quantity = PropertyCostCodeGroup.DetailLines.Count;
                    List<InvoiceDetail> invoiceDetails = new List<InvoiceDetail>()
                        {
                            new InvoiceDetail()
                            {
                                InvoiceDetailID = -1,
                                InvoiceID = -1,
                                InventoryItemID = -1, 
                                PropertyID = invoicePropertyID,
                                UnitID = -1,
                                ChargeTypeID = basicChargeTypeID,
                                AccountID = ClientRow.Field<int>("RentManagerAccountID"),
                                Comment = $"MailFuze Mailing Fees: {Quantity} mailing{(Quantity != 1 ? 's' : string.Empty)}",
                                UnitCost = PropertyCostCodeGroup.DetailLines.Sum(x=>x.Quantity * x.UnitCost),
                                Quantity = 1
                            }
                        };
                    // Subscription lines ride only on the first group with no property (-1) and an
                    // empty cost code.
                    if(PropertyCostCodeGroup.PropertyID == -1 & PropertyCostCodeGroup.CostCode.Length <= 0 & !SubscriptionChargesAddedToInvoice)
                    {
                        invoiceDetails.AddRange(subscriptionInvoiceDetails);
                        SubscriptionChargesAddedToInvoice = true;
                    }

                    // Each missing part still adds a bare line break, so the invoice comment
                    // always has three lines in location, property, cost code order.
                    string LocationComment = !string.IsNullOrWhiteSpace(Location) ? $"Location: {Location}\r\n" : "\r\n";
                    string PropertyComment = !string.IsNullOrWhiteSpace(PropertyCostCodeGroup.Property) ? $"Property: {PropertyCostCodeGroup.Property}\r\n" : "\r\n";
                    string CostCodeComment = !string.IsNullOrWhiteSpace(PropertyCostCodeGroup.CostCode) ? $"Cost Code: {PropertyCostCodeGroup.CostCode}\r\n" : "\r\n";

                    Invoice invoice = new Invoice()
                    {
                        InvoiceID = -1,   //This will be creating a new invoice
                        PropertyID = invoicePropertyID,  //This will be to the alvinex corporation on RentManager
                        AccountID = ClientRow.Field<int>("RentManagerAccountID"),
                        InvoiceDate = DateTime.Now,
                        DueDate = DateTime.Now,
                        Comment = LocationComment + PropertyComment + CostCodeComment,
                        TermID = -1,
                        InvoiceDetails = invoiceDetails
                    };

                    // Each group's invoice is only serialized to the console.
                    Console.WriteLine(JsonSerializer.Serialize(invoice, new JsonSerializerOptions { WriteIndented = true }));

                }
            }

            // Reached when no group had PropertyID -1 with an empty cost code, including when the
            // client has no pending transactions; the subscription lines then get a separate
            // invoice, skipped if the client has none.
            if(!SubscriptionChargesAddedToInvoice  && subscriptionInvoiceDetails.Count > 0)
            {
                Invoice invoiceSubscriptionFee = new Invoice()
                {
                    InvoiceID = -1,   //This will be creating a new invoice
                    PropertyID = invoicePropertyID,  //This will be to the alvinex corporation on RentManager
                    AccountID = ClientRow.Field<int>("RentManagerAccountID"),
                    InvoiceDate = DateTime.Now,
                    DueDate = DateTime.Now,
                    Comment = "Subscription Fees",
                    TermID = -1,
                    InvoiceDetails = subscriptionInvoiceDetails
                };
                
                Console.WriteLine(JsonSerializer.Serialize(invoiceSubscriptionFee, new JsonSerializerOptions { WriteIndented = true }));

            }
         }
         else
         {
            // One invoice per client with at most one mailing line, whose count is the number of
            // pending records and whose price is the sum of Quantity times UnitCost over all of
            // them.
            int recordCount = pendingTransactionInvoiceDetails.Count();
            var invoiceDetails = new List<InvoiceDetail>();
            if(recordCount > 0)
            {
                invoiceDetails = new List<InvoiceDetail>()
                    {
                        new InvoiceDetail()
                        {
                            InvoiceDetailID = -1,
                            InvoiceID = -1,
                            InventoryItemID = -1, 
                            PropertyID = invoicePropertyID,
                            ChargeTypeID = basicChargeTypeID,
                            AccountID = ClientRow.Field<int>("RentManagerAccountID"),
                            Comment = $"MailFuze Mailing Fees: {recordCount} mailing{(recordCount != 1 ? 's' : string.Empty)}",
                            UnitCost = pendingTransactionInvoiceDetails.Sum(x=>x.Quantity * x.UnitCost),
                            Quantity = 1
                        }
                    };  //Sending Mail Charge                 
            }
            // Subscription lines are added unconditionally here, so the invoice has content
            // whenever the client has mail transactions or subscription lines.
            invoiceDetails.AddRange(subscriptionInvoiceDetails);
            SubscriptionChargesAddedToInvoice = true;
            Invoice invoice = new Invoice()
            {
                InvoiceID = -1,   //This will be creating a new invoice
                PropertyID = invoicePropertyID,  //This will be to the alvinex corporation on RentManager
                AccountID = ClientRow.Field<int>("RentManagerAccountID"),
                InvoiceDate = DateTime.Now,
                DueDate = DateTime.Now,
                Comment = "Alvinex Monthly Invoice",
                TermID = -1,
                InvoiceDetails = invoiceDetails
            };

            // A client with neither mail transactions nor subscription lines produces no output.
            if(invoice.InvoiceDetails.Count > 0)            
            {   //There is something to bill for this transaction
                Console.WriteLine(JsonSerializer.Serialize(invoice, new JsonSerializerOptions(){WriteIndented = true}));
            }
         }
        }
    }
}
