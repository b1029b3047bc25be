namespace ObleNex.Controllers.ControllerInterfaces.MRAID
{
    internal interface IMraidCommandReceiverController :
        IBaseController
    {
        /// <summary>
        /// JS on creative calls this method to execute Mraid commands (like closing a window)
        /// </summary>
        bool ProcessReceivedMraidCommand(string fullCommandString, DisplayAdControllerBase displayAdController);
    }
}
