/*
 * Computes an opening balance for each of six fixed bank accounts, using every receipt, payment
 * and contra entry dated strictly before a requested day. A single GET action parses that day,
 * loads all detail rows for each account from the database, and filters them by date in memory. It
 * then sums each kind of movement per account. Receipts and contra debits are added, and payments
 * and contra credits are subtracted. The six results are returned together as one JSON object.
 */
using System;
using System.Net.Http;
using System.Linq;
using System.Web.Http;
using System.Threading.Tasks;
using System.Web;
using Application.Dal.DataModel;
using BILLING.API.Modules.Accounts.Models;
using Newtonsoft.Json;

namespace BILLING.API.Modules.Accounts
{
    #region Accounts
    public partial class ReportController : ApiController
    {
        /// <summary>
        /// Entity Framework context that every query in the action reads through; Web API builds a
        /// new controller per request, so each request gets its own context.
        /// </summary>
        private ApplicationEntities db = new ApplicationEntities();

        /// <summary>
        /// The route carries a single text segment; callers pass one or more comma-separated values
        /// in it, and only the first is used.
        /// </summary>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("api/Report/getPrevRecandPayBankCashbook/{datee}")]
        public async Task<IHttpActionResult> getPrevRecandPayBankCashbook(string datee)
        {
            // Any failure in the block, such as a date that cannot be parsed or a query error,
            // reaches the catch below and is rethrown, so the caller never gets a partial Ok
            // result.
            try
            {
                #region previous op bank cashbook receipt
                string data = datee;
                // With no comma in the input, Split returns the whole string as its only element,
                // so dates[0] is always present.
                var dates = data.Split(',');

                // Cutoff day for the opening balance, read with Indian English conventions, so in
                // a numeric date the day comes before the month; an unparseable value throws
                // FormatException.
                DateTime fdate = DateTime.Parse(dates[0], System.Globalization.CultureInfo.CreateSpecificCulture("en-IN"));

                // Receipts are matched directly on the six account code strings. Each list loads
                // every row for that account regardless of date, because the date filter further
                // down must parse a stored string and so runs in memory.
                var b1bookreceiptt = db.ReceiptDebitDetails.Where(c => c.DebitByAccountId == "1001-A-002").ToList();
                var b2bookreceiptt = db.ReceiptDebitDetails.Where(c => c.DebitByAccountId == "1001-A-003").ToList();
                var b3bookreceiptt = db.ReceiptDebitDetails.Where(c => c.DebitByAccountId == "1001-A-004").ToList();
                var b4bookreceiptt = db.ReceiptDebitDetails.Where(c => c.DebitByAccountId == "1001-A-005").ToList();
                var b5bookreceiptt = db.ReceiptDebitDetails.Where(c => c.DebitByAccountId == "1001-A-006").ToList();
                var b6bookreceiptt = db.ReceiptDebitDetails.Where(c => c.DebitByAccountId == "1001-A-007").ToList();

                // Running totals start at zero but are nullable, so they can absorb nullable
                // amounts; once a null amount is added, that total stays null for the rest of its
                // loop.
                decimal? b1obbanktotalrec = 0;
                decimal? b2obbanktotalrec = 0;
                decimal? b3obbanktotalrec = 0;
                decimal? b4obbanktotalrec = 0;
                decimal? b5obbanktotalrec = 0;
                decimal? b6obbanktotalrec = 0;

                // The same loop is repeated for banks 1 to 6, each one feeding only its own total.
                foreach (var item in b1bookreceiptt)
                {
                    var cbr = new CashbookReceipt();
                    // ReceiptDate is stored as text and is parsed per row with the same culture as
                    // the cutoff, so both sides compare in the same day/month order; one malformed
                    // row aborts the whole request.
                    DateTime Receiptdate = DateTime.Parse(item.ReceiptDate, System.Globalization.CultureInfo.CreateSpecificCulture("en-IN"));
                    // The comparison is strict, so receipts on the cutoff day itself are left out
                    // and belong to that day's own movements rather than the opening balance.
                    if (Receiptdate < fdate)
                    {
                        // Example: receipts of 2000 and 3000 before the cutoff and one of 700 on
                        // the cutoff day give a total of 5000.
                        b1obbanktotalrec = b1obbanktotalrec + item.DebitAmount;
                    }
                }
                foreach (var item in b2bookreceiptt)
                {
                    var cbr = new CashbookReceipt();
                    DateTime Receiptdate = DateTime.Parse(item.ReceiptDate, System.Globalization.CultureInfo.CreateSpecificCulture("en-IN"));
                    if (Receiptdate < fdate)
                    {
                        b2obbanktotalrec = b2obbanktotalrec + item.DebitAmount;
                    }
                }
                foreach (var item in b3bookreceiptt)
                {
                    var cbr = new CashbookReceipt();
                    DateTime Receiptdate = DateTime.Parse(item.ReceiptDate, System.Globalization.CultureInfo.CreateSpecificCulture("en-IN"));
                    if (Receiptdate < fdate)
                    {
                        b3obbanktotalrec = b3obbanktotalrec + item.DebitAmount;
                    }
                }
                foreach (var item in b4bookreceiptt)
                {
                    var cbr = new CashbookReceipt();
                    DateTime Receiptdate = DateTime.Parse(item.ReceiptDate, System.Globalization.CultureInfo.CreateSpecificCulture("en-IN"));
                    if (Receiptdate < fdate)
                    {
                        b4obbanktotalrec = b4obbanktotalrec + item.DebitAmount;
                    }
                }
                foreach (var item in b5bookreceiptt)
                {
                    var cbr = new CashbookReceipt();
                    DateTime Receiptdate = DateTime.Parse(item.ReceiptDate, System.Globalization.CultureInfo.CreateSpecificCulture("en-IN"));
                    if (Receiptdate < fdate)
                    {
                        b5obbanktotalrec = b5obbanktotalrec + item.DebitAmount;
                    }
                }
                foreach (var item in b6bookreceiptt)
                {
                    var cbr = new CashbookReceipt();
                    DateTime Receiptdate = DateTime.Parse(item.ReceiptDate, System.Globalization.CultureInfo.CreateSpecificCulture("en-IN"));
                    if (Receiptdate < fdate)
                    {
                        b6obbanktotalrec = b6obbanktotalrec + item.DebitAmount;
                    }
                }
                #endregion
                #region previous op bank cashbook payment
                // Payments use the same six account codes as receipts, but match on the credited
                // account, because money paid out of a bank is a credit to it.
                var b1bankbookpayment = db.PaymentCreditDetails.Where(c => c.CreditToAccountId == "1001-A-002").ToList();
                var b2bankbookpayment = db.PaymentCreditDetails.Where(c => c.CreditToAccountId == "1001-A-003").ToList();
                var b3bankbookpayment = db.PaymentCreditDetails.Where(c => c.CreditToAccountId == "1001-A-004").ToList();
                var b4bankbookpayment = db.PaymentCreditDetails.Where(c => c.CreditToAccountId == "1001-A-005").ToList();
                var b5bankbookpayment = db.PaymentCreditDetails.Where(c => c.CreditToAccountId == "1001-A-006").ToList();
                var b6bankbookpayment = db.PaymentCreditDetails.Where(c => c.CreditToAccountId == "1001-A-007").ToList();

                // One nullable payment total per bank, with the same null-propagation rule as the
                // receipt totals.
                decimal? b1obbanktotalpay = 0;
                decimal? b2obbanktotalpay = 0;
                decimal? b3obbanktotalpay = 0;
                decimal? b4obbanktotalpay = 0;
                decimal? b5obbanktotalpay = 0;
                decimal? b6obbanktotalpay = 0;

                // Payment loops mirror the receipt loops: parse the text date, keep only rows
                // strictly before the cutoff, and add CreditAmount to that bank's total.
                foreach (var item in b1bankbookpayment)
                {
                    var cbr = new CashbookPayment();
                    // PaymentDate is also text and uses the same culture, so receipts and payments
                    // are cut off against the same day.
                    DateTime paymentdate = DateTime.Parse(item.PaymentDate, System.Globalization.CultureInfo.CreateSpecificCulture("en-IN"));
                    if (paymentdate < fdate)
                    {
                        b1obbanktotalpay = b1obbanktotalpay + item.CreditAmount;
                    }
                }
                foreach (var item in b2bankbookpayment)
                {
                    var cbr = new CashbookPayment();
                    DateTime paymentdate = DateTime.Parse(item.PaymentDate, System.Globalization.CultureInfo.CreateSpecificCulture("en-IN"));
                    if (paymentdate < fdate)
                    {
                        b2obbanktotalpay = b2obbanktotalpay + item.CreditAmount;
                    }
                }
                foreach (var item in b3bankbookpayment)
                {
                    var cbr = new CashbookPayment();
                    DateTime paymentdate = DateTime.Parse(item.PaymentDate, System.Globalization.CultureInfo.CreateSpecificCulture("en-IN"));
                    if (paymentdate < fdate)
                    {
                        b3obbanktotalpay = b3obbanktotalpay + item.CreditAmount;
                    }
                }
                foreach (var item in b4bankbookpayment)
                {
                    var cbr = new CashbookPayment();
                    DateTime paymentdate = DateTime.Parse(item.PaymentDate, System.Globalization.CultureInfo.CreateSpecificCulture("en-IN"));
                    if (paymentdate < fdate)
                    {
                        b4obbanktotalpay = b4obbanktotalpay + item.CreditAmount;
                    }
                }
                foreach (var item in b5bankbookpayment)
                {
                    var cbr = new CashbookPayment();
                    DateTime paymentdate = DateTime.Parse(item.PaymentDate, System.Globalization.CultureInfo.CreateSpecificCulture("en-IN"));
                    if (paymentdate < fdate)
                    {
                        b5obbanktotalpay = b5obbanktotalpay + item.CreditAmount;
                    }
                }
                foreach (var item in b6bankbookpayment)
                {
                    var cbr = new CashbookPayment();
                    DateTime paymentdate = DateTime.Parse(item.PaymentDate, System.Globalization.CultureInfo.CreateSpecificCulture("en-IN"));
                    if (paymentdate < fdate)
                    {
                        b6obbanktotalpay = b6obbanktotalpay + item.CreditAmount;
                    }
                }
                #endregion
                #region previous op bank cashbook contraentry
                // Contra tables refer to an account by its sub-head ID rendered as a string, not
                // by the code, so each bank code is first mapped to that ID; FirstOrDefault takes
                // one row if several share a code.
                var b1subheadid = db.SubHeadMasters.Where(c => c.SubHeadCode == "1001-A-002").Select(c => c.ID).FirstOrDefault().ToString();
                // Contra credit rows for this bank count as money leaving it and are subtracted in
                // the balance below.
                var b1contrapayment = db.ContraEntryCreditDetails.Where(c => c.CreditToAccountId == b1subheadid).ToList();
                // Contra debit rows for this bank count as money arriving in it and are added in
                // the balance below.
                var b1contrarec = db.ContraEntryDebitDetails.Where(c => c.DebitByAccountId == b1subheadid).ToList();
                // Each bank gets two contra totals: conrec collects debits into the bank, and con
                // collects credits out of it.
                decimal? b1obbanktotalconrec = 0;
                decimal? b1obbanktotalcon = 0;
                var b2subheadid = db.SubHeadMasters.Where(c => c.SubHeadCode == "1001-A-003").Select(c => c.ID).FirstOrDefault().ToString();
                var b2contrapayment = db.ContraEntryCreditDetails.Where(c => c.CreditToAccountId == b2subheadid).ToList();
                var b2contrarec = db.ContraEntryDebitDetails.Where(c => c.DebitByAccountId == b2subheadid).ToList();
                decimal? b2obbanktotalconrec = 0;
                decimal? b2obbanktotalcon = 0;
                var b3subheadid = db.SubHeadMasters.Where(c => c.SubHeadCode == "1001-A-004").Select(c => c.ID).FirstOrDefault().ToString();
                var b3contrapayment = db.ContraEntryCreditDetails.Where(c => c.CreditToAccountId == b3subheadid).ToList();
                var b3contrarec = db.ContraEntryDebitDetails.Where(c => c.DebitByAccountId == b3subheadid).ToList();
                decimal? b3obbanktotalconrec = 0;
                decimal? b3obbanktotalcon = 0;
                var b4subheadid = db.SubHeadMasters.Where(c => c.SubHeadCode == "1001-A-005").Select(c => c.ID).FirstOrDefault().ToString();
                var b4contrapayment = db.ContraEntryCreditDetails.Where(c => c.CreditToAccountId == b4subheadid).ToList();
                var b4contrarec = db.ContraEntryDebitDetails.Where(c => c.DebitByAccountId == b4subheadid).ToList();
                decimal? b4obbanktotalconrec = 0;
                decimal? b4obbanktotalcon = 0;
                var b5subheadid = db.SubHeadMasters.Where(c => c.SubHeadCode == "1001-A-006").Select(c => c.ID).FirstOrDefault().ToString();
                var b5contrapayment = db.ContraEntryCreditDetails.Where(c => c.CreditToAccountId == b5subheadid).ToList();
                var b5contrarec = db.ContraEntryDebitDetails.Where(c => c.DebitByAccountId == b5subheadid).ToList();
                decimal? b5obbanktotalconrec = 0;
                decimal? b5obbanktotalcon = 0;
                var b6subheadid = db.SubHeadMasters.Where(c => c.SubHeadCode == "1001-A-007").Select(c => c.ID).FirstOrDefault().ToString();
                var b6contrapayment = db.ContraEntryCreditDetails.Where(c => c.CreditToAccountId == b6subheadid).ToList();
                var b6contrarec = db.ContraEntryDebitDetails.Where(c => c.DebitByAccountId == b6subheadid).ToList();
                decimal? b6obbanktotalconrec = 0;
                decimal? b6obbanktotalcon = 0;
                // Contra loops run in pairs per bank, first credits, then debits.
                foreach (var item in b1contrapayment)
                {
                    var cbr = new CashbookPayment();
                    // ContraEntryDate is already a nullable DateTime, so no parsing is needed and
                    // no culture applies.
                    DateTime? contradate = item.ContraEntryDate;
                    // When the date is null, the lifted comparison yields false, so undated contra
                    // rows are never counted.
                    if (contradate < fdate)
                    {
                        // Credits to this bank through a contra entry accumulate here and are
                        // later subtracted.
                        b1obbanktotalcon = b1obbanktotalcon + item.CreditAmount;
                    }
                }
                foreach (var item in b1contrarec)
                {
                    var cbr = new CashbookPayment();
                    DateTime? contradate = item.ContraEntryDate;
                    if (contradate < fdate)
                    {
                        // Debits to this bank through a contra entry accumulate here and are later
                        // added.
                        b1obbanktotalconrec = b1obbanktotalconrec + item.DebitAmount;
                    }
                }
                foreach (var item in b2contrapayment)
                {
                    var cbr = new CashbookPayment();
                    DateTime? contradate = item.ContraEntryDate;
                    if (contradate < fdate)
                    {
                        b2obbanktotalcon = b2obbanktotalcon + item.CreditAmount;
                    }
                }
                foreach (var item in b2contrarec)
                {
                    var cbr = new CashbookPayment();
                    DateTime? contradate = item.ContraEntryDate;
                    if (contradate < fdate)
                    {
                        b2obbanktotalconrec = b2obbanktotalconrec + item.DebitAmount;
                    }
                }
                foreach (var item in b3contrapayment)
                {
                    var cbr = new CashbookPayment();
                    DateTime? contradate = item.ContraEntryDate;
                    if (contradate < fdate)
                    {
                        b3obbanktotalcon = b3obbanktotalcon + item.CreditAmount;
                    }
                }
                foreach (var item in b3contrarec)
                {
                    var cbr = new CashbookPayment();
                    DateTime? contradate = item.ContraEntryDate;
                    if (contradate < fdate)
                    {
                        b3obbanktotalconrec = b3obbanktotalconrec + item.DebitAmount;
                    }
                }
                foreach (var item in b4contrapayment)
                {
                    var cbr = new CashbookPayment();
                    DateTime? contradate = item.ContraEntryDate;
                    if (contradate < fdate)
                    {
                        b4obbanktotalcon = b4obbanktotalcon + item.CreditAmount;
                    }
                }
                foreach (var item in b4contrarec)
                {
                    var cbr = new CashbookPayment();
                    DateTime? contradate = item.ContraEntryDate;
                    if (contradate < fdate)
                    {
                        b4obbanktotalconrec = b4obbanktotalconrec + item.DebitAmount;
                    }
                }
                foreach (var item in b5contrapayment)
                {
                    var cbr = new CashbookPayment();
                    DateTime? contradate = item.ContraEntryDate;
                    if (contradate < fdate)
                    {
                        b5obbanktotalcon = b5obbanktotalcon + item.CreditAmount;
                    }
                }
                foreach (var item in b5contrarec)
                {
                    var cbr = new CashbookPayment();
                    DateTime? contradate = item.ContraEntryDate;
                    if (contradate < fdate)
                    {
                        b5obbanktotalconrec = b5obbanktotalconrec + item.DebitAmount;
                    }
                }
                foreach (var item in b6contrapayment)
                {
                    var cbr = new CashbookPayment();
                    DateTime? contradate = item.ContraEntryDate;
                    if (contradate < fdate)
                    {
                        b6obbanktotalcon = b6obbanktotalcon + item.CreditAmount;
                    }
                }
                foreach (var item in b6contrarec)
                {
                    var cbr = new CashbookPayment();
                    DateTime? contradate = item.ContraEntryDate;
                    if (contradate < fdate)
                    {
                        // Last of the twelve contra loops; all twelve contra totals are complete
                        // after it.
                        b6obbanktotalconrec = b6obbanktotalconrec + item.DebitAmount;
                    }
                }
                #endregion
                #region b1 calculations
                // Opening balance = receipts − payments − contra credits + contra debits. Example:
                // 5000 − 1200 − 300 + 800 = 4300. If any term is null, the result is null.
                decimal? b1calculatedValue = b1obbanktotalrec - b1obbanktotalpay - b1obbanktotalcon + b1obbanktotalconrec;
                #endregion
                #region b2 calcualtions
                // Same formula as bank 1, using only bank 2's four totals.
                decimal? b2calculatedValue = b2obbanktotalrec - b2obbanktotalpay - b2obbanktotalcon + b2obbanktotalconrec;
                #endregion
                #region b3 calculations
                // Same formula, using bank 3's totals.
                decimal? b3calculatedValue = b3obbanktotalrec - b3obbanktotalpay - b3obbanktotalcon + b3obbanktotalconrec;
                #endregion
                #region b4 calculations
                // Same formula, using bank 4's totals.
                decimal? b4calculatedValue = b4obbanktotalrec - b4obbanktotalpay - b4obbanktotalcon + b4obbanktotalconrec;
                #endregion
                #region b5 calculations
                // Same formula, using bank 5's totals.
                decimal? b5calculatedValue = b5obbanktotalrec - b5obbanktotalpay - b5obbanktotalcon + b5obbanktotalconrec;
                #endregion
                #region b6 caluclations
                // Same formula, using bank 6's totals.
                decimal? b6calculatedValue = b6obbanktotalrec - b6obbanktotalpay - b6obbanktotalcon + b6obbanktotalconrec;
                #endregion

                // The anonymous object serializes with its variable names as JSON property names,
                // so clients read b1calculatedValue through b6calculatedValue, and any null
                // balance is sent as a JSON null.
                return Ok(new
                {
                    b1calculatedValue,
                    b2calculatedValue,
                    b3calculatedValue,
                    b4calculatedValue,
                    b5calculatedValue,
                    b6calculatedValue
                });
            }
            catch (Exception ex)
            {
                // Rethrows the caught exception, so Web API's error handling decides the response
                // for any failure in the calculation.
                throw ex;
            }
        }
    }
    #endregion
}
