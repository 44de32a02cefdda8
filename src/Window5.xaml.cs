/*
 * Main window part that keeps the single-frequency, hopping and sweep settings as Hz fields,
 * checks typed step and frequency inputs, and manages the serial port. Typed text is checked by
 * regex, scaled to Hz through FreqScale for its unit, tested against FreqMin/FreqMax for
 * currentmode and stored; refreshfreqstep writes the steps back in their display units. The port
 * list is rebuilt on mouse-enter and on device-change messages, but only while no port is open.
 * For device-change messages, a hook starts a worker that runs com_init on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace freqset
{
    /// <summary>
    /// Window5.xaml 的交互逻辑：主窗口的声明、构造和串口
    /// </summary>
    public partial class Window5 : Window
    {
        enum FREQUNIT
        {
            Hz,
            KHz,
            MHz,
            GHz,
        };
        enum DELAYUNIT
        {
            ns,
            us,
        };
        //与 model_chose 的序号一一对应
        enum datamode
        {
            Parallel, SPI, Parallel2, Parallel3, Parallel4, Parallel5,
            Parallel6, Parallel7, Parallel8, Parallel9, Parallel10, Parallel11
        }
        //各型号频率范围 Hz，按 datamode 序号
        double[] FreqMin = { 2E8, 2E8, 1.25E9, 40E9, 33E9, 110E9, 110E9, 22E9, 50E9, 60E9, 75E9, 20E9 };
        /// <summary>
        /// FreqMin and FreqMax are indexed by (int)currentmode, so each needs 12 entries in
        /// datamode order; e.g. Parallel11 at index 11 allows 20E9 to 40E9 Hz.
        /// </summary>
        double[] FreqMax = { 20E9, 20E9, 20E9, 60E9, 50E9, 140E9, 160E9, 42E9, 75E9, 90E9, 110E9, 40E9 };
        /// <summary>
        /// Hz per FREQUNIT, indexed by (int)unit: entering 1.5 with GHz (index 3) gives 1.5E9 Hz.
        /// </summary>
        double[] FreqScale = { 1, 1E3, 1E6, 1E9 };

        SerialPort com = new SerialPort();
        int lastindex = 0;
        byte[] sendbuf = new byte[33];
        List<byte> recvbuf = new List<byte>();
        datamode currentmode = datamode.Parallel;
        //单点频率
        decimal Frequency = 200000000;
        /// <summary>
        /// Step in Hz; the text box shows it divided by the scale of currten_FRQUnit.
        /// </summary>
        decimal FrequencyStep = 1000000;
        FREQUNIT currten_FRQUnit = FREQUNIT.MHz;
        //跳频 F1、F2 及驻留时间（ns）
        double Frequency1 = 2E8;
        double Frequency2 = 2E10;
        double Frequency1_step = 1E6;
        double Frequency2_step = 1E6;
        FREQUNIT CurrentFREQunit1 = FREQUNIT.MHz;
        FREQUNIT CurrentFREQunit2 = FREQUNIT.MHz;
        int Delay1 = 1000;
        int Delay2 = 1000;
        int Delay1_Step = 100;
        int Delay2_Step = 100;
        DELAYUNIT CurrentDELAYunit1 = DELAYUNIT.ns;
        DELAYUNIT CurrentDELAYunit2 = DELAYUNIT.ns;
        bool isjumpfreq = false;
        //扫频
        long FirstFreq_Power = 200000000;
        long EndFreq_Power = 20000000000;
        decimal SweepFrequencyStep = 1000000;
        sweepmode sweepModel = sweepmode.InnerAscSweep;
        bool isSweepFreq = false;
        //SPEC123 打开频谱仪窗口
        int state = 0;
        bool isopenspecturm = false;
        Window12 window12 = null;
        Thread searchhandle;

        public Window5()
        {
            InitializeComponent();
            sendbuf[0] = 0xAA;
            sendbuf[1] = 0x55;
            com_init();
            model_chose.SelectedIndex = 0;
            sweepModel_chose.SelectedIndex = 0;
        }

        /// <summary>
        /// 处理跳频 F2 的输入，同 getfreq1
        /// </summary>
        private void getfreq2()
        {
            // Accepts only unsigned decimals such as 12, 12. or 12.5, so signs, exponents and
            // empty text are rejected before conversion.
            Regex r = new Regex(@"(^\d+\.?\d*$)");
            if (!r.IsMatch(frequency2.Text.Trim()))
            {
                MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");
                return;
            }
            double val = Convert.ToDouble(frequency2.Text) * FreqScale[(int)CurrentFREQunit2];
            // An out-of-range value leaves Frequency2 unchanged; e.g. 25 GHz is 2.5E10 Hz, above
            // the 2E10 limit for Parallel.
            if (val < FreqMin[(int)currentmode] || val > FreqMax[(int)currentmode])
            {
                MessageBox.Show("Frequency out range", "Error");
            }
            else
            {
                Frequency2 = val;
            }
        }

        /// <summary>
        /// 读步进输入框，最小步进 0.1Hz * 倍频系数（Parallel11 为 0.4Hz）；非法返回 -1
        /// </summary>
        private decimal GetFreqStep(TextBox box, FREQUNIT unit)
        {
            Regex formatReg = new Regex("^(\\d)+(\\.)?(\\d)*$");
            if (!formatReg.IsMatch(box.Text.Trim()))
            {
                MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");
                return -1;
            }
            decimal step = Convert.ToDecimal(box.Text.Trim()) * (decimal)FreqScale[(int)unit];
            int mf;
            if (!int.TryParse(Multiplication.Text, out mf))
                mf = currentmode == datamode.Parallel11 ? 4 : 1;
            // step * 10 < mf means a step below mf/10 Hz; e.g. with mf 4, a 0.3 Hz step gives 3 <
            // 4 and is rejected, while 0.4 Hz passes.
            if (step * 10 < mf)
            {
                MessageBox.Show("The frequency step is out of range, and the minimum step is 0.1Hz * Multiplication factor.", "Warning");
                return -1;
            }
            return step;
        }

        private void frequencystep_LostFocus(object sender, RoutedEventArgs e)
        {
            decimal step = GetFreqStep(frequencystep, currten_FRQUnit);
            // Only positive steps are stored, so the -1 from a rejected input and a zero step both
            // keep the old value; refreshfreqstep then rewrites the box from that value, replacing
            // the bad text.
            if (step > 0) FrequencyStep = step;
            refreshfreqstep();
        }

        private void sweepfreqstep_LostFocus(object sender, RoutedEventArgs e)
        {
            // The sweep step is read and shown in CurrentFREQunit2, the unit of hop frequency F2.
            decimal step = GetFreqStep(sweepfreqstep, CurrentFREQunit2);
            if (step > 0) SweepFrequencyStep = step;
            refreshfreqstep();
        }

        /// <summary>
        /// 刷新步进的显示
        /// </summary>
        private void refreshfreqstep()
        {
            // Decimal division gives exact text, e.g. a 1000000 Hz step in MHz shows 1.
            frequencystep.Text = (FrequencyStep / (decimal)FreqScale[(int)currten_FRQUnit]).ToString();
            sweepfreqstep.Text = (SweepFrequencyStep / (decimal)FreqScale[(int)CurrentFREQunit2]).ToString();
        }

        /// <summary>
        /// 单位菜单项的 Click 冒泡到这里：步进框跟着换单位
        /// </summary>
        private void FreqUnit_Click(object sender, RoutedEventArgs e)
        {
            // Only the displayed text is recomputed, from whatever unit fields are current; the
            // stored Hz values stay as they are.
            refreshfreqstep();
        }

        private void frequency1_step_Click(object sender, RoutedEventArgs e)
        {
            setFrequency1step();
        }

        private void frequency2_step_Click(object sender, RoutedEventArgs e)
        {
            setFrequency2step();
        }

        private void delay1_step_Click(object sender, RoutedEventArgs e)
        {
            setDelay1step();
        }

        private void delay2_step_Click(object sender, RoutedEventArgs e)
        {
            setDelay2step();
        }

        #region 串口
        /// <summary>
        /// 监听Windows消息
        /// </summary>
        private void win_SourceInitialized()
        {
            // FromVisual yields an HwndSource only once the window has a native handle; before
            // that it is null and no hook is added.
            var source = PresentationSource.FromVisual(this) as System.Windows.Interop.HwndSource;
            if (source != null)
            {
                source.AddHook(WindowProc);
            }
        }

        /// <summary>
        /// 设备插拔（WM_DEVICECHANGE）时刷新串口列表
        /// </summary>
        private IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // A new worker starts only when none exists or the last one has Stopped, so a burst of
            // device messages does not pile up refreshes.
            if (msg == 537 && (searchhandle == null || searchhandle.ThreadState == ThreadState.Stopped))
            {
                searchhandle = new Thread(Getdeviceinfo);
                searchhandle.Start();
            }
            return lParam;
        }

        private void Getdeviceinfo()
        {
            // Invoke blocks the worker until com_init has run on the UI thread, which owns
            // com_chose.
            Dispatcher.Invoke(new Action(() =>
            {
                if (!com.IsOpen) com_init();
            }));
        }

        private bool com_init()
        {
            string[] ports = SerialPort.GetPortNames();
            object last = com_chose.SelectedItem;
            // The list is cleared before the empty check, so with no ports it stays empty and
            // false is returned.
            com_chose.Items.Clear();
            if (ports.Length == 0)
                return false;
            else
            {
                for (int i = 0; i < ports.Length; i++)
                {
                    com_chose.Items.Add(ports[i]);
                }
                //刷新后仍选中原来的串口
                com_chose.SelectedIndex = Math.Max(0, com_chose.Items.IndexOf(last));
                return true;
            }
        }

        private void com_chose_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!com.IsOpen)
            {
                com_init();
            }
        }

        private void com_chose_MouseLeave(object sender, MouseEventArgs e)
        {
            // While connected, a selection changed in the drop-down is reset to the open port when
            // the mouse leaves.
            if (com.IsOpen) com_chose.SelectedIndex = lastindex;
        }

        private void com_conect_Click(object sender, RoutedEventArgs e)
        {
            if (com.IsOpen)
            {
                com.Close();
                com_conect.Content = "Connect";
                com_conect.Background = new SolidColorBrush(Color.FromRgb(0x33, 0x33, 0x33));
            }
            else
            {
                try
                {
                    // With an empty list SelectedItem is null, so ToString throws and the catch
                    // shows the error; the port is set to 115200 baud, 8 data bits, no parity and
                    // one stop bit.
                    com.PortName = com_chose.SelectedItem.ToString();
                    com.StopBits = StopBits.One;
                    com.BaudRate = 115200;
                    com.Parity = Parity.None;
                    com.DataBits = 8;
                    com.Open();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Errol:\r\n" + ex.ToString(), "Errol");
                }
                // IsOpen is tested after the try, so a failed Open leaves the button text and
                // colour as they were.
                if (com.IsOpen)
                {
                    lastindex = com_chose.SelectedIndex;
                    com_conect.Content = "Connected";
                    com_conect.Background = new SolidColorBrush(Color.FromRgb(0x48, 0x76, 0xff));
                }
            }
        }
        #endregion
    }
}
