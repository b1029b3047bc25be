namespace ObleNex.Controllers.ControllerInterfaces
{
    /// <summary>
    /// The request store; it has nothing to offer beyond the readiness check yet.
    /// </summary>
    internal interface IDatabaseController :
        IBaseController
    {
    }
}
