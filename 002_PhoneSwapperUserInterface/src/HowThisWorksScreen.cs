/*
 * Presenter for the help screen. On attach it subscribes back, which pops one screen, and passes a
 * fixed help page address to the view through SetWelcomeText.
 */
using System;
using Sphere10.Framework;

namespace PhoneSwapper.UserInterface
{
    public class HowThisWorksScreen : Presenter<HowThisWorksScreen.IPlatformImplementation>
    {
        const string url = "https://help.example/V1.0/en/Welcome.html";
        readonly IScreenNavigator _screenNavigator;

        public HowThisWorksScreen(IScreenNavigator screenNavigator) {
            _screenNavigator = screenNavigator;
        }

        /// <summary>
        /// An exception from the view during attach is logged and shown as an error instead of
        /// propagating out of SetView. If SetWelcomeText throws, the back handler is already
        /// subscribed.
        /// </summary>
        protected override void AttachToView() {
            try
            {
                View.BackPressed += BackPressed;
                
                View.SetWelcomeText(url);
            }
            catch (Exception ex)
            {
                SystemLog.Exception(ex);
                _screenNavigator.ShowError("Something went wrong",ex.ToDisplayString());
            }
        }

        void BackPressed()
        {
            _screenNavigator.PopScreen();
        }

        public interface IPlatformImplementation
        {
            void SetWelcomeText(string url);
            event EventHandlerEx BackPressed;
        }
    }
}
