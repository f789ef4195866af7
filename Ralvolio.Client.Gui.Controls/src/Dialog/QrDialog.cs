/*
 * Shows a QR code in its own window. A QrCodeViewModel built from a message callback and a
 * validity time is bound to a new QrCodeView, which becomes the window content. LoadQrCode lets
 * callers regenerate the code later.
 */
using System;
using System.Windows;
using Ralvolio.Client.Gui.Controls.ViewModel;
using Ralvolio.Client.Gui.Controls.Views;
using QRCoder.Xaml;

namespace Ralvolio.Client.Gui.Controls.Dialog
{
    /// <summary>
    /// Interaktionslogik für QrDialog.xaml
    /// </summary>
    public partial class QrDialog : Window
    {
        private QrCodeViewModel m_QrCodeViewModel;
        private QrCodeView m_QrCodeView;

        /// <summary>
        /// getQrCodeMessage is invoked on every load, so it can return a new message each time.
        /// </summary>
        public QrDialog(Func<string> getQrCodeMessage, TimeSpan qrCodeValidity, string dialogTitel, Window parentWindow = null)
        {
            InitializeComponent();

            m_QrCodeViewModel = new QrCodeViewModel(getQrCodeMessage, qrCodeValidity);
            m_QrCodeView = new QrCodeView();
            m_QrCodeView.DataContext = m_QrCodeViewModel;

            if (parentWindow != null)
            {
                Owner = parentWindow;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }

            Title = dialogTitel;
            Content = m_QrCodeView;
        }

        /// <summary>
        /// The view model already renders once in its constructor; this call builds a new code and
        /// restarts any countdown.
        /// </summary>
        public void LoadQrCode()
        {
            m_QrCodeViewModel.OnLoadQrCode();
        }
    }
}
