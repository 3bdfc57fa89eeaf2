/*
 * Presenter for the download-success screen; its only action, back, pops the whole navigation
 * stack rather than one screen.
 */
using Sphere10.Framework;

namespace PhoneSwapper.UserInterface {
	public class DownloadSuccessScreen : Presenter<DownloadSuccessScreen.IPlatformImplementation> {
	    readonly IScreenNavigator _screenNavigator;

		public DownloadSuccessScreen(IScreenNavigator screenNavigator) {
		    _screenNavigator = screenNavigator;
		}

		protected override void AttachToView() {
			View.BackPressed += BackPressed;
		}

		void BackPressed() {
			_screenNavigator.PopAll();
		}

		public interface IPlatformImplementation {
			event EventHandlerEx BackPressed;
		}
	}
}
