using System;
using System.Windows.Input;

namespace Ralvolio.Client.Gui.Controls
{
    /// <summary>
    /// General base class for the command object.
    /// </summary>
    public class RelayCommand : ICommand
    {
        #region Variables

        private readonly Action<object> m_TargetExecuteMethod;
        private readonly Predicate<object> m_TargetCanExecuteMethod;

        #endregion Variables

        #region Constructors

        /// <summary>
        /// Creates an instance of a RelayCommand with only execution method.
        /// </summary>
        /// <param name="executeMethod">Execution method</param>
        public RelayCommand(Action<object> executeMethod)
            : this(executeMethod, null)
        {
        }

        /// <summary>
        /// Creates an instance of a RelayCommand.
        /// </summary>
        /// <param name="executeMethod">Execution method</param>
        /// <param name="canExecuteMethod">Can execute condition checker method</param>
        public RelayCommand(Action<object> executeMethod, Predicate<object> canExecuteMethod)
        {
            // The execute action is required, so a null fails here instead of on the first
            // Execute.
            m_TargetExecuteMethod = executeMethod ?? throw new ArgumentNullException("executeMethod");
            // A null predicate means the command can always be executed.
            m_TargetCanExecuteMethod = canExecuteMethod;
        }

        #endregion Constructors

        #region ICommand interface

        /// <summary>
        /// Executes changed event callbacks.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // Handlers go to CommandManager.RequerySuggested, so WPF re-queries CanExecute after
            // its own input events. The command manager holds these handlers only weakly.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Checks if the command is usable or not.
        /// </summary>
        /// <param name="parameter">if that is just stateless switch mode: null, if you
        /// pass a value to the parameter of the command that will be taken into
        /// account.</param>
        /// <returns>When returns false, buttons will get disabled automatically.</returns>
        public bool CanExecute(object parameter)
        {
            // Returns true when no predicate was given.
            return m_TargetCanExecuteMethod == null || m_TargetCanExecuteMethod.Invoke(parameter);
        }

        /// <summary>
        /// Builds the logic between the command and the underlying object.
        /// MVVM's backbone.
        /// </summary>
        /// <param name="parameter">if that is just stateless switch mode: null, if you
        /// pass a value to the parameter of the command that will be taken into
        /// account.</param>
        public void Execute(object parameter)
        {
            // CanExecute is not checked here. Callers invoking Execute directly bypass the
            // predicate.
            m_TargetExecuteMethod.Invoke(parameter);
        }

        #endregion ICommand interface
    }
}
