/*
 * Result codes for server responses, starting at 1 so that an unset value of 0 matches no member.
 */
namespace GALBERIX.Core
{
    public enum ResponseStatus
    {
        OK = 1,
        InvalidRequest = 2,
        AuthenticationError = 3,
        OperationForbidden = 4,
        NeedToRefresh = 5,
        Unauthorized = 6,
        SecurityLockout = 7,
        ExceptionOccurred = 8
    }
}
