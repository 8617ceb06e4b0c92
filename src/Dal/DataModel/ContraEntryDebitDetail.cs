/*
 * Debit-side counterpart of the contra credit row, with the same nullable DateTime date and
 * amount.
 */
using System;

namespace Application.Dal.DataModel
{
    public class ContraEntryDebitDetail
    {
        public int ID { get; set; }
        public string DebitByAccountId { get; set; }
        public DateTime? ContraEntryDate { get; set; }
        public decimal? DebitAmount { get; set; }
    }
}
