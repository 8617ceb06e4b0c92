/*
 * Payment credit row; the date is plain text and the amount may be null.
 */
namespace Application.Dal.DataModel
{
    public class PaymentCreditDetail
    {
        public int ID { get; set; }
        public string CreditToAccountId { get; set; }
        public string PaymentDate { get; set; }
        public decimal? CreditAmount { get; set; }
    }
}
