using System.ComponentModel;

namespace Ralvolio.Client.Gui.Controls.ViewModel
{
    /// <summary>
    /// Base of the view models: tells bound views which property changed.
    /// </summary>
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
