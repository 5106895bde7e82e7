/*
 * Declares the error message and ResponseStatus that response types expose.
 */
namespace GALBERIX.Core
{
    public interface IResponseObject
    {
        string ErrorMessage { get; set; }
        ResponseStatus Status { get; set; }
    }
}
