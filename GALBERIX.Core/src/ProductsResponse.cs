/*
 * Lists the shop's products and sends the user's data along; a list the reply leaves out reads
 * back as null, not empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class ProductsResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<ProductData> Products { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public UserData UserData { get; set; }
    }
}
