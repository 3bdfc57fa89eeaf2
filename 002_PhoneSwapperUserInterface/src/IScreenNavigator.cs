/*
 * Presenters open screens through the Push methods, some of which take a PIN, an item kind or a
 * file name, and close them with PopScreen or PopAll. AskYN yields the user's yes/no answer as a
 * Task. ShowError, the HUD calls and the pushes return nothing to await.
 */
using System.Threading.Tasks;
using PhoneSwapper.DataObjects;

namespace PhoneSwapper.UserInterface {
    /// <summary>
    /// Opens the screens and shows the dialogs and the HUD for the presenters, whatever the platform.
    /// </summary>
    public interface IScreenNavigator {
        void PushWelcomeScreen();
        void PushSyncAddressBookScreen();
        void PushHowThisWorksScreen();
        void PushUploadSuccessScreen(string pin);
        void PushDownloadScreen();
        void PushAcceptScreen(SyncronizationItemType itemType, string fileName, string pin);
        void PushDownloadSuccessScreen();
        void PopScreen();
        void PopAll();
        /// <summary>
        /// The title defaults to null, so a caller may pass only the question.
        /// </summary>
        Task<bool> AskYN(string question, string title = null);
        Task ShowPermanentError(string title, string error);
        void ShowError(string title, string error);
        Task ShowInformation(string title, string message);
        void ShowHUD(string title, string detail);
        void ChangeHUDText(string title, string detail);
        void HideHUD();
        bool HUDVisible { get; }
    }
}
