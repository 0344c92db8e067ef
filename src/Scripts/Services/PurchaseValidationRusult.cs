/*
 * Validation outcomes, implicitly numbered PurchaseConfirmed = 0 through PurchaseFailure = 4.
 */
namespace Assets.Scripts.Services
{
    public enum PurchaseValidationRusult
    {
        PurchaseConfirmed,
        PurchaseCancelled,
        PurchaseRejected,
        CheckoutTimeout,
        PurchaseFailure
    }
}
