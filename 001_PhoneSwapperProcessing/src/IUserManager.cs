/*
 * Declares user handling: awaitable creation returning a string, awaitable logon by pin, a
 * logged-on flag and a synchronous log-off.
 */
using System.Threading.Tasks;

namespace PhoneSwapper.Processing
{
  public interface IUserManager
  {
    Task<string> GenerateUser();
    Task<LogonResult> Logon(string pin);
    bool IsLoggedOn
    {
      get;
    }
    void LogOff();
  }


}
