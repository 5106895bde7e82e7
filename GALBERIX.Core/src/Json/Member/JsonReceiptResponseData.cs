/*
 * Maps a receipt check response: an int status and a nested receipt whose fields all arrive as
 * strings under the snake_case keys given by each DataMember Name. Neither class derives from
 * ServiceObject, and no member sets EmitDefaultValue = false, so a Status of 0 or a null Receipt
 * is still written.
 */
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonReceiptResponseData
    {
        [DataMember(Name = "status")]
        public int Status { set; get; }
        
        [DataMember(Name = "receipt")]
        public JsonReceiptResponseReceipt Receipt { set; get; }
    }

    /// <summary>
    /// Every field is a string, including quantity and the dates, so any numeric or date parsing is
    /// left to the caller.
    /// </summary>
    public class JsonReceiptResponseReceipt
    {
        [DataMember(Name = "item_id")]
        public string ItemId { get; set; }
        
        [DataMember(Name = "original_transaction_id")]
        public string Original_Transaction_Id { get; set; }
        
        [DataMember(Name = "bvrs")]
        public string Bvrs { get; set; }

        [DataMember(Name = "product_id")]
        public string Product_Id { get; set; }

        [DataMember(Name = "purchase_date")]
        public string Purchase_Date { get; set; }

        [DataMember(Name = "quantity")]
        public string Quantity { get; set; }

        [DataMember(Name = "bid")]
        public string Bid { get; set; }

        [DataMember(Name = "original_purchase_date")]
        public string Original_Purchase_Date { get; set; }

        [DataMember(Name = "transaction_id")]
        public string Transaction_Id { get; set; }

        [DataMember(Name = "expires_date")]
        public string Expires_Date { get; set; }
    }
}
