using System;
using System.IO;
using System.Windows;
using Ralvolio.Client.Gui.Controls.Dialog;

namespace LoginDialogExample
{
    /// <summary>
    /// Usage: LoginDialogExample URL USER
    /// Opens the sign-in dialog for the server at URL (for example the stand-in server).
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            var environment = Path.Combine(Path.GetTempPath(), "ralvolio-login-example");
            var application = new Application();
            var dialog = new LoginDialog(args[1], environment, args[1], new Uri(args[0]), false, false, "Ralvolio Server", "Ralvolio App", "desktop");
            application.Run(dialog);
        }
    }
}
