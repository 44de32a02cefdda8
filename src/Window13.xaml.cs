/*
 * Window13 is a WPF window that exposes its text controls as string properties, so other code can
 * read and write calibration readings without touching the controls directly. Frequency and span
 * fields use MHz, and power, level and attenuation fields use dBm. Their setters append the unit
 * to the value, and their getters strip it again. Counter and time properties pass text through
 * unchanged. The output box only grows until ClearOutInfo resets it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;

namespace freqset
{
    public partial class Window13 : Window
    {
        public Window13()
        {
            // This must run before any property touches the named controls, because until then
            // those fields are null.
            InitializeComponent();
        }

        /// <summary>
        /// 提供信息显示与接收
        /// </summary>
        public string TXOutputInfo
        {
            get
            {
                // Returns the whole accumulated log, including the banner line and every appended
                // message.
                return TXOutInfoBox.Text;
            }
            set
            {
                // Assigning appends instead of replacing, so setting "A" then "B" leaves text
                // ending in "\r\nA\r\nB".
                TXOutInfoBox.AppendText("\r\n" + value);
                // Keeps the newest appended line in view.
                TXOutInfoBox.ScrollToEnd();
            }
        }
        /// <summary>
        /// 清空信息
        /// </summary>
        public void ClearOutInfo()
        {
            // Replaces all accumulated text with a fixed banner line, which later appends then
            // follow.
            TXOutInfoBox.Text = "示范仪器厂 40G收发校准程序";
        }
        /// <summary>
        /// TX信息对接
        /// </summary>
        public string TXSpec_Freq
        {
            get
            {
                // Splitting "2400.5MHz" gives ["2400.5", ""], so index 0 is the bare number. Text
                // without the unit comes back whole, and IgnoreCase also matches "mhz".
                string[] substr = Regex.Split(Spectrum_Freq.Text, "MHz", RegexOptions.IgnoreCase);
                return substr[0];
            }
            set
            {
                // Paired with the getter, setting "100" displays "100MHz" and reading it back
                // yields "100".
                Spectrum_Freq.Text = value + "MHz";
            }
        }
        public string TXSpec_Power
        {
            get
            {
                string[] substr = Regex.Split(Spectrum_Power.Text, "dBm", RegexOptions.IgnoreCase);
                return substr[0];
            }
            set
            {
                Spectrum_Power.Text = value + "dBm";
            }
        }
        public string TXSpec_Level
        {
            get
            {
                string[] substr = Regex.Split(Spectrum_Level.Text, "dBm", RegexOptions.IgnoreCase);
                return substr[0];
            }
            set
            {
                Spectrum_Level.Text = value + "dBm";
            }
        }
        public string TXSpec_Span
        {
            get
            {
                string[] substr = Regex.Split(Spectrum_Span.Text, "MHz", RegexOptions.IgnoreCase);
                return substr[0];
            }
            set
            {
                Spectrum_Span.Text = value + "MHz";
            }
        }
        public string TXAim_Freq
        {
            get
            {
                string[] substr = Regex.Split(Aim_Freq.Text, "MHz", RegexOptions.IgnoreCase);
                return substr[0];
            }
            set
            {
                Aim_Freq.Text = value + "MHz";
            }
        }
        public string TXAim_Power
        {
            get
            {
                string[] substr = Regex.Split(Aim_Power.Text, "dBm", RegexOptions.IgnoreCase);
                return substr[0];
            }
            set
            {
                Aim_Power.Text = value + "dBm";
            }
        }
        public string TXAim_ATT
        {
            get
            {
                // The attenuation field uses the same dBm suffix as the power fields, so "20" is
                // shown as "20dBm".
                string[] substr = Regex.Split(Aim_ATT.Text, "dBm", RegexOptions.IgnoreCase);
                return substr[0];
            }
            set
            {
                Aim_ATT.Text = value + "dBm";
            }
        }
        /// <summary>
        /// 提示计数
        /// </summary>
        public string TXWarnningCnt
        {
            get
            {
                // Counts are stored as plain text with no parsing or validation, so callers supply
                // already formatted numbers.
                return CAlWanning.Text;
            }
            set
            {
                CAlWanning.Text = value;
            }
        }
        public string TXErrolCnt
        {
            get
            {
                return CAlErrol.Text;
            }
            set
            {
                CAlErrol.Text = value;
            }
        }
        /// <summary>
        /// 校准次数签到
        /// </summary>
        public string TXCalTotalNum
        {
            get
            {
                return CALTotalCNT.Text;
            }
            set
            {
                CALTotalCNT.Text = value;
            }
        }
        public string TXCalTillNum
        {
            get
            {
                return TXCALTillCnt.Text;
            }
            set
            {
                TXCALTillCnt.Text = value;
            }
        }
        public string TXCalTillTime
        {
            get
            {
                return TXCalRestTime.Text;
            }
            set
            {
                // Time values are shown exactly as given; no time format is applied here.
                TXCalRestTime.Text = value;
            }
        }
        public string TXCaTotalTime
        {
            get
            {
                return TXCalTotalTime.Text;
            }
            set
            {
                TXCalTotalTime.Text = value;
            }
        }
        /// <summary>
        /// The handler body is empty, so text changes trigger no extra action.
        /// </summary>
        private void TXOutInfoBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
    }
}
