/*
 * Receipt debit row; like payments, its date is text, amount nullable.
 */
namespace Application.Dal.DataModel
{
    public class ReceiptDebitDetail
    {
        public int ID { get; set; }
        public string DebitByAccountId { get; set; }
        public string ReceiptDate { get; set; }
        public decimal? DebitAmount { get; set; }
    }
}
