/*
 * Hosts the login form in a window. The constructor builds a LoginViewModel from the given
 * connection and mismatch details and sets it as the data context of a new LoginView. That view
 * then becomes the window's whole content, and the window's title is filled in from the server
 * product name.
 */
using System;
using System.Windows;
using Ralvolio.Client.Gui.Controls.ViewModel;
using Ralvolio.Client.Gui.Controls.Views;
using Ralvolio.Client.Gui.Controls.Translations;

namespace Ralvolio.Client.Gui.Controls.Dialog
{
    /// <summary>
    /// Interaktionslogik für LoginDialog.xaml
    /// </summary>
    public partial class LoginDialog : Window
    {
        private LoginViewModel m_LoginViewModel;
        private LoginView m_LoginView;

        /// <summary>
        /// When parentWindow is given, the dialog is owned by it and opens centred over it; when it
        /// is null, ownership and startup placement are left unchanged.
        /// </summary>
        public LoginDialog(string userName, string environmentPath, string displayName, Uri url, bool hasDatabaseMismatch, bool hasProgramVersionMismatch, string serverProductName, string liveProductName, string clientType, Window parentWindow = null)
        {
            InitializeComponent();

            // The dialog passes itself as the last argument, so the view model holds a reference
            // to this window.
            m_LoginViewModel = new LoginViewModel(userName, environmentPath, displayName, url, hasDatabaseMismatch, hasProgramVersionMismatch, serverProductName, liveProductName, clientType, this);
            m_LoginView = new LoginView();
            m_LoginView.DataContext = m_LoginViewModel;

            if (parentWindow != null)
            {
                Owner = parentWindow;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }

            // The server product name replaces the placeholder token inside the translated title
            // text.
            Title = Strings.LoginDialogTitel.Replace("[RALVOLIO_SERVER_NAME]", serverProductName);
            Content = m_LoginView;
        }

        /// <summary>
        /// Forwards the window's Loaded event to the view model's OnLoadedCommand, passing no
        /// parameter.
        /// </summary>
        private void OnLoadedCommand(object sender, RoutedEventArgs e)
        {
            m_LoginViewModel.OnLoadedCommand.Execute(null);
        }
    }
}
