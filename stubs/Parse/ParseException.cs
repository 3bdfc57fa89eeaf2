// Stand-in for the Parse .NET client's ParseException: a failed call with Parse's numeric error code.
using System;

namespace Parse {
    public class ParseException : Exception {
        /// <summary>
        /// Only some of the Parse SDK's codes are named; any other number the server sends still
        /// casts, without a name.
        /// </summary>
        public enum ErrorCode {
            OtherCause = -1, InternalServerError = 1, ConnectionFailed = 100, ObjectNotFound = 101, InvalidQuery = 102,
            InvalidClassName = 103, MissingObjectId = 104, InvalidKeyName = 105, InvalidPointer = 106, InvalidJSON = 107,
            CommandUnavailable = 108, NotInitialized = 109, IncorrectType = 111, ObjectTooLarge = 116, OperationForbidden = 119,
            InvalidFileName = 122, InvalidACL = 123, Timeout = 124, ScriptFailed = 141, ValidationFailed = 142,
            RequestLimitExceeded = 155, UsernameMissing = 200, PasswordMissing = 201, UsernameTaken = 202, EmailTaken = 203,
            SessionMissing = 206, MustCreateUserThroughSignup = 207, InvalidSessionToken = 209
        }

        public ParseException(ErrorCode code, string message, Exception innerException = null) : base(message, innerException) {
            Code = code;
        }

        public ErrorCode Code { get; private set; }
    }
}
