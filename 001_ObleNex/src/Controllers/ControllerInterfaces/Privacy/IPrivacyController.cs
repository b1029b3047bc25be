namespace ObleNex.Controllers.ControllerInterfaces.Privacy
{
    internal interface IPrivacyController:
        IBaseController
    {
        /// <summary>
        /// Return the MSAID, but only if it's disabled in one of the 3 privacy modes
        /// </summary>
        string GetAdvertiserIdIfWeShould(string msaid);

        /// <summary>
        /// Return the ashwid, but only if it's disabled in one of the 3 privacy modes
        /// </summary>
        string GetAshwidIfWeShould(string ashwid);
    }
}
