/*
 * Entity Framework Core context that maps five sets to PostgreSQL through Npgsql: receipt debits,
 * payment credits, sub-heads, and contra credits and debits.
 */
using System.Configuration;
using Microsoft.EntityFrameworkCore;

namespace Application.Dal.DataModel
{
    public class ApplicationEntities : DbContext
    {
        public DbSet<ReceiptDebitDetail> ReceiptDebitDetails { get; set; }
        public DbSet<PaymentCreditDetail> PaymentCreditDetails { get; set; }
        public DbSet<SubHeadMaster> SubHeadMasters { get; set; }
        public DbSet<ContraEntryCreditDetail> ContraEntryCreditDetails { get; set; }
        public DbSet<ContraEntryDebitDetail> ContraEntryDebitDetails { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Read on each context's first use; a missing ApplicationEntities entry makes this
            // throw NullReferenceException.
            optionsBuilder.UseNpgsql(ConfigurationManager.ConnectionStrings["ApplicationEntities"].ConnectionString);
        }
    }
}
