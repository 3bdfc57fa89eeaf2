/*
 * Lists the button sets a message box can show, including None.
 */
namespace PhoneSwapper.Processing
{
  public enum MessageBoxButton
  {
    OK,
    OKCancel,
    YesNo,
    YesNoCancel,
    None

  }
}
