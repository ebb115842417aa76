/*
 * Observable pair of a 3ds Max process's display title and main window handle, whose setters raise
 * change notifications through MvvmLight's Set.
 */
using GalaSoft.MvvmLight;


namespace Library.Logic.SendToMax.Models
{
    public class ProcessModel : ObservableObject
    {
        private string _title;
        private nint _mainWindowHandle;

        public string Title
        {
            get => _title;
            set => Set(ref _title, value);
        }

        public nint MainWindowHandle
        {
            get => _mainWindowHandle;
            set => Set(ref _mainWindowHandle, value);
        }
    }
}
