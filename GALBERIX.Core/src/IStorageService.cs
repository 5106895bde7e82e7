/*
 * Key-value storage for string and integer values, with an explicit Synchronize call.
 */
namespace GALBERIX.Core
{
    public interface IStorageService
    {
        string GetValue(string key);
        int GetInt(string key);
        /// <summary>
        /// Both SetValue overloads take the value before the key.
        /// </summary>
        void SetValue(string stringValue, string key);
        void SetValue(int intValue, string key);
        void Synchronize();
    }
}
