/*
 * Declares a sink for progress: a title, free-text messages and a whole-number percentage.
 */
namespace PhoneSwapper.Processing
{
  public interface IProgressLogger
  {
    void ReportTitle(string message);
    void ReportMessage(string message);
    void ReportPercentageComplete(int percent);
  }
}
