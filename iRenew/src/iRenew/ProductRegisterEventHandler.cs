/*
 * Declares the callback type for product registration events.
 */
namespace iRenew
{
    public delegate void ProductRegisterEventHandler(object sender, ProductRegisteredEventArgs prea);
}
