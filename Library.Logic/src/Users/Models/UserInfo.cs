/*
 * Holds one user's profile, account, role and session data together with UTM parameters. The long
 * constructor copies each argument into the matching property. The short one sets only the
 * registration flag and leaves every other member at its default.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Library.Api.Users.Requests;

namespace Library.Logic.Users.Models
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class UserInfo
    {
        public string Id { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string Token { get; set; }
        /// <summary>
        /// Nullable flags have null as a third state separate from false; the short constructor
        /// leaves all of them but IsRegistered null.
        /// </summary>
        public bool? IsRegistered { get; set; }
        public bool? IsEmailConfirmed { get; set; }
        public Guid? AccountId { get; set; }
        /// <summary>
        /// Balance is not nullable, so a UserInfo made by the short constructor reports 0 here
        /// while Commission stays null.
        /// </summary>
        public decimal Balance { get; set; }
        public decimal? Commission { get; set; }
        /// <summary>
        /// Both counts are 0 when the short constructor is used.
        /// </summary>
        public int SessionCount { get; set; }
        public int DropCount { get; set; }
        public bool? HasAdminRole { get; set; }
        public bool? HasProUserRole { get; set; }

        public bool? HasMarathonGroups { get; set; }
        public bool? HasProAccessGroups { get; set; }

        public string ClientLanguage { get; set; }
        public string PublicName { get; set; }
        public string PublicAddress { get; set; }
        public string PublicStatus { get; set; }
        public string IconAvatarUrl { get; set; }
        public string SmallAvatarUrl { get; set; }
        public string LargeAvatarUrl { get; set; }
        public string CoverUrl { get; set; }

        /// <summary>
        /// Utm uses a request type from the users API, so changes to that type reach this model.
        /// </summary>
        public UtmParameters Utm { get; set; }

        public UserInfo(
            string id,
            string email,
            string name,
            string token,
            bool? isRegistered,
            bool? isEmailConfirmed,
            Guid? accountId,
            decimal balance,
            decimal? commission,
            int sessionCount,
            int dropCount,
            bool? hasAdminRole,
            bool? hasProUserRole,
            bool? hasMarathonGroups,
            bool? hasProAccessGroups,
            string clientLanguage,
            string publicName,
            string publicAddress,
            string publicStatus,
            string iconAvatarUrl,
            string smallAvatarUrl,
            string largeAvatarUrl,
            string coverUrl,
            UtmParameters utm)
        {
            Id = id;
            Email = email;
            Name = name;
            Token = token;
            IsRegistered = isRegistered;
            IsEmailConfirmed = isEmailConfirmed;
            AccountId = accountId;
            Balance = balance;
            Commission = commission;
            SessionCount = sessionCount;
            DropCount = dropCount;
            HasAdminRole = hasAdminRole;
            HasProUserRole = hasProUserRole;
            HasMarathonGroups = hasMarathonGroups;
            HasProAccessGroups = hasProAccessGroups;
            ClientLanguage = clientLanguage;
            PublicName = publicName;
            PublicAddress = publicAddress;
            PublicStatus = publicStatus;
            IconAvatarUrl = iconAvatarUrl;
            SmallAvatarUrl = smallAvatarUrl;
            LargeAvatarUrl = largeAvatarUrl;
            CoverUrl = coverUrl;
            Utm = utm;
        }

        /// <summary>
        /// Registration-only form: the strings, the account id, the role and group flags and Utm
        /// remain null, and the numbers remain zero.
        /// </summary>
        public UserInfo(bool isRegistered)
        {
            IsRegistered = isRegistered;
        }
    }
}
