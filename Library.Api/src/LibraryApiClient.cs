/*
 * Gives one entry point to the server API. The constructor creates one instance of each of twelve
 * area-specific API classes and exposes them as get-only properties. All twelve receive the same
 * IRequestErrorHandler instance. All but NewsApi receive the same IBaseUrlProvider. Construction
 * also starts a background fetch of the base URL, and that task is neither awaited nor stored.
 */
using System.Threading.Tasks;
using Library.Api.Abstract;
using Library.Api.BaseUrl;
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
    public class LibraryApiClient : ILibraryApiClient
    {
        /// <summary>
        /// Each property is assigned once in the constructor and cannot be replaced afterwards.
        /// </summary>
        public IUpdateApi UpdateApi { get; }
        public IUsersApi UsersApi { get; }
        public IModelsApi ModelsApi { get; }
        public ICategoriesApi CategoriesApi { get; }
        public ICollectionsApi CollectionsApi { get; }
        public IItemsApi ItemsApi { get; }
        public INewsApi NewsApi { get; }
        public IPurchasesApi PurchasesApi { get; }
        public ISubscriptionsApi SubscriptionsApi { get; }
        public IVendorsApi VendorsApi { get; }
        public IComplaintsApi ComplaintsApi { get; }
        public IUserGroupsApi UserGroupsApi { get; }

        public LibraryApiClient(IBaseUrlProvider baseUrlProvider, IBaseNewsUrlProvider baseNewsUrlProvider, IRequestErrorHandler requestErrorHandler)
        {
            // Pre-load API URL so this API won't block the main thread when it encounters 1st request to the API server on UI thread
            Task.Run(() => baseUrlProvider.GetBaseUrlAsync());

            UpdateApi = new UpdateApi(baseUrlProvider, requestErrorHandler);
            UsersApi = new UsersApi(baseUrlProvider, requestErrorHandler);
            ModelsApi = new ModelsApi(baseUrlProvider, requestErrorHandler);
            ItemsApi = new ItemsApi(baseUrlProvider, requestErrorHandler);
            // NewsApi is the only one built on baseNewsUrlProvider, so it takes its base URL from
            // a different provider than the other eleven.
            NewsApi = new NewsApi(baseNewsUrlProvider, requestErrorHandler);
            CategoriesApi = new CategoriesApi(baseUrlProvider, requestErrorHandler);
            CollectionsApi = new CollectionsApi(baseUrlProvider, requestErrorHandler);
            PurchasesApi = new PurchasesApi(baseUrlProvider, requestErrorHandler);
            SubscriptionsApi = new SubscriptionsApi(baseUrlProvider, requestErrorHandler);
            VendorsApi = new VendorsApi(baseUrlProvider, requestErrorHandler);
            ComplaintsApi = new ComplaintsApi(baseUrlProvider, requestErrorHandler);
            UserGroupsApi = new UserGroupsApi(baseUrlProvider, requestErrorHandler);
        }
    }
}
