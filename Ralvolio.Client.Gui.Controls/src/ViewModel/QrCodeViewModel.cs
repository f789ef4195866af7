/*
 * Backs the QR view: it asks a callback for the message, renders it as a WPF image and, when a
 * positive validity is given, counts down and then hides the code. The constructor renders
 * immediately, and OnLoadQrCode can be called again to replace the image and start a fresh
 * countdown. A System.Timers.Timer ticks on a thread-pool thread. Its handler shares m_Timer with
 * OnLoadQrCode, and a lock plus a sender check keep ticks from replaced timers out. The bool and
 * string properties raise change notifications only when the value actually changes.
 */
using System;
using System.Timers;
using System.Windows.Media;
using Ralvolio.Client.Gui.Controls.Translations;
using QRCoder.Xaml;
using QRCoder;

namespace Ralvolio.Client.Gui.Controls.ViewModel
{
    public class QrCodeViewModel : BaseViewModel
    {
        private bool m_ShowTimerText = false;
        public bool ShowTimerText
        {
            get { return m_ShowTimerText; }
            set
            {
                if (m_ShowTimerText == value)
                {
                    return;
                }

                m_ShowTimerText = value;
                OnPropertyChanged(nameof(ShowTimerText));
            }
        }

        private bool m_ShowQrCode = false;
        public bool ShowQrCode
        {
            get { return m_ShowQrCode; }
            set
            {
                if (m_ShowQrCode == value)
                {
                    return;
                }

                m_ShowQrCode = value;
                OnPropertyChanged(nameof(ShowQrCode));
            }
        }

        private bool m_IsCloseButtonFocused = true;
        public bool IsCloseButtonFocused
        {
            get { return m_IsCloseButtonFocused; }
            set
            {
                if (m_IsCloseButtonFocused == value)
                {
                    return;
                }

                m_IsCloseButtonFocused = value;
                OnPropertyChanged(nameof(IsCloseButtonFocused));
            }
        }

        public string CloseButtonLabel { get; } = Strings.CloseButtonLabel;

        private string m_CountdownText;
        public string CountdownText
        {
            get { return m_CountdownText; }
            set
            {
                if (string.Equals(m_CountdownText, value, StringComparison.Ordinal))
                {
                    return;
                }

                m_CountdownText = value;
                OnPropertyChanged(nameof(CountdownText));
            }
        }

        private ImageSource m_QrCodeImage;
        public ImageSource QrCodeImage
        {
            get { return m_QrCodeImage; }
            private set
            {
                if (Equals(m_QrCodeImage, value))
                {
                    return;
                }

                m_QrCodeImage = value;
                OnPropertyChanged(nameof(QrCodeImage));
            }
        }

        public RelayCommand CloseCommand { get; }

        private System.Timers.Timer m_Timer;
        private readonly object m_TimerLock = new object();
        private TimeSpan m_QrCodeValidityTime;
        /// <summary>
        /// Sum of the timer intervals counted so far, not measured wall-clock time.
        /// </summary>
        private TimeSpan m_ElapsedTime;

        private Func<string> m_GetQrCodeMessage;

        public QrCodeViewModel(Func<string> getQrCodeMessage, TimeSpan qrCodeValidity)
        {
            CloseCommand = new RelayCommand(param => OnClose(param));

            m_GetQrCodeMessage = getQrCodeMessage;
            m_QrCodeValidityTime = qrCodeValidity;

            OnLoadQrCode();
        }

        /// <summary>
        /// The command parameter must be a Window to have any effect; null or any other object
        /// makes the command do nothing.
        /// </summary>
        private void OnClose(object param)
        {
            var window = param as System.Windows.Window;
            window?.Close();
        }

        private string GetFormattedCountDownText(TimeSpan restTime)
        {            
            // The mm\:ss format shows the minutes and seconds parts of the TimeSpan, so 90 s
            // becomes "01:30". An hour part is dropped, so 1 h 5 min reads "05:00".
            return Strings.QrCodeValidity.Replace("[TIME_STRING]", restTime.ToString("mm\\:ss"));
        }

        public void OnLoadQrCode()
        {
            // A reload first stops and drops the running timer, so only one timer drives the
            // countdown. Late ticks from the dropped timer fail the sender check in the handler.
            if (m_Timer != null)
            {
                m_Timer.Stop();
                m_Timer.Dispose();
                m_Timer = null;
            }

            var qrCodeMessage = m_GetQrCodeMessage();
            var qrCodeGenerator = new QRCodeGenerator();
            // A new generator is created on every load, using error-correction level M.
            var qrCodeData = qrCodeGenerator.CreateQrCode(qrCodeMessage, QRCodeGenerator.ECCLevel.M);
            var qrCode = new XamlQRCode(qrCodeData);

            QrCodeImage = qrCode.GetGraphic(20);

            // With a zero or negative validity no timer starts, and the code stays visible until
            // the window closes.
            if (m_QrCodeValidityTime > TimeSpan.Zero)
            {
                m_ElapsedTime = TimeSpan.FromMilliseconds(0);
                m_Timer = new System.Timers.Timer(m_QrCodeValidityTime.TotalMilliseconds);
                // The tick period becomes 50 ms, overriding the value given to the constructor.
                m_Timer.Interval = TimeSpan.FromMilliseconds(50).TotalMilliseconds;
                m_Timer.Elapsed += OnTimerElapsed;
                m_Timer.Start();

                // The first text shows the full validity; later ticks count it down.
                CountdownText = GetFormattedCountDownText(m_QrCodeValidityTime);
                ShowTimerText = true;
            }
            
         
            ShowQrCode = true;
            
        }

        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Ticks run one at a time; a tick queued before its timer was stopped or replaced is
            // dropped.
            lock (m_TimerLock)
            {
                if (sender != m_Timer)
                {
                    return;
                }

                // Each tick adds 50 ms, so a 30 s validity hides the code after the 600th tick. If
                // ticks arrive late, the real time on screen is longer.
                m_ElapsedTime = m_ElapsedTime.Add(TimeSpan.FromMilliseconds(m_Timer.Interval));
                TimeSpan restTime = m_QrCodeValidityTime - m_ElapsedTime;

                // Once the remaining time reaches zero or less, the timer is released and both the
                // countdown and the code are hidden. Only another OnLoadQrCode call shows a code
                // again.
                if (restTime > TimeSpan.Zero)
                {                
                    CountdownText = GetFormattedCountDownText(restTime);
                }
                else
                {
                    m_Timer.Stop();
                    m_Timer.Dispose();
                    m_Timer = null;
                    ShowTimerText = false;
                    ShowQrCode = false;
                }
            }
        }
    }
}
