/*
 * A progress logger that discards all reports; Preserve keeps every member from being linked away.
 */
using Android.Runtime;

namespace PhoneSwapper.Processing
{
	[Preserve (AllMembers = true)]
	public class NoOpProgressLogger : IProgressLogger
	{
		public void ReportTitle(string message)
		{
			///No op.
		}
		public void ReportMessage(string message)
		{
			///No op.
		}
		public void ReportPercentageComplete(int percent)
		{
			///No op.
		}
	}
}
