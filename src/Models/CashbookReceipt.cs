/*
 * Empty model type, like the payment model: no fields or methods.
 */
namespace BILLING.API.Modules.Accounts.Models
{
    public class CashbookReceipt
    {
    }
}
