/*
 * Defines fixed message texts for a password change: a wrong old password, success with a request
 * to log in again, empty fields and a mismatched confirmation.
 */
namespace Aptitude
{
    public static class Constants
    {
        public const string INCORRECT_OLD_PASSWORD = "Incorrect old password";
        public const string PASSWORD_CHANGED_EXP = "Password changed. Please login with your new password";
        public const string PASSWORD_CHANGED_EMPTY = "Please fill in all the password fields";
        public const string PASSWORD_CHANGED_CONF_INVALID = "New password and confirm password do not match";
    }
}
