/*
 * Immutable complaint body. Type and Description are get-only and set once in the constructor, and
 * DataMember marks both as part of the data contract.
 */
using System.Runtime.Serialization;

namespace Library.Api.Complaints.Requests
{
    [DataContract]
    public class ComplaintRequest
    {
        [DataMember]
        public int Type { get; }
        [DataMember]
        public string Description { get; }
        
        public ComplaintRequest(int type, string description)
        {
            Type = type;
            Description = description;
        }
    }
}
