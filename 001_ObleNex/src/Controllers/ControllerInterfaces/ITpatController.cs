/*
 * Fires tracking URLs for a display ad from MRAID command parameters, and expands macros in a URL.
 */
using System.Collections.Generic;

namespace ObleNex.Controllers.ControllerInterfaces
{
    internal interface ITpatController : IBaseController
    {
        void FireTpat(DisplayAdControllerBase displayController, Dictionary<string, string> commandParams);

        string ReplaceTpatMacros(string url);
    }
}
