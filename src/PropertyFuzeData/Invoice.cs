/*
 * Plain data holders for an invoice and its line items. An Invoice carries its lines in
 * InvoiceDetails, and each InvoiceDetail has its own InvoiceID, PropertyID and AccountID fields;
 * nothing here keeps them in step with the parent.
 */
namespace PropertyFuzeData
{
    public class Invoice
    {
        public int InvoiceID { get; set; }
        public int PropertyID { get; set; }
        public int AccountID { get; set; }
        public DateTime InvoiceDate { get; set; }
        public DateTime DueDate { get; set; }
        public string Comment { get; set; } = string.Empty;
        public int TermID { get; set; }
        /// <summary>
        /// Starts as an empty list, so lines can be added without a null check.
        /// </summary>
        public List<InvoiceDetail> InvoiceDetails { get; set; } = new List<InvoiceDetail>();
    }

    public class InvoiceDetail
    {
        public int InvoiceDetailID { get; set; }
        public int InvoiceID { get; set; }
        public int InventoryItemID { get; set; }
        public int PropertyID { get; set; }
        public int UnitID { get; set; }
        public int ChargeTypeID { get; set; }
        public int AccountID { get; set; }
        public string Comment { get; set; } = string.Empty;
        public decimal UnitCost { get; set; }
        public int Quantity { get; set; }
    }
}
