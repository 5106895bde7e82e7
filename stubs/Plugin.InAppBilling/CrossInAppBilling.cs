// Stand-in for Plugin.InAppBilling (not the package): the shared billing client.
namespace Plugin.InAppBilling
{
    public static class CrossInAppBilling
    {
        public static IInAppBilling Current { get; } = new InAppBillingImplementation();
    }
}
