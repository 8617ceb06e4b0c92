/*
 * One credit-side contra row; unlike receipts and payments, its date is a nullable DateTime.
 */
using System;

namespace Application.Dal.DataModel
{
    public class ContraEntryCreditDetail
    {
        public int ID { get; set; }
        public string CreditToAccountId { get; set; }
        public DateTime? ContraEntryDate { get; set; }
        public decimal? CreditAmount { get; set; }
    }
}
