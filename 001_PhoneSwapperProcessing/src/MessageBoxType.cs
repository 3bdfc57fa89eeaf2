/*
 * Distinguishes the two kinds of message box, alert and info.
 */
namespace PhoneSwapper.Processing
{
  public enum MessageBoxType
  {
    Alert,
    Info
  }
}
