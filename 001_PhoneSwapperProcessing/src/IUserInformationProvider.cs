/*
 * Declares one awaitable step that fills in a user information object the caller supplies,
 * returning nothing.
 */
using System.Threading.Tasks;

namespace PhoneSwapper.Processing
{
  public interface IUserInformationProvider
  {
    Task PopulateUserInformation(DataObjects.BaseUserInformation userInformationObject);
  }
}
