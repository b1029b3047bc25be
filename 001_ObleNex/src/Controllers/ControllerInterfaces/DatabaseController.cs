using System;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace ObleNex.Controllers.ControllerInterfaces
{
    internal class DatabaseController :
        IDatabaseController
    {
        /// <summary>
        /// Nothing is asynchronous here, so this always reports ready at once.
        /// </summary>
        public async Task<bool> WaitUntilReady()
        {
            //
            // For right now, all of our calls are synchronous, so we
            // don't need to do anything aysnc right now.
            //
            await Task.CompletedTask;

            return true;
        }
    }
}
