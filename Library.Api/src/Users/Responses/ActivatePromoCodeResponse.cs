/*
 * Five boolean flags: IsAlreadyUsed and SubscriptionFailed, then three Updated flags for groups,
 * discount and subscription.
 */
namespace Library.Api.Users.Responses
{
    public class ActivatePromoCodeResponse
    {
        public bool IsAlreadyUsed { get; set; }
        public bool SubscriptionFailed { get; set; }

        public bool GroupsUpdated { get; set; }
        public bool DiscountUpdated { get; set; }
        public bool SubscriptionUpdated { get; set; }
    }
}
