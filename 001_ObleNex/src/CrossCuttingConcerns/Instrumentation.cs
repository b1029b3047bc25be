/*
 * Turns each log call into a DiagnosticLogEvent holding a level, the message, an optional
 * exception and the calling member's name. Its text goes to the debug output, then the event goes
 * to the registered listeners. All listener state lives in one static DiagnosticListeners shared
 * by the whole process.
 */
using ObleNex.Models.Diagnostics;
using ObleNex.Public;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace ObleNex.CrossCuttingConcerns
{
    /// <summary>
    /// The SDK's log. Each call becomes a DiagnosticLogEvent that goes to the debugger output and to
    /// every listener the publisher added through CalreRen.AddDiagnosticListener.
    /// </summary>
    internal static class Instrumentation
    {
        /// <summary>
        /// Created with the class and never reassigned in this file; adds, removes and runs all go
        /// through this one instance.
        /// </summary>
        private static DiagnosticListeners s_diagnosticListeners = new DiagnosticListeners();

        #region Listeners
        internal static void AddDiagnosticListener(EventHandler<DiagnosticLogEvent> listener)
        {
            s_diagnosticListeners.AddDiagnosticEventHandler(listener);
        }

        internal static void RemoveDiagnosticListener(EventHandler<DiagnosticLogEvent> listener)
        {
            s_diagnosticListeners.RemoveDiagnosticEventHandler(listener);
        }
        #endregion Listeners

        #region Logging
        /// <summary>
        /// Unless a caller passes it, the compiler fills caller with the calling member's name;
        /// other files pass nameof explicitly.
        /// </summary>
        internal static void LogMessage(string? message, [CallerMemberName] string caller = "")
        {
            Log(DiagnosticLogLevel.Info, message, null, caller);
        }

        internal static void LogWarning(string? message, [CallerMemberName] string caller = "")
        {
            Log(DiagnosticLogLevel.Warn, message, null, caller);
        }

        internal static void LogError(string? message, [CallerMemberName] string caller = "")
        {
            Log(DiagnosticLogLevel.Error, message, null, caller);
        }

        internal static void LogException(Exception ex, [CallerMemberName] string caller = "")
        {
            // The event's Message is the exception's Message, and the exception itself travels
            // with the event for listeners that want its details.
            Log(DiagnosticLogLevel.Error, ex.Message, ex, caller);
        }

        private static void Log(DiagnosticLogLevel level, string? message, Exception? exception, string caller)
        {
            // A null message becomes an empty string, so listeners never see a null Message.
            var logEvent = new DiagnosticLogEvent
            {
                Level = level,
                Message = message ?? string.Empty,
                Exception = exception,
                SenderType = caller
            };
            // Debug.WriteLine is compiled out of builds without DEBUG, so there only the listeners
            // receive the event.
            Debug.WriteLine(logEvent.ToString());
            s_diagnosticListeners.RunEventHandlers(logEvent);
        }
        #endregion Logging
    }
}
