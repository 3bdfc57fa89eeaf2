/*
 * Manages Parse user accounts keyed by a PIN, which serves as both the username and the password.
 * GenerateUser keeps taking PINs from the injected generator and signing up a new Parse user until
 * a sign-up succeeds, retrying only when the username is already taken. Logon turns Parse login
 * errors into a LogonResult carrying a user-facing message instead of throwing. IsLoggedOn and
 * LogOff act on Parse's current-user session.
 */
using System;
using System.Threading.Tasks;
using Parse;

namespace PhoneSwapper.Processing {
    public class DefaultUserManager : IUserManager {
        readonly IPinGenerator _pinGenerator;

        public DefaultUserManager(IPinGenerator pinGenerator) {
            _pinGenerator = pinGenerator;
        }

        /// <summary>
        /// The loop has no retry limit: it ends only when a sign-up succeeds or a different error
        /// is rethrown.
        /// </summary>
        public async Task<string> GenerateUser() {
            while (true) {
                try {
                    var pin = _pinGenerator.GeneratePIN();

                    var user = new ParseUser() {
                        Username = pin,
                        Password = pin
                    };

                    await user.SignUpAsync();

                    return pin;

                } catch (ParseException pe) {

                    // A UsernameTaken error means the PIN collides with an existing account, so
                    // the loop draws a new PIN. Any other code is rethrown with `throw;`, which
                    // keeps the original stack trace.
                    if (pe.Code != ParseException.ErrorCode.UsernameTaken) 
                        throw;
                }
            }
        }

        public async Task<LogonResult> Logon(string pin) {
            try {
                // The PIN is passed as both the username and the password, matching the way
                // GenerateUser creates accounts.
                var logonUser = await ParseUser.LogInAsync(pin, pin);

                return new LogonResult() {
                    Success = true,
                    LoggedOnUser = logonUser,
                    ErrorMessage = null
                };

            } catch (ParseException pe) {

                // This message is the default for any error code not matched below, such as wrong
                // credentials.
                var errorMessage = "Your PIN is incorrect. If you have misplaced your PIN, reupload your data and a new PIN will be issued to you";

                switch (pe.Code) {
                    case ParseException.ErrorCode.InternalServerError:
                        errorMessage = "An internal error has occured. If this error continues, please contact support at helpdesk.example";
                        break;
                    case ParseException.ErrorCode.ConnectionFailed:
                        errorMessage = "Your internet connection is either turned off or experiencing difficulty. Please correct this problem and try again.";
                        break;
                }

                return new LogonResult() {
                    Success = false,
                    LoggedOnUser = null,
                    ErrorMessage = errorMessage
                };
            }
        }

        public bool IsLoggedOn {
            get { return ParseUser.CurrentUser != null; }
        }

        public void LogOff() {
            ParseUser.LogOut();
        }
    }
}
