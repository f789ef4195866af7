/*
 * Keeps a PasswordBox's Password and an attached BoundPassword string in step in both directions.
 * When BoundPassword changes, its callback writes the new value into the box and subscribes to the
 * box's PasswordChanged. When the user types, the handler copies Password back into BoundPassword,
 * with the private UpdatingPassword flag set so that the callback does not write the same value
 * back into the box. Typing is only copied back once BoundPassword has changed at least once,
 * because that change is what attaches the handler.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ralvolio.Client.Gui.Controls
{
    /// <summary>
    /// Helps to bound actual user password with the password box.
    /// </summary>
    internal class PasswordBoxHelper
    {
        /// <summary>
        /// Actual password bound property.
        /// </summary>
        public static readonly DependencyProperty BoundPassword =
            DependencyProperty.RegisterAttached("BoundPassword", typeof(string),
                typeof(PasswordBoxHelper),
                new PropertyMetadata(
                    string.Empty,
                    OnBoundPasswordChanged));

        /// <summary>
        /// Is password currently in update state?
        /// </summary>
        private static readonly DependencyProperty UpdatingPassword =
            DependencyProperty.RegisterAttached("UpdatingPassword", typeof(bool),
                typeof(PasswordBoxHelper),
                new PropertyMetadata(false));

        #region Private methods

        private static void OnBoundPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox box = d as PasswordBox;

            // Targets that are not a PasswordBox are ignored, so the attached property is then
            // just a stored string.
            if (box == null)
            {
                return;
            }

            // Exclude check for attached property to avoid detachment.
            // Message is caught only once, we unsubscribe and subscribe manually.
            box.PasswordChanged -= HandlePasswordChanged;

            var newPassword = (string)e.NewValue;

            // The flag is true only while HandlePasswordChanged is pushing the user's input, so
            // the box already holds this value.
            if (!GetUpdatingPassword(box))
            {
                box.Password = newPassword;
            }

            // Removing the handler first and adding it here keeps exactly one subscription,
            // however often the value changes.
            box.PasswordChanged += HandlePasswordChanged;
        }

        private static void HandlePasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox box = sender as PasswordBox;

            // The flag is set around the property write so that the change callback, which runs
            // synchronously inside SetBoundPassword, sees it as true.
            SetUpdatingPassword(box, true);
            SetBoundPassword(box, box.Password);
            SetUpdatingPassword(box, false);
        }

        #endregion Private methods

        #region Attached properties setter and getters

        public static string GetBoundPassword(DependencyObject dp)
        {
            return (string)dp.GetValue(BoundPassword);
        }

        public static void SetBoundPassword(DependencyObject dp, string value)
        {
            dp.SetValue(BoundPassword, value);
        }

        private static bool GetUpdatingPassword(DependencyObject dp)
        {
            return (bool)dp.GetValue(UpdatingPassword);
        }

        private static void SetUpdatingPassword(DependencyObject dp, bool value)
        {
            dp.SetValue(UpdatingPassword, value);
        }

        #endregion Attached properties setter and getters
    }
}
