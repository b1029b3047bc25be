/*
 * Shared contract that lets callers await a controller's readiness as a boolean.
 */
using System.Threading.Tasks;

namespace ObleNex.Controllers.ControllerInterfaces
{
    internal interface IBaseController
    {
        Task<bool> WaitUntilReady();
    }
}
