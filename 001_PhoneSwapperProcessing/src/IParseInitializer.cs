/*
 * Declares one awaitable step that initializes Parse, with no inputs and no result.
 */
using System.Threading.Tasks;

namespace PhoneSwapper.Processing
{
  public interface IParseInitializer
  {
    Task InitializeParse();
  }
}
