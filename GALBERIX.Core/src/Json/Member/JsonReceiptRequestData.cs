/*
 * Request body that sends receipt data and a password under the fixed keys "receipt-data" and
 * "password"; null values are still written.
 */
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonReceiptRequestData
    {
        [DataMember(Name = "receipt-data")]
        public string Data { set; get; }

        [DataMember(Name = "password")]
        public string Password { set; get; }
    }
}
