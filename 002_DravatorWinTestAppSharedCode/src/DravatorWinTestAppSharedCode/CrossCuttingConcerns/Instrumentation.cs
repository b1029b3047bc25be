/*
 * Sends user notices and exceptions to a blocking Windows Forms message box, while errors and
 * plain messages go only to debug output.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace DravatorWinTestAppSharedCode.CrossCuttingConcerns
{
    internal class Instrumentation
	{
        internal static void ShowUserMessage(string message, string title = Constants.k_defaultMessageBoxTitle)
        {
            MessageBox.Show(message, title);
        }

        internal static void ShowUserNotImplemented()
        {
            ShowUserMessage(Constants.k_notYetImplemented);
        }


        internal static void LogException(Exception ex)
        {
            ShowUserMessage(ex.ToString());
		}

		internal static void LogError(string errorMessage)
		{
			// Debug.WriteLine calls are left out of builds without the DEBUG symbol, so release
			// builds record nothing here.
			Debug.WriteLine(errorMessage);
		}

		internal static void LogMessage(string message)
		{
			Debug.WriteLine(message);
		}
	}
}
