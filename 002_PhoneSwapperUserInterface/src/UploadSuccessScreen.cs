/*
 * Presenter for the upload-success screen, which shows the upload PIN; the information icon
 * repeats the PIN in an instruction message, and back pops the whole stack.
 */
using System;
using PhoneSwapper.DataObjects;
using Sphere10.Framework;

namespace PhoneSwapper.UserInterface {
	public class UploadSuccessScreen : Presenter<UploadSuccessScreen.IPlatformImplementation> {
	    readonly IScreenNavigator _screenNavigator;
		string _pin;

		public UploadSuccessScreen(IScreenNavigator screenNavigator) {
			_screenNavigator = screenNavigator;
		}

		/// <summary>
		/// Must be called after SetView, because the PIN goes straight to the view; the PIN is also
		/// kept for the information message.
		/// </summary>
		public void SetPin(string pin) {
			if(View == null)
				throw new Exception("View has not been set.");
			_pin = pin;
			View.SetPin(pin);
		}

		protected override void AttachToView() {
			View.BackPressed += BackPressed;
			View.InformationIconPressed += InformationIconPressed;
		    
        }

		void InformationIconPressed() {
			var messageFormat = 
@"You have successfully uploaded your entire contact list to our cloud server...
 
In order to successfully download your contacts to your new phone, please INSTALL Phoneswappr App on your new phone.
Use the access PIN “{0}” to securely download your contact list.";
			// If SetPin was never called, the message shows an empty PIN instead of failing.
			_screenNavigator.ShowInformation("What do you need to do next?", string.Format(messageFormat,(_pin ?? string.Empty)));
		}

		void BackPressed() {
			_screenNavigator.PopAll();
		}

		public interface IPlatformImplementation {
			void SetPin(string pin);
			event EventHandlerEx InformationIconPressed;
			event EventHandlerEx BackPressed;
		}
	}
}
