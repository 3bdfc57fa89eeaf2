/*
 * The outcome of a logon attempt: a success flag, the logged-on Parse user, and an error message.
 */
using Parse;

namespace PhoneSwapper.Processing
{
    public class LogonResult
    {
        public bool Success
        {
            get;
            set;
        }

        public ParseUser LoggedOnUser
        {
            get;
            set;
        }

        public string ErrorMessage
        {
            get;
            set;
        }
    }
}
