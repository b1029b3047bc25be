/*
 * Holds four shared, settable text values for a rewarded ad, each starting empty; instances carry
 * no state, since the constructor does nothing.
 */
namespace DravatorWinTestAppSharedCode.Controllers
{
    internal class RewardedAdController
	{
		public static string RewardedTitleText { get; set; } = string.Empty;
		public static string RewardedBodyText { get; set; } = string.Empty;
		public static string RewardedCloseText { get; set; } = string.Empty;
		public static string RewardedContinueText { get; set; } = string.Empty;

		public RewardedAdController()
		{
		}

	}
}
