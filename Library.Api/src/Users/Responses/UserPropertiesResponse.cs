/*
 * Data holder for a user's account data: balance, counters, role and group flags, language and UTM
 * values. UtmParameters comes from the Requests namespace, so that namespace is imported.
 */
using System;
using Library.Api.Users.Requests;

namespace Library.Api.Users.Responses
{
    public class UserPropertiesResponse
    {
        public string Email { get; set; }
        /// <summary>
        /// Guid? here, while UserPrivatePropertiesResponse stores AccountId as a string; it is null
        /// when not set.
        /// </summary>
        public Guid? AccountId { get; set; }
        public decimal Balance { get; set; }
        public decimal? Commission { get; set; }
        public int SessionCount { get; set; }
        public int DropCount { get; set; }
        public bool HasAdminRole { get; set; }
        public bool HasProUserRole { get; set; }
        public bool HasMarathonGroups { get; set; }
        public bool HasProAccessGroups { get; set; }
        public string ClientLanguage { get; set; }
        public UtmParameters Utm { get; set; }
    }
}
