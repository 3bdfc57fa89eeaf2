using System.Threading.Tasks;

namespace PhoneSwapper.UserInterface {
    /// <summary>
    /// Readies the app's services each time the app comes to the front.
    /// </summary>
    public interface IAppInitializer {
        Task Initialize();
    }
}
