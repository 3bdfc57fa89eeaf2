/*
 * Names the captions of single message box buttons.
 */
namespace PhoneSwapper.Processing
{
  public enum MessageBoxButtonText
  {
    Ok,
    Cancel,
    Yes,
    No,
  }
}
