namespace ObleNex.Controllers.ControllerInterfaces.Creatives
{
    /// <summary>
    /// Fills a bundle's parts and watches their downloads; one kind per ad type.
    /// </summary>
    internal interface ICreativeBundleLoaderController
    {
    }
}
