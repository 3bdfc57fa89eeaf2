/*
 * Declares a synchronous source of PIN strings that takes no input.
 */
namespace PhoneSwapper.Processing
{
  public interface IPinGenerator
  {
    string GeneratePIN();
  }
}
