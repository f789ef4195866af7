using System.Windows.Controls;

namespace Ralvolio.Client.Gui.Controls.Views
{
    /// <summary>
    /// QR Code screen view.
    /// </summary>
    public partial class QrCodeView : UserControl
    {
        #region Constructors

        /// <summary>
        /// Creates an instance of a QR code view.
        /// </summary>
        public QrCodeView()
        {
            // Builds the controls declared in the matching XAML. No other logic lives here.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
