using Library.Api.Categories;
using Library.Api.Collections;
using Library.Api.Complaints;
using Library.Api.Items;
using Library.Api.Models;
using Library.Api.News;
using Library.Api.Purchases;
using Library.Api.Subscriptions;
using Library.Api.Update;
using Library.Api.UserGroups;
using Library.Api.Users;
using Library.Api.Vendors;

namespace Library.Api
{
    /// <summary>
    /// One client per area of the API.
    /// </summary>
    public interface ILibraryApiClient
    {
        IUpdateApi UpdateApi { get; }
        IUsersApi UsersApi { get; }
        IModelsApi ModelsApi { get; }
        ICategoriesApi CategoriesApi { get; }
        ICollectionsApi CollectionsApi { get; }
        IItemsApi ItemsApi { get; }
        INewsApi NewsApi { get; }
        IPurchasesApi PurchasesApi { get; }
        ISubscriptionsApi SubscriptionsApi { get; }
        IVendorsApi VendorsApi { get; }
        IComplaintsApi ComplaintsApi { get; }
        IUserGroupsApi UserGroupsApi { get; }
    }
}
