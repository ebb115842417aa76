/*
 * Body for creating or editing a collection; DataContract opt-in makes the DataMember-marked Name
 * its only contract member.
 */
using System.Runtime.Serialization;

namespace Library.Api.Collections.Requests
{
    [DataContract]
    public class CollectionRequest
    {
        [DataMember]
        public string Name { get; set; }
    }
}
