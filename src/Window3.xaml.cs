/*
 * Drives a serial-connected device from a WPF window. It lists COM ports found through WMI, opens
 * the chosen one at 115200 baud, and turns edits in the frequency, amplitude, ATT and four
 * VotageATT boxes into short binary messages. Each edit path (LostFocus, Enter, Up/Down keys,
 * mouse wheel) parses its box, checks a range, stores the value in a field, rewrites the box and
 * calls one sender. Each sender fills the shared sendbuf array, appends an XOR checksum, writes
 * only while the port is open and bumps a counter shown in packagenum. Port discovery runs on its
 * own thread and hands the combo box refresh back through the Dispatcher, while received bytes
 * land in a wrap-around buffer that a second thread polls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Net.Sockets;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;
using System.Text.RegularExpressions;

namespace freqset
{
    /// <summary>
    /// Window3.xaml 的交互逻辑
    /// </summary>
    public partial class Window3 : Window
    {

        #region 底层声明，与硬件直接联系
        /// <summary>
        /// Attaches WindowProc as a message hook on this window's Win32 handle. A presentation
        /// source with an HWND exists only once the window has been created, which is why
        /// Window_Loaded calls this rather than the constructor.
        /// </summary>
        void win_SourceInitialized()
        {
            // FromVisual gives null before the window has a handle; the null check then skips the
            // hook instead of throwing.
            System.Windows.Interop.HwndSource source = PresentationSource.FromVisual(this) as System.Windows.Interop.HwndSource;
            if (source != null)
            {
                source.AddHook(new System.Windows.Interop.HwndSourceHook(WindowProc));
            }
        }

        /// <summary>
        /// Hook procedure run for each message sent to the window. It leaves handled false, so WPF
        /// goes on to process every message as usual.
        /// </summary>
        IntPtr WindowProc(
                IntPtr hwnd,
                int msg,
                IntPtr wParam,
                IntPtr lParam,
                ref bool handled)
        {

            return lParam;
        }


        #endregion
        /// <summary>
        /// Target of the cut, copy and paste menu items. Whichever box's
        /// PreviewMouseRightButtonDown handler ran last sets it, so the context menu acts on the
        /// box that was right-clicked.
        /// </summary>
        TextBox textBox;//右键菜单操作的文本框
        /// <summary>
        /// Runs usartReceiveHandle while the port is open. com_conect_Click aborts it on disconnect
        /// and creates a new one on each connect.
        /// </summary>
        Thread usartthread;//串口数据处理线程
        /// <summary>
        /// Companion window, created and shown in the constructor.
        /// </summary>
        Window4 window4=null;
        /// <summary>
        /// The single serial port. It is configured and opened in com_conect_Click, and every
        /// sender checks IsOpen before writing, so edits made while disconnected only update fields
        /// and boxes.
        /// </summary>
        SerialPort com = new SerialPort();
        //硬件设备信息相关
        ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from " + HardwareEnum.Win32_PnPEntity.ToString());
        //资源管理器 searcher
        ManagementObjectCollection hardInfos;
        //串口信息
        List<string> commboxbuffer = new List<string>();
        //刷新串口信息

        List<string> comlist = new List<string>();
        //串口信息
        int lastindex;//上次选择的项

        /// <summary>
        /// Receive area. Com_DataReceived reads up to 30 bytes at index and wraps index to 0 once
        /// the end would pass 900. A read therefore always starts at or below 900 and ends within
        /// the 1024 bytes.
        /// </summary>
        byte[] buffer = new byte[1024];
        /// <summary>
        /// Next write position in buffer, advanced by the count each read returns.
        /// </summary>
        int index = 0;
        /// <summary>
        /// Position that usartReceiveHandle compares with index; any difference means bytes have
        /// arrived since it was last matched.
        /// </summary>
        int handleindex = 0;
        /// <summary>
        /// End of the data written just before index wrapped to 0. For example, a 20-byte read at
        /// index 890 sets top to 910.
        /// </summary>
        int top = 900;
        sbyte parity = 0;

        //数据相关
        FREQUNIT currten_FRQUnit = FREQUNIT.MHz;
        /// <summary>
        /// Current output frequency in Hz (4.3 GHz here). The text box shows it in currten_FRQUnit,
        /// and setCenterFreq_FREQATTL sends it in whole MHz.
        /// </summary>
        long Frequency = 4300000000;
        /// <summary>
        /// Step in Hz used by the arrow keys and the wheel. FREQset_step_Click keeps it between 1
        /// Hz and 10 GHz.
        /// </summary>
        long FrequencyStep = 100000000;
        /// <summary>
        /// Shared 23-byte transmit buffer. Senders keep bytes 0 and 1, overwrite bytes 2 onward up
        /// to their own length and write only that prefix. Bytes left over from a longer earlier
        /// message stay in the array but are not sent. Byte 3 equals the number of payload bytes
        /// that follow it, and the byte after the payload is the XOR of all bytes before it.
        /// </summary>
        byte[] sendbuf = new byte[] { 0xAA,0x55,0x01,0x04, 0x01, 0x12, 0xA8,0x80, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0xc5, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        /// <summary>
        /// Amplitude value 0..100, sent in the same message as the frequency.
        /// </summary>
        private int AMPdBm = 10;
        private int AMPdBmStep = 1;
        /// <summary>
        /// Attenuation value that SET_ATT_Val sends as a single byte.
        /// </summary>
        private int ATTVal = 10;
        private int ATTStep = 1;
        /// <summary>
        /// The four VotageATT values are each 0..65535. SET_VotageATTVal always sends all four
        /// together, two bytes apiece.
        /// </summary>
        private int VotageATT1Val = 10;
        private int VotageATT1Step = 1;
        private int VotageATT2Val = 10;
        private int VotageATT2Step = 1;
        private int VotageATT3Val = 10;
        private int VotageATT3Step = 1;
        private int VotageATT4Val = 10;
        private int VotageATT4Step = 1;
        /// <summary>
        /// Number of messages written to the port, shown in the packagenum box.
        /// </summary>
        private int packagenumVal = 0;

        /// <summary>
        /// Spectrum window, or null when it is not open. BinSPectrumFREQ_Click toggles it.
        /// </summary>
        Window12 spectrum = null;//频谱仪窗口


        /// <summary>
        /// Parameterless delegate that lets the device search thread run Refreshcombox on the UI
        /// thread.
        /// </summary>
        public delegate void MYinvoke();

        /// <summary>
        /// Builds the controls, opens Window4 alongside this one and shows the starting frequency.
        /// With the default MHz unit the box reads 4300.
        /// </summary>
        public Window3()
        {
            InitializeComponent();
            window4 = new Window4();
            window4.Show();
            RefresFreqDisplay();

        }


        /// <summary>
        /// Copies the selection to the clipboard, removes it from the text and puts the caret back
        /// where the selection began. Does nothing when nothing is selected.
        /// </summary>
        private void cut_Click(object sender, RoutedEventArgs e)
        {
            if (textBox.SelectedText.Length != 0)
            {
                System.Windows.Clipboard.SetDataObject(textBox.SelectedText);
                int index = textBox.SelectionStart;
                textBox.Text = textBox.Text.Remove(index, textBox.SelectedText.Length);
                textBox.SelectionStart = index;
            }
        }

        /// <summary>
        /// Copies only when something is selected, so an empty selection leaves the clipboard
        /// untouched.
        /// </summary>
        private void copy_Click(object sender, RoutedEventArgs e)
        {
            if (textBox.SelectedText.Length != 0)
            {
                System.Windows.Clipboard.SetDataObject(textBox.SelectedText);
            }
        }

        /// <summary>
        /// Inserts the clipboard text at the start of the selection and moves the caret just past
        /// it; any selected text is kept. Example: "4300" with the caret at 2 and clipboard "1"
        /// becomes "43100" with the caret at 3.
        /// </summary>
        private void paste_Click(object sender, RoutedEventArgs e)
        {
            string strNew = textBox.Text;
            int index = textBox.SelectionStart;
            string strIn = System.Windows.Clipboard.GetText();
            textBox.Text = strNew.Insert(index, strIn);
            textBox.SelectionStart = index + strIn.Length;
        }



        /// <summary>
        /// Runs on searchhandle's thread. It queries WMI for all Plug and Play entities and keeps
        /// each name containing "(COM", such as one ending in "(COM3)". It then hands off to
        /// Refreshcombox on the UI thread.
        /// </summary>
        private void Getdeviceinfo()
        {
            //资源管理器 searcher
            hardInfos = searcher.Get();
            //串口信息
            commboxbuffer.Clear();




            //遍历每一个实例
            foreach (ManagementBaseObject hardInfo in hardInfos)
            {
                //查询硬件名称为串口转USB名称
                var getname = hardInfo.Properties["Name"].Value;
                // Some entities carry no Name, so null values are skipped before ToString is
                // called on them.
                if (getname != null)
                {
                    var comname = getname.ToString();
                    if (comname.Contains("(COM"))
                        commboxbuffer.Add(comname);
                }
                mYinvoke = new MYinvoke(Refreshcombox);

            }

            // Dispatcher.Invoke blocks this worker thread until Refreshcombox has run on the UI
            // thread, because only the owning thread may change com_chose.
            Dispatcher.Invoke(mYinvoke);
        }


        /// <summary>
        /// Rebuilds the port list. For each port name the system reports, it takes the first WMI
        /// name containing that port name, so COM3 yields "COM3:", a tab and the device name.
        /// comlist gets the bare port name at the same position, which lets com_conect_Click turn
        /// SelectedIndex back into a port name. Ports with no matching WMI name are left out of
        /// both lists.
        /// </summary>
        private void Refreshcombox()
        {
            com_chose.Items.Clear();
            comlist.Clear();
            string[] m_port = SerialPort.GetPortNames();
            foreach (string porti in m_port)
            {
                foreach (string commboxstr in commboxbuffer)//将串芯设备名和号码保存在commboxbuffer
                {
                    if (commboxstr.Contains(porti))
                    {
                        com_chose.Items.Add(porti + ":\t" + commboxstr);
                        comlist.Add(porti);
                        break;
                    }
                }

            }
            // Items.Clear drops the selection, so the earlier choice is put back by index.
            com_chose.SelectedIndex = lastindex;

        }

        /// <summary>
        /// Thread of the latest port search, kept so a new search does not start while one is still
        /// running.
        /// </summary>
        Thread searchhandle;
        /// <summary>
        /// Starts a background port search unless one is running, keeping the WMI query off the UI
        /// thread.
        /// </summary>
        void com_init()
        {
            if (searchhandle != null && searchhandle.IsAlive) return;//上一次查找还没结束
            searchhandle = new Thread(Getdeviceinfo); // 开辟一个线程查找串口设备
            searchhandle.Start();
        }


        MYinvoke mYinvoke;

        /// <summary>
        /// Refreshes the list each time the pointer enters the combo box, but only while
        /// disconnected, so the list does not change under an open port.
        /// </summary>
        private void com_chose_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!com.IsOpen)
            {
                com_init();
                com_chose.SelectedIndex = lastindex;
            }
        }

        /// <summary>
        /// Saves the choice so the next refresh, which clears the items, can restore it.
        /// </summary>
        private void com_chose_MouseLeave(object sender, MouseEventArgs e)
        {
            lastindex = com_chose.SelectedIndex;
        }

        /// <summary>
        /// Toggles the connection. Disconnecting closes the port, restores the button text and dark
        /// colour and aborts the receive thread. Connecting uses comlist[SelectedIndex] with 115200
        /// baud, 8 data bits, no parity and one stop bit.
        /// </summary>
        private void com_conect_Click(object sender, RoutedEventArgs e)
        {
            if (com.IsOpen)
            {
                com.Close();
                com_conect.Content = "连接端口";
                com_conect.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(51, 51, 51));
                usartthread.Abort();

            }
            else
            {
                try
                {
                    // With no selection the index is -1, and the list indexer throws. That failure
                    // is caught below like any failed Open.
                    com.PortName = comlist[com_chose.SelectedIndex];//设置串口名
                    com.StopBits = System.IO.Ports.StopBits.One;
                    com.BaudRate = 115200;
                    com.Parity = System.IO.Ports.Parity.None;
                    com.DataBits = 8;
                    com.Open();
                    // Remembered so a refresh after disconnecting selects the same port again.
                    lastindex = com_chose.SelectedIndex;

                }
                catch (Exception Errol)
                {
                    // Shows the full exception text. The port is not open afterwards, so the
                    // IsOpen check below skips the connected state.
                    System.Windows.MessageBox.Show("Errol:\r\n" + Errol.ToString(), "Errol");
                }


                // Checked after the try block so the button and threads change only when Open
                // succeeded.
                if (com.IsOpen)
                {
                    com_conect.Content = "已经连接";
                    com_conect.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(72, 118, 255));

                    // Removing before adding keeps exactly one subscription across repeated
                    // connect and disconnect cycles on the same SerialPort.
                    com.DataReceived -= new System.IO.Ports.SerialDataReceivedEventHandler(Com_DataReceived);
                    com.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(Com_DataReceived);

                    // A fresh thread is needed on each connect because the previous one was
                    // aborted on disconnect.
                    usartthread = new System.Threading.Thread(new System.Threading.ThreadStart(usartReceiveHandle));
                    usartthread.Start();
                }
            }
        }
        /// <summary>
        /// Raised by SerialPort on a worker thread. Reads up to 30 bytes at index, then either
        /// advances index or, when the new end would pass 900, records that end in top and wraps
        /// index to 0. Example: index 880 with 25 bytes read gives 905, so top becomes 905 and
        /// index 0.
        /// </summary>
        private void Com_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            int co = com.Read(buffer, index, 30);
            if (co + index > 900)
            {
                top = co + index;
                index = 0;
            }
            else
            {
                index += co;
            }
        }
        void usartdatahandle() { }

        /// <summary>
        /// Endless loop that checks every 100 ms whether index has moved away from handleindex and
        /// then calls usartdatahandle. It ends only when the thread is aborted or the process
        /// exits.
        /// </summary>
        void usartReceiveHandle()
        {
            while (true)
            {
                if (handleindex != index)
                {
                    usartdatahandle();
                }
                Thread.Sleep(100);
            }
        }
        /*-------------------------------------
         * 
         * 
         * 频率设置部分
         * 输入调节等
         * 
         * 
         * 
         * 
         * -----------------------------------------------*/
        //鼠标事件 区分是哪个文本框要使用的
        private void frequency1_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Records which box the context menu will act on. The right-button handlers of the
            // other boxes make the same assignment.
            textBox = sender as TextBox;
        }

        /// <summary>
        /// Asks for a new frequency step in the current unit, prefilled with the present step in
        /// that unit: 100 MHz shows as 100 in MHz and 0.1 in GHz. The dialog reappears until the
        /// input is valid or its val is null, and a null val leaves the step as it was.
        /// </summary>
        private void FREQset_step_Click(object sender, RoutedEventArgs e)
        {
            inputbox dlg = new inputbox();

            switch (currten_FRQUnit)
            {
                case FREQUNIT.Hz:
                    dlg.messageinfo = "输入频率步进  单位：HZ";
                    dlg.defaultval = FrequencyStep.ToString();
                    break;
                case FREQUNIT.KHz:
                    dlg.messageinfo = "输入频率步进  单位：KHZ";
                    dlg.defaultval = (FrequencyStep / 1000.0).ToString();
                    break;
                case FREQUNIT.MHz:
                    dlg.messageinfo = "输入频率步进  单位：MHZ";
                    dlg.defaultval = (FrequencyStep / 1000000.0).ToString();
                    break;
                default:
                    dlg.messageinfo = "输入频率步进  单位：GHZ";
                    dlg.defaultval = (FrequencyStep / 1000000000.0).ToString();
                    break;
            }
            while (true)
            {

                dlg.ShowDialog();
                string str = dlg.val;
                if (str != null)
                {
                    // Accepts digits with at most one decimal point and no sign. "12", "12." and
                    // "12.5" pass, while ".5", "-1" and "1e3" are rejected.
                    Regex regex = new Regex(@"^\d+\.?\d*$");//判断是否是浮点数
                    if (!regex.IsMatch(str.Trim()))
                    {
                        System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                    }
                    else
                    {
                        // Converts to Hz by the current unit and truncates. "0.5" in MHz becomes
                        // 500000, while "0.0000001" in MHz gives 0.1 and truncates to 0.
                        long FrequencyStepTemp = 0;
                        switch (currten_FRQUnit)
                        {
                            case FREQUNIT.Hz:

                                FrequencyStepTemp = (long)Convert.ToDouble(str.Trim());

                                break;
                            case FREQUNIT.KHz:

                                FrequencyStepTemp = (long)(Convert.ToDouble(str.Trim()) * 1000.0);
                                break;
                            case FREQUNIT.MHz:

                                FrequencyStepTemp = (long)(Convert.ToDouble(str.Trim()) * 1000000.0);
                                break;
                            default:
                                FrequencyStepTemp = (long)(Convert.ToDouble(str.Trim()) * 1000000000.0);
                                break;
                        }
                        // Keeps the step within 1 Hz..10 GHz, which also refuses a 0 left by
                        // truncation.
                        if (FrequencyStepTemp >=1&&FrequencyStepTemp <= 10000000000)
                        {
                            // Leaving the loop here is the only path, other than a null val, that
                            // ends the dialog sequence.
                            FrequencyStep = FrequencyStepTemp; break;
                        }
                        else
                        {
                            System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                        }
                    }

                }
                else
                {
                    break;
                }
            };


        }
        //频率单位改变//hz khz mhz ghz
        private void Frequency_Unit_Hz_Click(object sender, RoutedEventArgs e)
        {
            // Changing the unit only changes how Frequency is shown and parsed. The stored value
            // in Hz stays the same and nothing is sent.
            currten_FRQUnit = FREQUNIT.Hz;
            Frequency_Unit.Header = "Hz";
            RefresFreqDisplay();
        }

        private void Frequency_Unit_KHz_Click(object sender, RoutedEventArgs e)
        {
            currten_FRQUnit = FREQUNIT.KHz;
            Frequency_Unit.Header = "KHz";
            RefresFreqDisplay();
        }

        private void Frequency_Unit_MHz_Click(object sender, RoutedEventArgs e)
        {
            currten_FRQUnit = FREQUNIT.MHz;
            Frequency_Unit.Header = "MHz";
            RefresFreqDisplay();
        }

        private void Frequency_Unit_GHz_Click(object sender, RoutedEventArgs e)
        {
            currten_FRQUnit = FREQUNIT.GHz;
            Frequency_Unit.Header = "GHz";
            RefresFreqDisplay();
        }


        /// <summary>
        /// Writes Frequency to the box in the current unit, using floating-point division so
        /// fractions show. 4300000000 Hz shows as 4300000 in KHz, 4300 in MHz and 4.3 in GHz.
        /// </summary>
        private void RefresFreqDisplay()
        {
            switch (currten_FRQUnit)
            {
                case FREQUNIT.Hz:
                    frequency1.Text = Frequency.ToString();
                    break;
                case FREQUNIT.KHz:
                    frequency1.Text = (Frequency / 1000.0).ToString();
                    break;
                case FREQUNIT.MHz:
                    frequency1.Text = (Frequency / 1000000.0).ToString();
                    break;
                default:
                    frequency1.Text = (Frequency / 1000000000.0).ToString();
                    break;
            }
        }

        /// <summary>
        /// Parses the box back into Hz using the current unit and the same number pattern as the
        /// step dialog, truncating any fraction of a Hz. Example: "4.3" in GHz returns 4300000000.
        /// Each call parses the text again and, on bad text, shows its message again.
        /// </summary>
        public long GetFrequency()
        {
            Regex regex = new Regex(@"^\d+\.?\d*$");//判断是否是浮点数
            if (regex.IsMatch(frequency1.Text.Trim()))
            {
                switch (currten_FRQUnit)
                {
                    case FREQUNIT.Hz:
                        return (long)Convert.ToDouble(frequency1.Text.Trim());
                    case FREQUNIT.KHz:
                        return (long)(Convert.ToDouble(frequency1.Text.Trim()) * 1000.0);
                    case FREQUNIT.MHz:
                        return (long)(Convert.ToDouble(frequency1.Text.Trim()) * 1000000.0);
                    case FREQUNIT.GHz:
                        return (long)(Convert.ToDouble(frequency1.Text.Trim()) * 1000000000.0);
                    default:
                        break;
                }
            }
            else
            {
                System.Windows.MessageBox.Show("检测到非法输入");
            }
            // 0 doubles as the failure value. Because it lies below the 100 kHz minimum, callers'
            // range checks also reject it.
            return 00;
        }
        /// <summary>
        /// 设置中心频率
        /// </summary>
        private void setCenterFreq_FREQATTL()
        {
            // Sends two messages. The first carries Frequency in MHz and AMPdBm, four payload
            // bytes with checksum at byte 8. The second carries FREQ_Select's index, one payload
            // byte with checksum at byte 5.
            byte checkval = 0;
            // Whole MHz, high byte sent first. 4300000000 Hz gives 4300 (0x10CC), sent as 0x10
            // then 0xCC, and anything below 1 MHz is dropped. The 40 GHz limit is 40000, which
            // fits 16 bits.
            byte[] buffer = BitConverter.GetBytes((UInt16)(Frequency / 1000000));
            // GetBytes of an int gives four bytes, low byte first on Windows. Only the low two are
            // sent, high then low, which covers 0..100.
            byte[] buffer1 = BitConverter.GetBytes(AMPdBm);
            sendbuf[2] = 0x04;
            sendbuf[3] = 0x04;
            sendbuf[4] = buffer[1];
            sendbuf[5] = buffer[0];
            sendbuf[6] = buffer1[1];
            sendbuf[7] = buffer1[0];
            // XOR of bytes 0 through 7 is stored at byte 8, so XOR over all nine bytes written
            // comes to 0.
            checkval ^= sendbuf[7];
            checkval ^= sendbuf[6];
            checkval ^= sendbuf[5];
            checkval ^= sendbuf[4];
            checkval ^= sendbuf[3];
            checkval ^= sendbuf[2];
            checkval ^= sendbuf[1];
            checkval ^= sendbuf[0];
            sendbuf[8] = checkval;


            if (com.IsOpen)
            {
                com.Write(sendbuf, 0, 9);
                packagenumVal++;
                packagenum.Text = packagenumVal.ToString();
            }
            // The pause separates the two writes. It runs on the calling thread, which for every
            // caller here is the UI thread, so the window does not respond for that time.
            Thread.Sleep(100);
            sendbuf[2] = 0x80;
            sendbuf[3] = 1;
            checkval = 0;
            // A -1 index, meaning nothing is selected, becomes 0xFF through the byte cast.
            sendbuf[4] = (byte)(FREQ_Select.SelectedIndex);
            checkval ^= sendbuf[4];
            checkval ^= sendbuf[3];
            checkval ^= sendbuf[2];
            checkval ^= sendbuf[1];
            checkval ^= sendbuf[0];
            sendbuf[5] = checkval;
            if (com.IsOpen)
            {
                com.Write(sendbuf, 0, 6);
                packagenumVal++;
                packagenum.Text = packagenumVal.ToString();
            }
        }

       
        /// <summary>
        /// Applies the typed frequency when the box loses focus if it lies within 100 kHz..40 GHz.
        /// It then rewrites the box in the form RefresFreqDisplay produces, so "4300.50" in MHz
        /// shows as 4300.5, and sends it.
        /// </summary>
        private void frequency1_LostFocus(object sender, RoutedEventArgs e)
        {
            // Bad text shows GetFrequency's message and then this range message, since the
            // returned 0 fails the lower bound.
            if (GetFrequency() >= 100000 && GetFrequency() <= 40000000000)
            {
                Frequency = GetFrequency();
                RefresFreqDisplay();
                setCenterFreq_FREQATTL();
            }
            else
            {
                System.Windows.MessageBox.Show("频率范围不正确,请重新输入");
            }
        }

        //键盘事件
        private void frequency1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Runs on every key press, not only the three keys handled below. While the text does
            // not parse, each key shows GetFrequency's message and nothing is sent.
            if (GetFrequency() == 0) return;
            // Up adds a step to the value typed in the box rather than to the stored Frequency, so
            // unsent edits count: "4300" plus a 100 MHz step gives 4400.
            if (e.Key == Key.Up)
            {
                // 39.95 GHz plus 100 MHz would be 40.05 GHz, so it is refused with a message.
                if (GetFrequency() + FrequencyStep <= 40000000000)
                {
                    Frequency = FrequencyStep + GetFrequency();
                    RefresFreqDisplay();
                    setCenterFreq_FREQATTL();
                }
                else
                {
                    System.Windows.MessageBox.Show("无法增加频率");
                }
            }

            if (e.Key == Key.Down)
            {
                // With a 100 MHz step, 150 MHz goes down to 50 MHz, but from 50 MHz the result
                // would be negative and is refused.
                if (GetFrequency() - FrequencyStep >= 100000)
                {
                    Frequency = GetFrequency() - FrequencyStep;
                    RefresFreqDisplay();
                    setCenterFreq_FREQATTL();
                }
                else
                {
                    System.Windows.MessageBox.Show("无法减小频率");
                }
            }

            // Enter applies the typed value the same way LostFocus does.
            if (e.Key == Key.Enter)
            {
                if (GetFrequency() >= 100000 && GetFrequency() <= 40000000000)
                {
                    Frequency = GetFrequency();
                    RefresFreqDisplay();
                    setCenterFreq_FREQATTL();
                }
                else
                {
                    System.Windows.MessageBox.Show("频率范围不正确,请重新输入");
                }
            }
        }
       
        /// <summary>
        /// One wheel notch reports a Delta of 120, so integer division gives whole steps. +120 adds
        /// one step and -240 subtracts two. A partial delta below 120 gives 0 and resends the
        /// current value. Out-of-range results are dropped without a message.
        /// </summary>
        private void frequency1_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (GetFrequency() + FrequencyStep * (e.Delta / 120) <= 40000000000 && GetFrequency() + FrequencyStep * (e.Delta / 120) >= 100000)
            {
                Frequency = GetFrequency() + FrequencyStep * (e.Delta / 120);
                RefresFreqDisplay();
                setCenterFreq_FREQATTL();
            }


        }
        /*-------------------------------------
         * 
         * 
         * dbm幅度设置部分
         * 输入调节等
         * 
         * 
         * 
         * 
         * -----------------------------------------------*/
        private void AMPTD_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {

            textBox = sender as TextBox;
        }

        /// <summary>
        /// Same wheel arithmetic on AMPTD, limited to 0..100. Amplitude shares a message with the
        /// frequency, so setCenterFreq_FREQATTL sends both again.
        /// </summary>
        private void AMPTD_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (Get_dBm() + AMPdBmStep * (e.Delta / 120) <= 100 && Get_dBm() + AMPdBmStep * (e.Delta / 120) >= 0)
            {
                AMPdBm = Get_dBm() + AMPdBmStep * (e.Delta / 120);
                AMPTD.Text = AMPdBm.ToString();
                setCenterFreq_FREQATTL();
            }
        }


        /// <summary>
        /// Accepts one to three digits, 0..999. Otherwise it shows a message and returns 200, which
        /// lies above the 0..100 range, so range checks reject it too.
        /// </summary>
        private int Get_dBm()
        {
            Regex regex = new Regex(@"^\d{1,3}$");//判断是否是整数
            if (regex.IsMatch(AMPTD.Text.Trim()))
            {
                // Int16 suffices because three digits reach at most 999.
                return Convert.ToInt16(AMPTD.Text.Trim());
            }
            else
            {
                System.Windows.MessageBox.Show("检测到非法输入");
            }
            return 200;
        }

        private void AMPTD_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Same every-key check as the frequency box, with 200 as the failure value.
            if (Get_dBm() == 200) return;
            if (e.Key == Key.Up)
            {
                // Up is refused once it would pass 100: 98 with a step of 5 gives 103.
                if (Get_dBm() + AMPdBmStep <= 100)
                {
                    AMPdBm = AMPdBmStep + Get_dBm();
                    AMPTD.Text = AMPdBm.ToString();
                    setCenterFreq_FREQATTL();

                }
                else
                {
                    System.Windows.MessageBox.Show("无法增加衰减");
                }
            }

            if (e.Key == Key.Down)
            {
                if (Get_dBm() - AMPdBmStep >= 0)
                {
                    AMPdBm = Get_dBm() - AMPdBmStep;
                    AMPTD.Text = AMPdBm.ToString();
                    setCenterFreq_FREQATTL();

                }
                else
                {
                    System.Windows.MessageBox.Show("无法减小衰减");
                }
            }
            if (e.Key == Key.Enter)
            {
                // A 200 from bad text fails the upper bound, so this message follows the parse
                // message.
                if (Get_dBm() >= 0 && Get_dBm() <= 100)
                {
                    AMPdBm = Get_dBm();
                    AMPTD.Text = AMPdBm.ToString();
                    setCenterFreq_FREQATTL();

                }
                else
                {
                    System.Windows.MessageBox.Show("衰减范围不正确,请重新输入");
                }
            }
        }
        private void AMPTD_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Get_dBm() >= 0 && Get_dBm() <= 100)
            {
                AMPdBm = Get_dBm();
                AMPTD.Text = AMPdBm.ToString();
                setCenterFreq_FREQATTL();

            }
            else
            {
                System.Windows.MessageBox.Show("衰减范围不正确,请重新输入");
            }

        }

        /// <summary>
        /// Asks for the amplitude step. The pattern allows one or two digits and the range keeps
        /// 0..30, so "45" matches the pattern but is refused. A step of 0 is accepted, and then the
        /// keys and wheel resend the same value.
        /// </summary>
        private void AMPset_step_Click(object sender, RoutedEventArgs e)
        {
            inputbox dlg = new inputbox();
            dlg.messageinfo = "输入衰减步进  单位：dBm";
            dlg.defaultval = AMPdBmStep.ToString();
            while (true)
            {
                dlg.ShowDialog();
                string str = dlg.val;
                if (str != null)
                {
                    Regex regex = new Regex(@"^\d{1,2}$");//判断是否是整数
                    if (!regex.IsMatch(str.Trim()))
                    {
                        System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                    }
                    else
                    {
                        int AMPdBmStepTemp = 0;
                        AMPdBmStepTemp = Convert.ToInt16(str.Trim());
                        if (AMPdBmStepTemp >= 0 && AMPdBmStepTemp <= 30)
                        {
                            AMPdBmStep = AMPdBmStepTemp; break;
                        }
                        else
                        {
                            System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                        }
                    }
                }
                else
                {
                    break;
                }
            }
        }
        /*-------------------------------------
         * 
         * 
         * 可变衰减设置部分
         * 输入调节等
         * 
         * 
         * 
         * 
         * -----------------------------------------------*/
        //鼠标事件
        private void ATT_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;
        }
        /// <summary>
        /// Step dialog for ATT. It takes one to three digits and keeps 0..255, so "300" matches the
        /// pattern but is refused.
        /// </summary>
        private void ATTset_step_Click(object sender, RoutedEventArgs e)
        {
            inputbox dlg = new inputbox();
            dlg.messageinfo = "输入数控衰减步进";
            dlg.defaultval = ATTStep.ToString();
            while (true)
            {
                dlg.ShowDialog();
                string str = dlg.val;
                if (str != null)
                {
                    Regex regex = new Regex(@"^\d{1,3}$");//判断是否是整数
                    if (!regex.IsMatch(str.Trim()))
                    {
                        System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                    }
                    else
                    {
                        int ATTStepTemp = 0;
                        ATTStepTemp = Convert.ToInt16(str.Trim());
                        if (ATTStepTemp >= 0 && ATTStepTemp <= 255)
                        {
                            ATTStep = ATTStepTemp; break;
                        }
                        else
                        {
                            System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                        }
                    }
                }
                else
                {
                    break;
                }
            }
        }
        /// <summary>
        /// Returns the ATT box as 0..999, or -1 after a message when the text is not one to three
        /// digits. -1 is below every lower bound the callers use.
        /// </summary>
        private int Get_ATTval()
        {
            Regex regex = new Regex(@"^\d{1,3}$");//判断是否是整数
            if (regex.IsMatch(ATT.Text.Trim()))
            {
                // Int16 suffices because three digits reach at most 999.
                return Convert.ToInt16(ATT.Text.Trim());
            }
            else
            {
                System.Windows.MessageBox.Show("检测到非法输入");
            }
            return -1;
        }
        /// <summary>
        /// Sends a seven-byte message with ATTVal (the field, which each caller sets first) in byte
        /// 4, zero in byte 5 and the XOR of bytes 0..5 in byte 6. With ATTVal 10 the six bytes XOR
        /// to 0x67. The byte cast keeps the low eight bits, so values up to 255 go out unchanged.
        /// </summary>
        private void SET_ATT_Val(int buf)
        {
            byte checkval = 0;
            sendbuf[2] = 0x90;
            sendbuf[3] = 2;
            sendbuf[4] = (byte)ATTVal;
            sendbuf[5] = 0;
            checkval ^= sendbuf[5];
            checkval ^= sendbuf[4];
            checkval ^= sendbuf[3];
            checkval ^= sendbuf[2];
            checkval ^= sendbuf[1];
            checkval ^= sendbuf[0];
            sendbuf[6] = checkval;
            if (com.IsOpen)
            {
                checkval ^= sendbuf[0];
                com.Write(sendbuf, 0, 7);
                packagenumVal++;
                packagenum.Text = packagenumVal.ToString();
            }


        }


        /// <summary>
        /// The wheel keeps ATT within 0..100, while the keys, Enter and LostFocus accept up to 255.
        /// </summary>
        private void ATT_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (Get_ATTval() + ATTStep * (e.Delta / 120) <= 100 && Get_ATTval() + ATTStep * (e.Delta / 120) >= 0)
            {
                ATTVal = Get_ATTval() + ATTStep * (e.Delta / 120);
                ATT.Text = ATTVal.ToString();
                SET_ATT_Val(ATTVal);
            }
        }

        private void ATT_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Same every-key check as the other boxes, with -1 as the failure value.
            if (Get_ATTval() == -1) return;
            if (e.Key == Key.Up)
            {
                if (Get_ATTval() + ATTStep <= 255)
                {
                    ATTVal = ATTStep + Get_ATTval();
                    ATT.Text = ATTVal.ToString();
                    SET_ATT_Val(ATTVal);
                }
                else
                {
                    System.Windows.MessageBox.Show("无法增加衰减");
                }
            }

            if (e.Key == Key.Down)
            {
                if (Get_ATTval() - ATTStep >= 0)
                {
                    ATTVal = Get_ATTval() - ATTStep;
                    ATT.Text = ATTVal.ToString();
                    SET_ATT_Val(ATTVal);
                }
                else
                {
                    System.Windows.MessageBox.Show("无法减小衰减");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (Get_ATTval() >= 0 && Get_ATTval() <= 255)
                {
                    ATTVal = Get_ATTval();
                    ATT.Text = ATTVal.ToString();
                    SET_ATT_Val(ATTVal);
                }
                else
                {
                    System.Windows.MessageBox.Show("衰减范围不正确,请重新输入");
                }
            }
        }

        private void ATT_LostFocus(object sender, RoutedEventArgs e)
        {
            // A -1 from bad text fails the lower bound, so the range message follows the parse
            // message.
            if (Get_ATTval() >= 0 && Get_ATTval() <= 255)
            {
                ATTVal = Get_ATTval();
                ATT.Text = ATTVal.ToString();
                SET_ATT_Val(ATTVal);
            }
            else
            {
                System.Windows.MessageBox.Show("衰减范围不正确,请重新输入");
            }

        }


        /*-------------------------------------
         * 
         * 
         * 压控V1衰减设置部分
         * 输入调节等
         * 
         * 
         * 
         * 
         * -----------------------------------------------*/
        private void VotageATT1_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;
        }

        /// <summary>
        /// Five digits allow 0..99999, and callers trim that to 0..65535, the range that fits two
        /// bytes. -1 marks text that does not parse.
        /// </summary>
        private int Get_VotageATT1Val()
        {
            Regex regex = new Regex(@"^\d{1,5}$");//判断是否是整数
            if (regex.IsMatch(VotageATT1.Text.Trim()))
            {
                // Int32 is needed because five digits can reach 99999, above Int16's limit of
                // 32767.
                return Convert.ToInt32(VotageATT1.Text.Trim());
            }
            else
            {
                System.Windows.MessageBox.Show("检测到非法输入");
            }
            return -1;
        }
        /// <summary>
        /// Sends all four VotageATT values in one 17-byte message: four zero bytes, then
        /// VotageATT3, VotageATT4, VotageATT1 and VotageATT2, each high byte first, and the XOR of
        /// bytes 0..15 at byte 16. Example: VotageATT1Val 1000 (0x03E8) goes to bytes 12 and 13 as
        /// 0x03, 0xE8.
        /// </summary>
        private void SET_VotageATTVal()
        {
            byte checkval = 0;
            byte[] buffer = BitConverter.GetBytes(VotageATT1Val); byte[] buffer1 = BitConverter.GetBytes(VotageATT2Val); byte[] buffer2 = BitConverter.GetBytes(VotageATT3Val); byte[] buffer3 = BitConverter.GetBytes(VotageATT4Val);
            sendbuf[2] = 0x91;
            sendbuf[3] = 12;
            sendbuf[4] = 0;
            sendbuf[5] = 0;
            sendbuf[6] = 0;
            sendbuf[7] = 0;
            sendbuf[8] = buffer2[1];
            sendbuf[9] = buffer2[0];
            sendbuf[10] = buffer3[1];
            sendbuf[11] = buffer3[0];
            sendbuf[12] = buffer[1];
            sendbuf[13] = buffer[0];
            sendbuf[14] = buffer1[1];
            sendbuf[15] = buffer1[0];
            checkval ^= sendbuf[15];
            checkval ^= sendbuf[14];
            checkval ^= sendbuf[13];
            checkval ^= sendbuf[12];
            checkval ^= sendbuf[11];
            checkval ^= sendbuf[10];
            checkval ^= sendbuf[9];
            checkval ^= sendbuf[8];
            checkval ^= sendbuf[7];
            checkval ^= sendbuf[6];
            checkval ^= sendbuf[5];
            checkval ^= sendbuf[4];
            checkval ^= sendbuf[3];
            checkval ^= sendbuf[2];
            checkval ^= sendbuf[1];
            checkval ^= sendbuf[0];
            sendbuf[16] = checkval;

            if (com.IsOpen)
            {
                // Bytes 0..16 are written, payload and checksum included.
                com.Write(sendbuf, 0, 17);
                packagenumVal++;
                packagenum.Text = packagenumVal.ToString();
            }

        }

        /// <summary>
        /// A change in any one VotageATT box resends all four values. The other three come from
        /// their fields, so their last applied values go out, not unsent text in their boxes.
        /// </summary>
        private void VotageATT1_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Get_VotageATT1Val() >= 0 && Get_VotageATT1Val() <= 65535)
            {
                VotageATT1Val = Get_VotageATT1Val();
                VotageATT1.Text = VotageATT1Val.ToString();
                SET_VotageATTVal();
            }
            else
            {
                System.Windows.MessageBox.Show("衰减范围不正确,请重新输入");
            }
        }

        /// <summary>
        /// Same wheel arithmetic as the frequency box, limited to 0..65535.
        /// </summary>
        private void VotageATT1_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (Get_VotageATT1Val() + VotageATT1Step * (e.Delta / 120) <= 65535 && Get_VotageATT1Val() + VotageATT1Step * (e.Delta / 120) >= 0)
            {
                VotageATT1Val = Get_VotageATT1Val() + VotageATT1Step * (e.Delta / 120);
                VotageATT1.Text = VotageATT1Val.ToString();
                SET_VotageATTVal();
            }
        }

        private void VotageATT1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Every key press checks the parse first, so bad text shows a message on each key.
            if (Get_VotageATT1Val() == -1) return;
            if (e.Key == Key.Up)
            {
                if (Get_VotageATT1Val() + VotageATT1Step <= 65535)
                {
                    VotageATT1Val = VotageATT1Step + Get_VotageATT1Val();
                    VotageATT1.Text = VotageATT1Val.ToString();
                    SET_VotageATTVal();
                }
                else
                {
                    System.Windows.MessageBox.Show("无法增加衰减");
                }
            }
            if (e.Key == Key.Down)
            {
                if (Get_VotageATT1Val() - VotageATT1Step >= 0)
                {
                    VotageATT1Val = Get_VotageATT1Val() - VotageATT1Step;
                    VotageATT1.Text = VotageATT1Val.ToString();
                    SET_VotageATTVal();
                }
                else
                {
                    System.Windows.MessageBox.Show("无法减小衰减");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (Get_VotageATT1Val() >= 0 && Get_VotageATT1Val() <= 65535)
                {
                    VotageATT1Val = Get_VotageATT1Val();
                    VotageATT1.Text = VotageATT1Val.ToString();
                    SET_VotageATTVal();
                }
                else
                {
                    System.Windows.MessageBox.Show("衰减范围不正确,请重新输入");
                }
            }
        }
        /// <summary>
        /// Step dialog for VotageATT1, taking up to five digits and keeping 0..65535. A step of 0
        /// is accepted.
        /// </summary>
        private void VotageATT1_step_Click(object sender, RoutedEventArgs e)
        {
            inputbox dlg = new inputbox();
            dlg.messageinfo = "输入压控1衰减步进";
            dlg.defaultval = VotageATT1Step.ToString();
            while (true)
            {
                dlg.ShowDialog();
                string str = dlg.val;
                if (str != null)
                {
                    Regex regex = new Regex(@"^\d{1,5}$");//判断是否是整数
                    if (!regex.IsMatch(str.Trim()))
                    {
                        System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                    }
                    else
                    {
                        int VotageATT1StepTemp = 0;
                        VotageATT1StepTemp = Convert.ToInt32(str.Trim());
                        if (VotageATT1StepTemp >= 0 && VotageATT1StepTemp <= 65535)
                        {
                            VotageATT1Step = VotageATT1StepTemp; break;
                        }
                        else
                        {
                            System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                        }
                    }
                }
                else
                {
                    break;
                }
            }
        }

        /*-------------------------------------
        * 
        * 
        * 压控V2衰减设置部分
        * 输入调节等
        * 
        * 
        * 
        * 
        * -----------------------------------------------*/
        private void VotageATT2_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;
        }

        /// <summary>
        /// Same parsing as Get_VotageATT1Val, applied to the VotageATT2 box.
        /// </summary>
        private int Get_VotageATT2Val()
        {
            Regex regex = new Regex(@"^\d{1,5}$");//判断是否是整数
            if (regex.IsMatch(VotageATT2.Text.Trim()))
            {
                return Convert.ToInt32(VotageATT2.Text.Trim());
            }
            else
            {
                System.Windows.MessageBox.Show("检测到非法输入");
            }
            return -1;
        }

        /// <summary>
        /// The new VotageATT2 value lands in bytes 14 and 15 of the combined message.
        /// </summary>
        private void VotageATT2_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Get_VotageATT2Val() >= 0 && Get_VotageATT2Val() <= 65535)
            {
                VotageATT2Val = Get_VotageATT2Val();
                VotageATT2.Text = VotageATT2Val.ToString();
                SET_VotageATTVal();
            }
            else
            {
                System.Windows.MessageBox.Show("衰减范围不正确,请重新输入");
            }
        }

        private void VotageATT2_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // A result outside 0..65535 is dropped silently, leaving the box and field as they
            // were.
            if (Get_VotageATT2Val() + VotageATT2Step * (e.Delta / 120) <= 65535 && Get_VotageATT2Val() + VotageATT2Step * (e.Delta / 120) >= 0)
            {
                VotageATT2Val = Get_VotageATT2Val() + VotageATT2Step * (e.Delta / 120);
                VotageATT2.Text = VotageATT2Val.ToString();
                SET_VotageATTVal();
            }
        }

        private void VotageATT2_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Get_VotageATT2Val() == -1) return;
            if (e.Key == Key.Up)
            {
                if (Get_VotageATT2Val() + VotageATT2Step <= 65535)
                {
                    VotageATT2Val = VotageATT2Step + Get_VotageATT2Val();
                    VotageATT2.Text = VotageATT2Val.ToString();
                    SET_VotageATTVal();
                }
                else
                {
                    System.Windows.MessageBox.Show("无法增加衰减");
                }
            }
            if (e.Key == Key.Down)
            {
                if (Get_VotageATT2Val() - VotageATT2Step >= 0)
                {
                    VotageATT2Val = Get_VotageATT2Val() - VotageATT2Step;
                    VotageATT2.Text = VotageATT2Val.ToString();
                    SET_VotageATTVal();
                }
                else
                {
                    System.Windows.MessageBox.Show("无法减小衰减");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (Get_VotageATT2Val() >= 0 && Get_VotageATT2Val() <= 65535)
                {
                    VotageATT2Val = Get_VotageATT2Val();
                    VotageATT2.Text = VotageATT2Val.ToString();
                    SET_VotageATTVal();
                }
                else
                {
                    System.Windows.MessageBox.Show("衰减范围不正确,请重新输入");
                }
            }
        }

        /// <summary>
        /// Step dialog for VotageATT2 with the same limits as for VotageATT1.
        /// </summary>
        private void VotageATT2_step_Click(object sender, RoutedEventArgs e)
        {
            inputbox dlg = new inputbox();
            dlg.messageinfo = "输入压控2衰减步进";
            dlg.defaultval = VotageATT2Step.ToString();
            while (true)
            {
                dlg.ShowDialog();
                string str = dlg.val;
                if (str != null)
                {
                    Regex regex = new Regex(@"^\d{1,5}$");//判断是否是整数
                    if (!regex.IsMatch(str.Trim()))
                    {
                        System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                    }
                    else
                    {
                        int VotageATT2StepTemp = 0;
                        VotageATT2StepTemp = Convert.ToInt32(str.Trim());
                        if (VotageATT2StepTemp >= 0 && VotageATT2StepTemp <= 65535)
                        {
                            VotageATT2Step = VotageATT2StepTemp; break;
                        }
                        else
                        {
                            System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                        }
                    }
                }
                else
                {
                    break;
                }
            }
        }
        /*-------------------------------------
        * 
        * 
        * 压控V3衰减设置部分
        * 输入调节等
        * 
        * 
        * 
        * 
        * -----------------------------------------------*/
        private void VotageATT3_LostFocus(object sender, RoutedEventArgs e)
        {
            // The VotageATT3 value lands in bytes 8 and 9, the first value after the four zero
            // bytes.
            if (Get_VotageATT3Val() >= 0 && Get_VotageATT3Val() <= 65535)
            {
                VotageATT3Val = Get_VotageATT3Val();
                VotageATT3.Text = VotageATT3Val.ToString();
                SET_VotageATTVal();
            }
            else
            {
                System.Windows.MessageBox.Show("衰减范围不正确,请重新输入");
            }
        }

        /// <summary>
        /// Same parsing and -1 failure value as the other VotageATT boxes.
        /// </summary>
        private int Get_VotageATT3Val()
        {
            Regex regex = new Regex(@"^\d{1,5}$");//判断是否是整数
            if (regex.IsMatch(VotageATT3.Text.Trim()))
            {
                return Convert.ToInt32(VotageATT3.Text.Trim());
            }
            else
            {
                System.Windows.MessageBox.Show("检测到非法输入");
            }
            return -1;
        }

        private void VotageATT3_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (Get_VotageATT3Val() + VotageATT3Step * (e.Delta / 120) <= 65535 && Get_VotageATT3Val() + VotageATT3Step * (e.Delta / 120) >= 0)
            {
                VotageATT3Val = Get_VotageATT3Val() + VotageATT3Step * (e.Delta / 120);
                VotageATT3.Text = VotageATT3Val.ToString();

                SET_VotageATTVal();
            }
        }

        private void VotageATT3_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            // The parse check runs before the key is inspected, so any key in a box with bad text
            // shows a message.
            if (Get_VotageATT3Val() == -1) return;
            if (e.Key == Key.Up)
            {
                if (Get_VotageATT3Val() + VotageATT3Step <= 65535)
                {
                    VotageATT3Val = VotageATT3Step + Get_VotageATT3Val();
                    VotageATT3.Text = VotageATT3Val.ToString();
                    SET_VotageATTVal();
                }
                else
                {
                    System.Windows.MessageBox.Show("无法增加衰减");
                }
            }
            if (e.Key == Key.Down)
            {
                if (Get_VotageATT3Val() - VotageATT3Step >= 0)
                {
                    VotageATT3Val = Get_VotageATT3Val() - VotageATT3Step;
                    VotageATT3.Text = VotageATT3Val.ToString();
                    SET_VotageATTVal();
                }
                else
                {
                    System.Windows.MessageBox.Show("无法减小衰减");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (Get_VotageATT3Val() >= 0 && Get_VotageATT3Val() <= 65535)
                {
                    VotageATT3Val = Get_VotageATT3Val();
                    VotageATT3.Text = VotageATT3Val.ToString();
                    SET_VotageATTVal();
                }
                else
                {
                    System.Windows.MessageBox.Show("衰减范围不正确,请重新输入");
                }
            }
        }

        /// <summary>
        /// Step dialog for VotageATT3, with the pattern allowing up to 99999 and the range keeping
        /// 0..65535.
        /// </summary>
        private void VotageATT3_step_Click(object sender, RoutedEventArgs e)
        {
            inputbox dlg = new inputbox();
            dlg.messageinfo = "输入压控3衰减步进";
            dlg.defaultval = VotageATT3Step.ToString();
            while (true)
            {
                dlg.ShowDialog();
                string str = dlg.val;
                if (str != null)
                {
                    Regex regex = new Regex(@"^\d{1,5}$");//判断是否是整数
                    if (!regex.IsMatch(str.Trim()))
                    {
                        System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                    }
                    else
                    {
                        int VotageATT3StepTemp = 0;
                        VotageATT3StepTemp = Convert.ToInt32(str.Trim());
                        if (VotageATT3StepTemp >= 0 && VotageATT3StepTemp <= 65535)
                        {
                            VotageATT3Step = VotageATT3StepTemp; break;
                        }
                        else
                        {
                            System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                        }
                    }

                }
                else
                {
                    break;
                }
            }
        }

        private void VotageATT3_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;
        }
        /*-------------------------------------
        * 
        * 
        * 压控V4衰减设置部分
        * 输入调节等
        * 
        * 
        * 
        * 
        * -----------------------------------------------*/
        private void VotageATT4_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;
        }

        /// <summary>
        /// Same parsing and -1 failure value, applied to the VotageATT4 box.
        /// </summary>
        private int Get_VotageATT4Val()
        {
            Regex regex = new Regex(@"^\d{1,5}$");//判断是否是整数
            if (regex.IsMatch(VotageATT4.Text.Trim()))
            {
                return Convert.ToInt32(VotageATT4.Text.Trim());
            }
            else
            {
                System.Windows.MessageBox.Show("检测到非法输入");
            }
            return -1;
        }

        /// <summary>
        /// The VotageATT4 value lands in bytes 10 and 11 of the combined message.
        /// </summary>
        private void VotageATT4_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Get_VotageATT4Val() >= 0 && Get_VotageATT4Val() <= 65535)
            {
                VotageATT4Val = Get_VotageATT4Val();
                VotageATT4.Text = VotageATT4Val.ToString();
                SET_VotageATTVal();
            }
            else
            {
                System.Windows.MessageBox.Show("衰减范围不正确,请重新输入");
            }
        }

        private void VotageATT4_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // A partial wheel delta below 120 gives no step and resends the present values.
            if (Get_VotageATT4Val() + VotageATT4Step * (e.Delta / 120) <= 65535 && Get_VotageATT4Val() + VotageATT4Step * (e.Delta / 120) >= 0)
            {
                VotageATT4Val = Get_VotageATT4Val() + VotageATT4Step * (e.Delta / 120);
                VotageATT4.Text = VotageATT4Val.ToString();
                SET_VotageATTVal();
            }
        }

        private void VotageATT4_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            if (Get_VotageATT4Val() == -1) return;
            if (e.Key == Key.Up)
            {
                if (Get_VotageATT4Val() + VotageATT4Step <= 65535)
                {
                    VotageATT4Val = VotageATT4Step + Get_VotageATT4Val();
                    VotageATT4.Text = VotageATT4Val.ToString();
                    SET_VotageATTVal();
                }
                else
                {
                    System.Windows.MessageBox.Show("无法增加衰减");
                }
            }
            if (e.Key == Key.Down)
            {
                if (Get_VotageATT4Val() - VotageATT4Step >= 0)
                {
                    VotageATT4Val = Get_VotageATT4Val() - VotageATT4Step;
                    VotageATT4.Text = VotageATT4Val.ToString();
                    SET_VotageATTVal();
                }
                else
                {
                    System.Windows.MessageBox.Show("无法减小衰减");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (Get_VotageATT4Val() >= 0 && Get_VotageATT4Val() <= 65535)
                {
                    VotageATT4Val = Get_VotageATT4Val();
                    VotageATT4.Text = VotageATT4Val.ToString();
                    SET_VotageATTVal();
                }
                else
                {
                    System.Windows.MessageBox.Show("衰减范围不正确,请重新输入");
                }
            }
        }

        /// <summary>
        /// Step dialog for VotageATT4 with the same limits as the other three.
        /// </summary>
        private void VotageATT4_step_Click(object sender, RoutedEventArgs e)
        {
            inputbox dlg = new inputbox();
            dlg.messageinfo = "输入压控4衰减步进";
            dlg.defaultval = VotageATT4Step.ToString();
            while (true)
            {
                dlg.ShowDialog();
                string str = dlg.val;
                if (str != null)
                {
                    Regex regex = new Regex(@"^\d{1,5}$");//判断是否是整数
                    if (!regex.IsMatch(str.Trim()))
                    {
                        System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                    }
                    else
                    {
                        int VotageATT4StepTemp = 0;
                        VotageATT4StepTemp = Convert.ToInt32(str.Trim());
                        if (VotageATT4StepTemp >= 0 && VotageATT4StepTemp <= 65535)
                        {
                            VotageATT4Step = VotageATT4StepTemp; break;
                        }
                        else
                        {
                            System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                        }
                    }
                }
                else
                {
                    break;
                }
            }
        }

        
        /*-------------------------------------
 * 
 * 
 * 
 * 将先选项设置到设备
 * 
 * 
 * 
 * 
 * -----------------------------------------------*/
        private void setrefer()
        {
            // Sends CFREQ_Select's index as a one-byte payload in a six-byte message, with the XOR
            // of bytes 0..4 at byte 5.
            sendbuf[2] = 0x81;
            sendbuf[3] = 1;
            byte checkval = 0;
            // A -1 index, meaning nothing is selected, is sent as 0xFF by the byte cast.
            sendbuf[4] = (byte)(CFREQ_Select.SelectedIndex);
            checkval ^= sendbuf[4];
            checkval ^= sendbuf[3];
            checkval ^= sendbuf[2];
            checkval ^= sendbuf[1];
            checkval ^= sendbuf[0];
            sendbuf[5] = checkval;
            if (com.IsOpen)
            {
                com.Write(sendbuf, 0, 6);
                packagenumVal++;
                packagenum.Text = packagenumVal.ToString();
            }
        }

        /// <summary>
        /// A selection change is sent at once. While the port is closed nothing is written and the
        /// counter stays put.
        /// </summary>
        private void CFREQ_Select_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            setrefer();
        }
        /// <summary>
        /// Same six-byte layout as setrefer, with its own byte 2 value and REFER_Select's index as
        /// the payload.
        /// </summary>
        private void setchannel()
        {
            sendbuf[2] = 0x08;
            sendbuf[3] = 1;
            byte checkval = 0;
            sendbuf[4] = (byte)(REFER_Select.SelectedIndex);
            checkval ^= sendbuf[4];
            checkval ^= sendbuf[3];
            checkval ^= sendbuf[2];
            checkval ^= sendbuf[1];
            checkval ^= sendbuf[0];
            sendbuf[5] = checkval;
            if (com.IsOpen)
            {
                com.Write(sendbuf, 0, 6);
                packagenumVal++;
                packagenum.Text = packagenumVal.ToString();
            }
        }

        private void REFER_Select_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            setchannel();
        }

        /// <summary>
        /// Resends the current settings in a fixed order. First the frequency and amplitude pair
        /// followed by FREQ_Select, then REFER_Select, then CFREQ_Select. Values come from the
        /// fields, not from unapplied box text, and the first call alone takes at least 100 ms
        /// because of its pause.
        /// </summary>
        private void SETparameter_Click(object sender, RoutedEventArgs e)
        {
            setCenterFreq_FREQATTL();
            setchannel();
            setrefer();

        }

        /// <summary>
        /// Resends ATTVal, then the four VotageATT values, from their fields.
        /// </summary>
        private void ATTparameter_Click(object sender, RoutedEventArgs e)
        {
            SET_ATT_Val(ATTVal);
            SET_VotageATTVal();

        }


        /// <summary>
        /// Toggles Window12. The field is the only record of whether it is open, so it is cleared
        /// after Close and a new window is created on the next click.
        /// </summary>
        private void BinSPectrumFREQ_Click(object sender, RoutedEventArgs e)
        {
            if (spectrum != null)
            {
                spectrum.Close();
                spectrum = null;
            }
            else
            {
                spectrum = new Window12();
                spectrum.Show();
            }
        }

        //查询硬件类型
        public enum HardwareEnum
        {
            // 硬件
            Win32_Processor, // CPU 处理器
            Win32_PhysicalMemory, // 物理内存条
            Win32_Keyboard, // 键盘
            Win32_PointingDevice, // 点输入设备，包括鼠标。
            Win32_FloppyDrive, // 软盘驱动器
            Win32_DiskDrive, // 硬盘驱动器
            Win32_CDROMDrive, // 光盘驱动器
            Win32_BaseBoard, // 主板
            Win32_BIOS, // BIOS 芯片
            Win32_ParallelPort, // 并口
            Win32_SerialPort, // 串口
            Win32_SerialPortConfiguration, // 串口配置
            Win32_SoundDevice, // 多媒体设置，一般指声卡。
            Win32_SystemSlot, // 主板插槽 (ISA & PCI & AGP)
            Win32_USBController, // USB 控制器
            Win32_NetworkAdapter, // 网络适配器
            Win32_NetworkAdapterConfiguration, // 网络适配器设置
            Win32_Printer, // 打印机
            Win32_PrinterConfiguration, // 打印机设置
            Win32_PrintJob, // 打印机任务
            Win32_TCPIPPrinterPort, // 打印机端口
            Win32_POTSModem, // MODEM
            Win32_POTSModemToSerialPort, // MODEM 端口
            Win32_DesktopMonitor, // 显示器
            Win32_DisplayConfiguration, // 显卡
            Win32_DisplayControllerConfiguration, // 显卡设置
            Win32_VideoController, // 显卡细节。
            Win32_VideoSettings, // 显卡支持的显示模式。
            // 操作系统
            Win32_TimeZone, // 时区
            Win32_SystemDriver, // 驱动程序
            Win32_DiskPartition, // 磁盘分区
            Win32_LogicalDisk, // 逻辑磁盘
            Win32_LogicalDiskToPartition, // 逻辑磁盘所在分区及始末位置。
            Win32_LogicalMemoryConfiguration, // 逻辑内存配置
            Win32_PageFile, // 系统页文件信息
            Win32_PageFileSetting, // 页文件设置
            Win32_BootConfiguration, // 系统启动配置
            Win32_ComputerSystem, // 计算机信息简要
            Win32_OperatingSystem, // 操作系统信息
            Win32_StartupCommand, // 系统自动启动程序
            Win32_Service, // 系统安装的服务
            Win32_Group, // 系统管理组
            Win32_GroupUser, // 系统组帐号
            Win32_UserAccount, // 用户帐号
            Win32_Process, // 系统进程
            Win32_Thread, // 系统线程
            Win32_Share, // 共享
            Win32_NetworkClient, // 已安装的网络客户端
            Win32_NetworkProtocol, // 已安装的网络协议
            /// <summary>
            /// The searcher field builds its WMI query from this member's name, "select * from
            /// Win32_PnPEntity", since ToString returns the name.
            /// </summary>
            Win32_PnPEntity //all device
        }

        /// <summary>
        /// Environment.Exit ends the whole process, not just this window. That includes Window4,
        /// any spectrum window and any search or receive thread still running.
        /// </summary>
        private void Window_Closing()
        {
            System.Environment.Exit(0);
        }

        /// <summary>
        /// Loaded comes after the window has its handle, so the hook can be attached here.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            win_SourceInitialized();
        }


        /// <summary>
        /// Units for showing and parsing the frequency; the value itself stays in Hz.
        /// </summary>
        enum FREQUNIT
        {
            Hz,
            KHz,
            MHz,
            GHz
        }

        /// <summary>
        /// Closing handler. It never sets e.Cancel and ends the process through Window_Closing.
        /// </summary>
        private void Window_Closing_1(object sender, CancelEventArgs e)
        {
            Window_Closing();
        }

 
    }
}
