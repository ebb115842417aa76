/*
 * Holds a user group's Id, Name and IsActive flag as observable properties; each setter calls Set,
 * which stores the value and raises PropertyChanged only when it differs.
 */
using GalaSoft.MvvmLight;
using System.Runtime.CompilerServices;

namespace Library.Domain.Models
{
    public class UserGroup : ObservableObject
    {
        private int _id;
        private string _name;
        private bool _isActive;

        public int Id
        {
            get => _id;
            set => Set(ref _id, value);
        }

        public string Name
        {
            get => _name;
            set => Set(ref _name, value);
        }

        public bool IsActive
        {
            get => _isActive;
            set => Set(ref _isActive, value);
        }
    }
}
