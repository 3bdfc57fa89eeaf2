/*
 * Lists message box outcomes; None comes first, so it is the enum's default value.
 */
namespace PhoneSwapper.Processing
{
  public enum MessageBoxResult
  {
    None,
    OK,
    Cancel,
    Yes,
    No
  }
}
