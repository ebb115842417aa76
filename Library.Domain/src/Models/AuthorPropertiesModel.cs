/*
 * Holds an author's Id, Name and AvatarUrl as observable properties for binding; each setter calls
 * MvvmLight's Set, which stores the value and raises PropertyChanged only when it differs.
 */
using GalaSoft.MvvmLight;
using System.Runtime.CompilerServices;

namespace Library.Domain.Models
{
    public class AuthorPropertiesModel : ObservableObject
    {
        private string _id;
        private string _name;
        private string _avatarUrl;

        public string Id
        {
            get => _id;
            set => Set(ref _id, value);
        }

        public string Name
        {
            get => _name;
            set => Set(ref _name, value);
        }

        public string AvatarUrl
        {
            get => _avatarUrl;
            set => Set(ref _avatarUrl, value);
        }
    }
}
