using System.Windows.Controls;

namespace Ralvolio.Client.Gui.Controls.Views
{
    /// <summary>
    /// Main or outer screen view.
    /// </summary>
    public partial class LoginView : UserControl
    {
        #region Constructors

        /// <summary>
        /// Creates an instance of a login view.
        /// </summary>
        public LoginView()
        {
            // Builds the controls declared in the matching XAML. No other logic lives here.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
