/*
 * Drives a serial-connected device from a WPF window: it lists serial ports, lets the user open
 * one at 115200 baud, and turns edits in four frequency boxes, two power boxes, check boxes and
 * selectors into short command frames written to that port. Each frequency box keeps its own value
 * in Hz, display unit and step. Typing Enter, leaving the box, arrow keys and the mouse wheel all
 * parse the box, check a per-box range, store the value, redisplay it and send a frame. Every
 * frame is built in the one shared sendbuf array as a fixed two-byte start, a command byte, a
 * payload count, the payload and an XOR checksum. A window-message hook starts a worker thread
 * that queries WMI for Plug and Play entries named "USB Serial Port"; synchronous dispatcher calls
 * then show the CircleLoading spinner, refresh the port list, open the last such port if none is
 * open, and hide the spinner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.IO.Ports;
using System.Text;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Effects;
using System.Management;

namespace freqset
{
    public partial class Window9 : Window
    {
        #region CPU、主板、硬盘、网卡和显卡序列号的获取

        /// <summary>
        /// 从硬件获取数据
        /// </summary>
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

            //操作系统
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
            /// Each member name equals a WMI class name, so ToString() on a member yields the class
            /// name; this member supplies the "select * from" query used by the searcher field
            /// below.
            /// </summary>
            Win32_PnPEntity       //all device

        }

        /// <summary>
        /// Parameterless delegate that the worker thread hands to Dispatcher.Invoke, so busynow,
        /// Refreshcombox and freenow run on the UI thread that owns the controls and the spinner
        /// timer they touch.
        /// </summary>
        public delegate void MYinvoke();
        public delegate void MYinvoke2(string s);
        /// <summary>
        /// Names of matching device entries found by the latest scan; written on the worker thread
        /// and read by Refreshcombox on the UI thread, with the synchronous Invoke ensuring all
        /// writes finish before the read.
        /// </summary>
        List<string> commboxbuffer = new List<string>();
        List<string> comlist = new List<string>();
        /// <summary>
        /// Result of the previous WMI query, kept only so the next scan can dispose it before
        /// replacing it.
        /// </summary>
        ManagementObjectCollection hardInfos;
        /// <summary>
        /// Reassigned step by step inside Getdeviceinfo; holds whichever UI method the next
        /// Dispatcher.Invoke runs.
        /// </summary>
        MYinvoke mYinvoke;
        
        
        /// <summary>
        /// Spinner drawn on the Loading canvas; started before and stopped after each device scan.
        /// </summary>
        CircleLoading  busy;
        /// <summary>
        /// Worker thread of the current or most recent scan; WindowProc reads its state so scans
        /// never overlap.
        /// </summary>
        Thread searchhandle;
        /// <summary>
        /// Text box most recently right-clicked, set by the PreviewMouseRightButtonDown handlers;
        /// every context-menu action works on it, so one of those handlers must have run before a
        /// menu item is clicked.
        /// </summary>
        TextBox textBox;

        public Window9()
        {
            // Must run first, because com_init and InitMenuContext read controls that
            // InitializeComponent creates.
            InitializeComponent();
            // com_init returns false when the system reports no serial ports, leaving the list
            // empty; only when ports exist is the first one selected.
            if (com_init())
            {
                com_chose.SelectedIndex = 0;
            }

            // Builds the shared context menu once and attaches it to the six value boxes.
            InitMenuContext();
             // The spinner is built on the Loading canvas and hidden right away, so it appears
             // only while a scan runs.
             busy = new CircleLoading(Loading);
            busy.StopDecorator();
        }

        /// <summary>
        /// 监听Windows消息
        /// </summary>
        private void win_SourceInitialized()
        {
            // FromVisual yields an HwndSource only once the window has a native handle;
            // Window_Loaded calls this after that point, and a null source simply leaves the hook
            // uninstalled.
            var source = PresentationSource.FromVisual(this) as System.Windows.Interop.HwndSource;
            if (source != null)
            {
                // The hook sees every message sent to the window before WPF handles it.
                source.AddHook(WindowProc);
            }
        }

        /// <summary>
        /// 接收windows消息事件
        /// </summary>
        private IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Message number 537 triggers a device rescan; every other message passes through
            // without action.
            if (msg == 537)
            {
                // A new scan starts only when no thread exists yet or the previous one has reached
                // Stopped; while a scan runs or sits in its one-second sleep, more messages are
                // ignored, so a burst of them yields a single scan.
                if (searchhandle != null)
                {
                    if (searchhandle.ThreadState == ThreadState.Stopped)
                    {
                        searchhandle = new Thread(this.Getdeviceinfo);
                        searchhandle.Start();
                    }
                }
                else
                {
                    searchhandle = new Thread(this.Getdeviceinfo);
                    searchhandle.Start();
                }



            }
            return lParam;
        }
        /// <summary>
        /// Built once as "select * from Win32_PnPEntity" and reused by every scan; each Get call
        /// runs the query afresh.
        /// </summary>
        ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from " + HardwareEnum.Win32_PnPEntity.ToString());

        /// <summary>
        /// Runs on a worker thread: show spinner, wait one second, query WMI, keep names containing
        /// "USB Serial Port", refresh the port list, hide spinner. Each Dispatcher.Invoke blocks
        /// until the UI thread has run the call, so these UI steps happen strictly in this order.
        /// </summary>
        private void Getdeviceinfo()
        {

            mYinvoke = new MYinvoke(busynow);
            // Blocks until busynow has run, so the spinner is already visible during the
            // one-second wait below.
            Dispatcher.Invoke(mYinvoke, new object[] { });
            // The pause happens on the worker thread after the spinner is shown and before the
            // query, so the UI stays responsive and the query sees the device list as it stands a
            // second after the message.
            Thread.Sleep(1000);
            // Disposing before Get matters because the assignment below drops the only reference
            // to the old collection.
            if (hardInfos != null) hardInfos.Dispose();//释放上一次查询的结果
            hardInfos = searcher.Get();
            // Cleared each scan, so the buffer holds only names from this query and Refreshcombox
            // never sees stale entries.
            commboxbuffer.Clear();
            foreach (var hardInfo in hardInfos)
            {
                // Entries whose Name property has no value are skipped without being added.
                var nm = hardInfo.Properties["Name"].Value;
                if (nm != null)
                {
                    var name = nm.ToString();
                    // String.Contains is an ordinal, case-sensitive match: "USB Serial Port
                    // (COM7)" is kept, "usb serial port (COM7)" is not.
                    if (name.Contains("USB Serial Port"))
                    {
                        commboxbuffer.Add(name);
                    }
                }
                mYinvoke = new MYinvoke(Refreshcombox);
                // Each management object is disposed as soon as its Name has been read.
                hardInfo.Dispose();
            }

            Dispatcher.Invoke(mYinvoke, new object[] { });//更新一次串口 在end之前，用的是beginblvoke异步执行 这个会导致freenow先执行 导致串口没有更新
            
            mYinvoke = new MYinvoke(freenow);
            Dispatcher.Invoke(mYinvoke, new object[] { });



        }
        /// <summary>
        /// Runs on the UI thread through Invoke, since the spinner's canvas and DispatcherTimer
        /// belong to that thread.
        /// </summary>
        private void busynow()
        {
            busy.StartDecorator();
        }
        /// <summary>
        /// Hides the spinner and stops its timer; called last in a scan, after Refreshcombox has
        /// finished.
        /// </summary>
        private void freenow()
        {
            busy.StopDecorator();
        }

        /// <summary>
        /// Runs on the UI thread after each scan: resets the port list and button when no port is
        /// open, then tries to open the port named in the last matching device entry.
        /// </summary>
        private void Refreshcombox()
        {
            // While a port is open, the list and button are left untouched so the connected state
            // survives a rescan.
            if (!com.IsOpen)  //未打开 初始化串口
            {
                com_init();
                com_conect.Content = "连接";
                com_conect.Background = new SolidColorBrush(Color.FromRgb(51, 51, 51));
            }


            // No matching device leaves the port state as it is.
            if (commboxbuffer.Count < 1)
            {

            }
            else
            {
                // Takes the last matching name and splits on parentheses, dropping empty pieces:
                // "USB Serial Port (COM7)" gives ["USB Serial Port ", "COM7"], so buf[1] is the
                // port name; a name without parentheses gives one piece and fails the Length
                // check.
                string[] buf = commboxbuffer[commboxbuffer.Count - 1].Split(new string[] { "(", ")" }, StringSplitOptions.RemoveEmptyEntries);
                if (buf != null)
                    if (buf.Length >= 2)
                    {
                        // Auto-connect happens only when nothing is open yet.
                        if (!com.IsOpen)
                        {
                            // Accepts COM followed by one or two digits: "COM3" and "COM12" pass,
                            // "COM100" fails and ends the method after a message.
                            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^COM\d{1,2}$");
                            if (!regex.IsMatch(buf[1]))
                            {
                                MessageBox.Show("errol");
                                return;
                            }
                            int i = 0;
                            // The port must also appear in com_chose, which com_init just rebuilt
                            // from the system port names; if it is absent no item matches and
                            // nothing is opened.
                            foreach (string s in com_chose.Items)
                            {
                                if (s == buf[1])
                                {

                                    com_chose.SelectedIndex = i;
                                    // Remembering the index lets com_chose_MouseLeave restore this
                                    // entry while the port stays open.
                                    lastindex = i;

                                    try
                                    {
                                        // Settings are 115200 baud, one stop bit and no parity;
                                        // DataBits is not set here and keeps the SerialPort
                                        // instance's current value.
                                        com.PortName = buf[1];
                                        com.StopBits = StopBits.One;
                                        com.BaudRate = 115200;

                                        com.Parity = Parity.None;
                                        com.BaudRate = 115200;

                                        // Open throws when the port is busy or gone; the catch
                                        // shows a message and returns before the button is
                                        // updated.
                                        com.Open();
                                    }

                                    catch
                                    {
                                        MessageBox.Show("The port is occupied", "Warning");
                                        return;
                                    }

                                    // Same connected label and blue background as a manual connect
                                    // in com_conect_Click.
                                    com_conect.Content = "已连接";
                                    com_conect.Background = new SolidColorBrush(Color.FromRgb(72, 118, 255));
                                }
                                i++;
                            }
                        }
                    }
            }

        }

        #endregion


        #region com
        /// <summary>
        /// The single port shared by every frame sender; each sender writes only while IsOpen, so
        /// with no open port frames are dropped while stored values and displays still update.
        /// </summary>
        SerialPort com = new SerialPort();
        /// <summary>
        /// Combo index of the port that was opened; used to restore the selection while connected.
        /// </summary>
        int lastindex = 0;
        /// <summary>
        /// Rebuilds com_chose from the system port names and keeps the previously selected port
        /// selected when it is still present. Returns false when no ports exist, otherwise true.
        /// </summary>
        bool com_init()
        {
            string[] ports = SerialPort.GetPortNames();
            // Read before Clear, because clearing the items also clears the selection.
            object last = com_chose.SelectedItem;
            com_chose.Items.Clear();
            // With no ports the list stays empty and nothing is selected.
            if (ports.Length == 0)
                return false;
            foreach (string port in ports)
            {
                com_chose.Items.Add(port);
            }
            //刷新后仍选中原来的串口
            com_chose.SelectedIndex = Math.Max(0, com_chose.Items.IndexOf(last));
            return true;
        }
        private void com_chose_MouseEnter(object sender, MouseEventArgs e)
        {
             // The list is refreshed on hover only while closed, so it never changes underneath an
             // open port.
             if (!com.IsOpen)
            { 
                com_init();
            }
        }
        private void com_chose_MouseLeave(object sender, MouseEventArgs e)
        {
            // While connected, leaving the list snaps it back to lastindex, undoing any selection
            // made without reconnecting.
            if (com.IsOpen)
                com_chose.SelectedIndex = lastindex;
        }

        /// <summary>
        /// Toggles the connection: closes an open port and resets the button, or opens the selected
        /// port with 115200 baud, 8 data bits, one stop bit and no parity.
        /// </summary>
        private void com_conect_Click(object sender, RoutedEventArgs e)
        {

            if (com.IsOpen)
            {
                com.Close();
                com_conect.Content = "连接";
                // Dark grey marks the disconnected state; blue marks connected.
                com_conect.Background = new SolidColorBrush(Color.FromRgb(51, 51, 51));
            }
            else
            {
                try
                {
                    // With an empty list SelectedItem is null and ToString throws; that exception
                    // lands in the catch below like a failed Open and shows its text.
                    com.PortName = com_chose.SelectedItem.ToString();
                    com.StopBits = StopBits.One;
                    com.BaudRate = 115200;

                    com.Parity = Parity.None;
                    com.DataBits = 8;
                    com.Open();
                    lastindex = com_chose.SelectedIndex;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Errol:\r\n" + ex.ToString(), "Errol");
                }
                // The button and lastindex change only if Open succeeded; after a caught failure
                // the state stays disconnected.
                if (com.IsOpen)
                {
                    lastindex = com_chose.SelectedIndex;
                    com_conect.Content = "已连接";
                    com_conect.Background = new SolidColorBrush(Color.FromRgb(72, 118, 255));
                }
            }
        }

        #endregion

        #region 右键显示菜单

        /// <summary>
        /// A single menu instance is attached to six boxes; its actions use the textBox field
        /// rather than the menu's own placement target.
        /// </summary>
        ContextMenu contextMenu = new ContextMenu();
        ContextMenu contextMenusp1 = new ContextMenu();
        MenuItem menuItemcopy = new MenuItem();
        MenuItem menuItemCut = new MenuItem();
        MenuItem menuItemPaste = new MenuItem();
        MenuItem menuItemStep = new MenuItem();
        /// <summary>
        /// 上下文初始化
        /// </summary>

        void InitMenuContext()
        {
            // The style comes from the window's resources and is shared by all four items;
            // FindResource throws if the key is missing, and "as" gives null if the resource is
            // not a Style.
            Style s = this.FindResource("MenuItemControlTemplate1") as Style;
            contextMenu.Margin = new Thickness(0);
            contextMenu.BorderThickness = new Thickness(0);
            contextMenu.Padding = new Thickness(0);

            menuItemCut.Margin = new Thickness(0);
            menuItemCut.BorderThickness = new Thickness(0);
            menuItemCut.Padding = new Thickness(0);
            menuItemCut.IsCheckable = false;
            menuItemCut.Foreground = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff));
            menuItemCut.Background = new SolidColorBrush(Color.FromRgb(51, 51, 51));
            menuItemCut.FontSize = 20;
            menuItemCut.Style = s;
            menuItemCut.Header = "Cut       CTRL+X";
            // Items are added in display order: Cut, Copy, Paste, then the step entry.
            contextMenu.Items.Add(menuItemCut);

            // Handlers are attached here and the constructor is this method's only caller, so each
            // fires once per click.
            menuItemCut.Click += MenuItemCut_Click;
            menuItemcopy.Foreground = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff));
            menuItemcopy.Background = new SolidColorBrush(Color.FromRgb(51, 51, 51));
            menuItemcopy.FontSize = 20;
            menuItemcopy.Margin = new Thickness(0);
            menuItemcopy.BorderThickness = new Thickness(0);
            menuItemcopy.Padding = new Thickness(0);
            menuItemcopy.IsCheckable = false;
            menuItemcopy.Style = s;
            menuItemcopy.Header = "Copy     CTRL+C";
            contextMenu.Items.Add(menuItemcopy);
            menuItemcopy.Click += MenuItemcopy_Click;
            menuItemPaste.Foreground = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff));
            menuItemPaste.Background = new SolidColorBrush(Color.FromRgb(51, 51, 51));
            menuItemPaste.FontSize = 20;
            menuItemPaste.Margin = new Thickness(0);
            menuItemPaste.BorderThickness = new Thickness(0);
            menuItemPaste.Padding = new Thickness(0);
            menuItemPaste.IsCheckable = false;
            menuItemPaste.Style = s;
            menuItemPaste.Header = "Paste    CTRL+V";
            contextMenu.Items.Add(menuItemPaste);
            menuItemPaste.Click += MenuItemPaste_Click;
            menuItemStep.Foreground = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff));
            menuItemStep.Background = new SolidColorBrush(Color.FromRgb(51, 51, 51));
            menuItemStep.FontSize = 20;
            menuItemStep.Margin = new Thickness(0);
            menuItemStep.BorderThickness = new Thickness(0);
            menuItemStep.Padding = new Thickness(0);
            menuItemStep.IsCheckable = false;
            menuItemStep.Style = s;
            menuItemStep.Header = "Setp Set";
            contextMenu.Items.Add(menuItemStep);
            menuItemStep.Click += MenuItemStep_Click;

            // Each of these boxes also has a right-click handler that stores it in textBox, so the
            // shared menu always acts on the box just right-clicked.
            frequency.ContextMenu = contextMenu;
            CHfrequency.ContextMenu = contextMenu;
            TXfrequency.ContextMenu = contextMenu;
            TXCHfrequency.ContextMenu = contextMenu;
            MYPower_Ctr.ContextMenu = contextMenu;
            TXMYPower_Ctr.ContextMenu = contextMenu;

        }


        /// <summary>
        /// Opens the step dialog that matches the Tag of the right-clicked box.
        /// </summary>
        private void MenuItemStep_Click(object sender, RoutedEventArgs e)
        {
          

            // Tag 0 is the plain frequency box, 1 CH, 2 the power box, 3 TX, 4 TXCH, 5 the TX
            // power box; any other number shows a message, and a non-numeric Tag makes
            // Convert.ToInt16 throw.
            switch (Convert.ToInt16(textBox.Tag.ToString()))
            {
                case 0:
                    setfrequencystep();
                    break;
                case 1:
                    CHsetfrequencystep();
                    break;
                case 2:
                    MYPower_Ctr_step_Set();
                    break;
                case 3:
                    TXsetfrequencystep();
                    break;
                case 4:
                    TXCHsetfrequencystep();
                    break;
                case 5:
                    TXMYPower_Ctr_step_Set();
                    break;
                default:
                    MessageBox.Show("这个框框不支持改变步进哦！");
                    break;
            }




        }
        /// <summary>
        /// Inserts the clipboard text at the caret without replacing any selection. Example: text
        /// "2400" with the caret at 2 and "5" on the clipboard becomes "24500", with the caret
        /// moved to 3, just after the pasted text.
        /// </summary>
        private void MenuItemPaste_Click(object sender, RoutedEventArgs e)
        {
            string str = textBox.Text;
            int i = this.textBox.SelectionStart;
            string past = Clipboard.GetText();

            // Assigning Text resets the caret, which is why SelectionStart is set again on the
            // next line.
            textBox.Text = str.Insert(i, past);//将字符串插入
            textBox.SelectionStart = i + past.Length;

        }
        /// <summary>
        /// Copies only a non-empty selection; an empty selection leaves the clipboard unchanged.
        /// </summary>
        private void MenuItemcopy_Click(object sender, RoutedEventArgs e)
        {

            if (textBox.SelectedText.Length != 0)
            {
                Clipboard.SetDataObject(textBox.SelectedText);

            }
        }


        /// <summary>
        /// Example: text "24500" with "5" selected at index 2 becomes "2400", and the caret returns
        /// to index 2.
        /// </summary>
        private void MenuItemCut_Click(object sender, RoutedEventArgs e)
        {
            if (textBox.SelectedText.Length != 0)
            {
                Clipboard.SetDataObject(textBox.SelectedText);
                int i = textBox.SelectionStart;
                textBox.Text = textBox.Text.Remove(i, textBox.SelectedText.Length);
                textBox.SelectionStart = i;
            }
        }

        #endregion


        #region 频率设置
        /// <summary>
        /// Display units for the frequency boxes; each is 1000 times the previous, so boxes convert
        /// between unit and Hz by 1, 1000, 1,000,000 or 1,000,000,000.
        /// </summary>
        enum FREQUNIT
        {
            Hz, KHz, MHz, GHz
        }
        /// <summary>
        /// Unit of the plain frequency box; it governs the display, how typed text is read back,
        /// and the step dialog's unit.
        /// </summary>
        FREQUNIT currten_FRQUnit = FREQUNIT.MHz;
        /// <summary>
        /// Stored in Hz as a double and starts at 10,000,000,000, which displays as 10000 under the
        /// MHz unit; the handlers only store values from 20,000,000 to 6,100,000,000.
        /// </summary>
        double Frequency = 10000000000;
        /// <summary>
        /// The product 2,000,000,000 is computed in int arithmetic and fits below the int maximum
        /// of 2,147,483,647; it becomes a double only after multiplying.
        /// </summary>
        double FrequencyStep = 1000000000 * 2;
        /// <summary>
        /// Shared frame buffer for every command. Bytes 0 and 1 are never rewritten, so each frame
        /// starts with them; each sender writes byte 2 (command), byte 3 (payload length), the
        /// payload from byte 4, and the XOR checksum right after it, then sends only up to that
        /// checksum, so older bytes further on are never transmitted.
        /// </summary>
        byte[] sendbuf = new byte[23] { 0xAA, 0x55, 0x01, 0x04, 0x01, 0x12, 0xA8, 0x80, 0, 0, 0, 0, 0, 0, 0xC5, 0, 0, 0, 0, 0, 0, 0, 0 };
        #region 接收部分
        #region 单频设置

        #region 频率
        /// <summary>
        /// Unit, value in Hz and step for the CH frequency box, with the same starting values as
        /// the plain box.
        /// </summary>
        FREQUNIT CHcurrten_FRQUnit = FREQUNIT.MHz;
        double CHFrequency = 10000000000;
        double CHFrequencyStep = 1000000000 * 2;

        /// <summary>
        /// Last accepted power value, always within -120 to 25 once set by a handler; it travels
        /// inside the CH frame together with CHFrequency.
        /// </summary>
        float MYPower_CtrVal = 0;
        /// <summary>
        /// Step used by the arrow keys and mouse wheel on the power box; set through
        /// MYPower_Ctr_step_Set within 0 to 120.
        /// </summary>
        float MYPower_CtrStep = 1;
        /// <summary>
        /// Records this box for the shared context menu; it runs on the right-button press, before
        /// the menu opens.
        /// </summary>
        private void frequency_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;

        }

        /// <summary>
        /// Unit menu items 4 to 7 select Hz, KHz, MHz and GHz in turn.
        /// </summary>
        private void MenuItem_Click_4(object sender, RoutedEventArgs e)
        {
            Frequency_Unit_Hz_Click(sender, e);//同时刷新单位和显示

        }

        private void MenuItem_Click_5(object sender, RoutedEventArgs e)
        {
            Frequency_Unit_KHz_Click(sender, e);//同时刷新单位和显示

        }

        private void MenuItem_Click_6(object sender, RoutedEventArgs e)
        {
            Frequency_Unit_MHz_Click(sender, e);//同时刷新单位和显示

        }

        private void MenuItem_Click_7(object sender, RoutedEventArgs e)
        {

            Frequency_Unit_GHz_Click(sender, e);//同时刷新单位和显示

        }
        /// <summary>
        /// Shows a dialog prefilled with the current step in the box's unit, and repeats until the
        /// input is valid or the dialog returns a null value. Example: a step of 2,000,000,000 Hz
        /// in MHz is offered as "2000"; entering "0.5" stores 500,000 Hz.
        /// </summary>
        private void setfrequencystep()
        {


            inputbox inputbox = new inputbox();
            switch (currten_FRQUnit)
            {
                case FREQUNIT.Hz:
                    inputbox.messageinfo = "Please input frequency step：HZ";
                    inputbox.defaultval = FrequencyStep.ToString();
                    break;
                case FREQUNIT.KHz:
                    inputbox.messageinfo = "Please input frequency step：KHZ";
                    inputbox.defaultval = (FrequencyStep / 1000).ToString();
                    break;
                case FREQUNIT.MHz:
                    inputbox.messageinfo = "Please input frequency step：MHZ";
                    inputbox.defaultval = (FrequencyStep / 1000000).ToString();
                    break;
                case FREQUNIT.GHz:
                    inputbox.messageinfo = "Please input frequency step：GHZ";
                    inputbox.defaultval = (FrequencyStep / 1000000000).ToString();
                    break;
                default:
                    break;
            }

            while (true)
            {
                inputbox.ShowDialog();
                string val = inputbox.val;
                if (val == null)
                {
                    return;
                }
                // Accepts digits, an optional point and more digits: "12", "12." and "12.5" pass;
                // ".5", "-1" and "1e3" fail and bring the dialog back.
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^\d+\.?\d*$");
                if (!regex.IsMatch(val.Trim()))
                {
                    MessageBox.Show("Please try again", "Errol");
                    continue;
                }
                double buf = 0;
                switch (currten_FRQUnit)
                {
                    case FREQUNIT.Hz:
                        buf = Convert.ToDouble(val.Trim());
                        break;
                    case FREQUNIT.KHz:
                        buf = Convert.ToDouble(val.Trim()) * 1000;
                        break;
                    case FREQUNIT.MHz:
                        buf = Convert.ToDouble(val.Trim()) * 1000000;
                        break;
                    case FREQUNIT.GHz:
                        buf = Convert.ToDouble(val.Trim()) * 1000000000;
                        break;
                    default:
                        break;
                }

                // Bounds are checked in Hz after unit conversion: "0" is refused, and "25" in GHz
                // (25,000,000,000 Hz) exceeds 20,000,000,000 and is refused.
                if (buf >= 0.1 && buf <= 20000000000)
                {
                    FrequencyStep = buf;
                    break;
                }
                MessageBox.Show("Please try again", "Errol");
            }
        }
        /// <summary>
        /// Changing the unit changes only how the stored Hz value is shown and read; Frequency
        /// itself stays the same. Example: 2,400,000,000 Hz shows as 2400 under MHz and 2.4 under
        /// GHz.
        /// </summary>
        private void Frequency_Unit_Hz_Click(object sender, RoutedEventArgs e)
        {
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
        /// Divides the stored Hz by the unit's factor and writes it back to the box with default
        /// double formatting.
        /// </summary>
        private void RefresFreqDisplay()
        {
            switch (currten_FRQUnit)
            {
                case FREQUNIT.Hz:
                    frequency.Text = Frequency.ToString();
                    break;
                case FREQUNIT.KHz:
                    frequency.Text = (Frequency / 1000).ToString();
                    break;
                case FREQUNIT.MHz:
                    frequency.Text = (Frequency / 1000000).ToString();
                    break;
                case FREQUNIT.GHz:
                    frequency.Text = (Frequency / 1000000000).ToString();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 获取输入框中的频率(Hz)
        /// </summary>
        /// <returns></returns>
        public double GetFrequency()
        {
            // Parses the box text and converts it to Hz with the current unit. Any failure shows a
            // message and returns 0, which callers treat as invalid; each call re-reads the text,
            // so handlers that call it several times parse it several times.
            double frequency1;
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^(\d)+(\.)?(\d)*$");
            // Same pattern as the step dialog: unsigned digits with an optional decimal part.
            if (!regex.IsMatch(frequency.Text.Trim()))
            {
                MessageBox.Show("输入数据不正确","错误");
                return 0;
            }
            try
            {
                frequency1 = Convert.ToDouble(frequency.Text.Trim());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Input Errol");
                return 0;
            }

            // Example: "2400" under MHz returns 2,400,000,000; "2.4" under GHz returns the same
            // value.
            switch (currten_FRQUnit)
            {
                case FREQUNIT.Hz:
                    return frequency1;
                case FREQUNIT.KHz:
                    return frequency1 * 1000;
                case FREQUNIT.MHz:
                    return frequency1 * 1000000;
                case FREQUNIT.GHz:
                    return frequency1 * 1000000000;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// 通过串口设置频率
        /// </summary>
        private void setCenterFreq_FREQATTL()
        {

            // Builds an 11-byte frame with command byte 0x90 and a six-byte frequency payload in
            // bytes 4 to 9.
            byte checksum = 0;
            // The ulong cast drops any fractional Hz (100000000.7 becomes 100000000); only the low
            // six bytes are sent, covering values up to 2^48 - 1.
            byte[] tmp = BitConverter.GetBytes((ulong)Frequency);
            sendbuf[2] = (int)0x90;
            sendbuf[3] = 0x06;
            // BitConverter follows the machine's byte order; on little-endian hosts tmp[0] is the
            // lowest byte, so bytes 4 to 9 carry the value most significant first. Example:
            // 100,000,000 Hz (0x05F5E100) is sent as 00 00 05 F5 E1 00.
            sendbuf[4] = tmp[5];
            sendbuf[5] = tmp[4];
            sendbuf[6] = tmp[3];
            sendbuf[7] = tmp[2];
            sendbuf[8] = tmp[1];
            sendbuf[9] = tmp[0];
            // The checksum is the XOR of bytes 0 to 9, stored in byte 10; the order of the XORs
            // does not change the result.
            checksum ^= sendbuf[9];
            checksum ^= sendbuf[8];
            checksum ^= sendbuf[7];
            checksum ^= sendbuf[6];
            checksum ^= sendbuf[5];
            checksum ^= sendbuf[4];
            checksum ^= sendbuf[3];
            checksum ^= sendbuf[2];
            checksum ^= sendbuf[1];
            checksum ^= sendbuf[0];
            sendbuf[10] = (byte)checksum;
            // With the port closed nothing is sent, but Frequency and the display have already
            // been updated by the caller.
            if (com.IsOpen)
            {

                // 11 bytes: two start bytes, command, count, six payload bytes, checksum.
                com.Write(sendbuf, 0, 11);

            }

        }
        /// <summary>
        /// 有关频率输入框的事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frequency_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the box accepts 20,000,000 to 6,100,000,000 Hz. Text that fails to parse
            // yields 0, so the range message follows GetFrequency's own message.
            if (GetFrequency() >= 20000000 && GetFrequency() <= 6100000000)
            {
                Frequency = GetFrequency();
                // Redisplaying rewrites the text in normalized form, e.g. "2400.0" becomes "2400".
                RefresFreqDisplay();
                setCenterFreq_FREQATTL();
            }
            else
            {

                MessageBox.Show("输入频率范围错误", "输入错误");
            }
        }

        /// <summary>
        /// Preview events fire for every key before the box applies it, so the value read is the
        /// text as it stood before this keystroke; invalid text returns 0 and ends handling.
        /// </summary>
        private void frequency_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (GetFrequency() == 0)
            {
                return;
            }
            if (e.Key == Key.Up)//加
            {
                // Example with the default 2,000,000,000 Hz step: 2,400,000,000 goes up to
                // 4,400,000,000; the next press would reach 6,400,000,000 and is refused with a
                // warning.
                if (GetFrequency() + FrequencyStep <= 6100000000)
                {
                    Frequency = FrequencyStep + GetFrequency();
                    RefresFreqDisplay();
                    setCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("不能在以当前步进增加了", "警告");
                }
            }
            if (e.Key == Key.Down)//减
            {
                // Example: 1,000,000,000 minus a 2,000,000,000 step would fall below 20,000,000
                // and is refused.
                if (GetFrequency() - FrequencyStep >= 20000000)
                {
                    Frequency = GetFrequency() - FrequencyStep;
                    RefresFreqDisplay();
                    setCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("不能在以当前步进减小了", "警告");
                }
            }
            // Enter commits the typed value with the same range as losing focus.
            if (e.Key == Key.Enter)
            {
                if (GetFrequency() >= 20000000 && GetFrequency() <= 6100000000)
                {
                    Frequency = GetFrequency();
                    RefresFreqDisplay();
                    setCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("输入频率范围错误", "输入错误");
                }
            }
        }

        /// <summary>
        /// Delta / 120 is integer division: one notch (120) moves one step, -240 moves two steps
        /// down, and a partial notch (60) gives 0, which re-sends the current value. Out-of-range
        /// results are ignored without any message.
        /// </summary>
        private void frequency_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (GetFrequency() + FrequencyStep * (e.Delta / 120) <= 6100000000 && GetFrequency() + FrequencyStep * (e.Delta / 120) >= 20000000)
            {
                Frequency = GetFrequency() + FrequencyStep * (e.Delta / 120);
                RefresFreqDisplay();
                setCenterFreq_FREQATTL();
            }
        }
        #endregion

        #region 衰减

        /// <summary>
        /// No separate power frame exists here: the power value is sent inside the CH frame along
        /// with the current CHFrequency.
        /// </summary>
        private void Set_MYPowerVal()
        {
            CHsetCenterFreq_FREQATTL();
        }
        #endregion
        #endregion

        #region 多频设置

        #region 频率

        /// <summary>
        /// Records this box for the shared context menu.
        /// </summary>
        private void CHfrequency_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;

        }

        /// <summary>
        /// Unit menu items 4 to 7 for the CH box select Hz, KHz, MHz and GHz in turn.
        /// </summary>
        private void CHMenuItem_Click_4(object sender, RoutedEventArgs e)
        {
            CHMenuItem_Hz_Click(sender, e);//同时刷新单位和显示

        }

        private void CHMenuItem_Click_5(object sender, RoutedEventArgs e)
        {
            CHMenuItem_KHz_Click(sender, e);//同时刷新单位和显示

        }

        private void CHMenuItem_Click_6(object sender, RoutedEventArgs e)
        {
            CHMenuItem_MHz_Click(sender, e);//同时刷新单位和显示

        }

        private void CHMenuItem_Click_7(object sender, RoutedEventArgs e)
        {


            CHMenuItem_GHz_Click(sender, e);//同时刷新单位和显示

        }

        /// <summary>
        /// Same dialog loop as setfrequencystep but reading and storing CHFrequencyStep in the CH
        /// box's unit, with the same 0.1 to 20,000,000,000 Hz bounds.
        /// </summary>
        private void CHsetfrequencystep()
        {


            inputbox inputbox = new inputbox();
            switch (CHcurrten_FRQUnit)
            {
                case FREQUNIT.Hz:
                    inputbox.messageinfo = "请输入频率步进：HZ";
                    inputbox.defaultval = CHFrequencyStep.ToString();
                    break;
                case FREQUNIT.KHz:
                    inputbox.messageinfo = "请输入频率步进：KHZ";
                    inputbox.defaultval = (CHFrequencyStep / 1000).ToString();
                    break;
                case FREQUNIT.MHz:
                    inputbox.messageinfo = "请输入频率步进：MHZ";
                    inputbox.defaultval = (CHFrequencyStep / 1000000).ToString();
                    break;
                case FREQUNIT.GHz:
                    inputbox.messageinfo = "请输入频率步进：GHZ";
                    inputbox.defaultval = (CHFrequencyStep / 1000000000).ToString();
                    break;
                default:
                    break;
            }

            while (true)
            {
                inputbox.ShowDialog();
                string val = inputbox.val;
                if (val == null)
                {
                    return;
                }
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^\d+\.?\d*$");
                if (!regex.IsMatch(val.Trim()))
                {
                    MessageBox.Show("输入错误请重试", "错误");
                    continue;
                }
                double buf = 0;
                switch (CHcurrten_FRQUnit)
                {
                    case FREQUNIT.Hz:
                        buf = Convert.ToDouble(val.Trim());
                        break;
                    case FREQUNIT.KHz:
                        buf = Convert.ToDouble(val.Trim()) * 1000;
                        break;
                    case FREQUNIT.MHz:
                        buf = Convert.ToDouble(val.Trim()) * 1000000;
                        break;
                    case FREQUNIT.GHz:
                        buf = Convert.ToDouble(val.Trim()) * 1000000000;
                        break;
                    default:
                        break;
                }

                if (buf >= 0.1 && buf <= 20000000000)
                {
                    CHFrequencyStep = buf;
                    break;
                }
                MessageBox.Show("输入范围错误", "错误");
            }
        }

        /// <summary>
        /// Changes only the CH box's unit and redisplays CHFrequency, which stays in Hz.
        /// </summary>
        private void CHMenuItem_Hz_Click(object sender, RoutedEventArgs e)
        {
            CHcurrten_FRQUnit = FREQUNIT.Hz;
            CHFrequency_Unit.Header = "Hz";
            CHRefresFreqDisplay();
        }

        private void CHMenuItem_KHz_Click(object sender, RoutedEventArgs e)
        {
            CHcurrten_FRQUnit = FREQUNIT.KHz;
            CHFrequency_Unit.Header = "KHz";
            CHRefresFreqDisplay();
        }

        private void CHMenuItem_MHz_Click(object sender, RoutedEventArgs e)
        {
            CHcurrten_FRQUnit = FREQUNIT.MHz;
            CHFrequency_Unit.Header = "MHz";
            CHRefresFreqDisplay();
        }

        private void CHMenuItem_GHz_Click(object sender, RoutedEventArgs e)
        {
            CHcurrten_FRQUnit = FREQUNIT.GHz;
            CHFrequency_Unit.Header = "GHz";
            CHRefresFreqDisplay();
        }

        /// <summary>
        /// Divides CHFrequency by the unit's factor and writes it to the CH box.
        /// </summary>
        private void CHRefresFreqDisplay()
        {
            switch (CHcurrten_FRQUnit)
            {
                case FREQUNIT.Hz:
                    CHfrequency.Text = CHFrequency.ToString();
                    break;
                case FREQUNIT.KHz:
                    CHfrequency.Text = (CHFrequency / 1000).ToString();
                    break;
                case FREQUNIT.MHz:
                    CHfrequency.Text = (CHFrequency / 1000000).ToString();
                    break;
                case FREQUNIT.GHz:
                    CHfrequency.Text = (CHFrequency / 1000000000).ToString();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 获取输入框中的频率(Hz)
        /// </summary>
        /// <returns></returns>
        public double CHGetFrequency()
        {
            // Same parsing as GetFrequency but for the CH box and its unit; returns 0 after a
            // message on any failure.
            double frequency1;
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^(\d)+(\.)?(\d)*$");
            if (!regex.IsMatch(CHfrequency.Text.Trim()))
            {
                MessageBox.Show("Please ensure frequency  input is correction", "Input Errol");
                return 0;
            }
            try
            {
                frequency1 = Convert.ToDouble(CHfrequency.Text.Trim());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Input Errol");
                return 0;
            }

            switch (CHcurrten_FRQUnit)
            {
                case FREQUNIT.Hz:
                    return frequency1;
                case FREQUNIT.KHz:
                    return frequency1 * 1000;
                case FREQUNIT.MHz:
                    return frequency1 * 1000000;
                case FREQUNIT.GHz:
                    return frequency1 * 1000000000;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// 通过串口设置频率
        /// </summary>
        private void CHsetCenterFreq_FREQATTL()
        {

            // Builds a 13-byte frame with command 0x91 and an eight-byte payload: six frequency
            // bytes from CHFrequency, then two power bytes.
            byte checksum = 0;
            byte[] tmp = BitConverter.GetBytes((ulong)CHFrequency);
            // The power is scaled by 10 and offset by 1500, then cast to ulong: -120 gives 300
            // (0x012C), 0 gives 1500 (0x05DC), -12.5 gives 1375, and 25 gives 1750 (0x06D6), so
            // the accepted range always fits in two bytes.
            byte[] tmp1 = BitConverter.GetBytes((ulong)(MYPower_CtrVal * 10 + 1500));

            sendbuf[2] = (int)0x91;
            sendbuf[3] = 0x08;
            // Same six-byte, most-significant-first frequency layout as setCenterFreq_FREQATTL.
            sendbuf[4] = tmp[5];
            sendbuf[5] = tmp[4];
            sendbuf[6] = tmp[3];
            sendbuf[7] = tmp[2];
            sendbuf[8] = tmp[1];
            sendbuf[9] = tmp[0];
            // High byte first: 1500 is sent as 0x05 then 0xDC.
            sendbuf[10] = tmp1[1];
            sendbuf[11] = tmp1[0];
            // XOR of bytes 0 to 11, stored in byte 12.
            checksum ^= sendbuf[11];
            checksum ^= sendbuf[10];
            checksum ^= sendbuf[9];
            checksum ^= sendbuf[8];
            checksum ^= sendbuf[7];
            checksum ^= sendbuf[6];
            checksum ^= sendbuf[5];
            checksum ^= sendbuf[4];
            checksum ^= sendbuf[3];
            checksum ^= sendbuf[2];
            checksum ^= sendbuf[1];
            checksum ^= sendbuf[0];
            sendbuf[12] = (byte)checksum;
            if (com.IsOpen)
            {

                // 13 bytes: two start bytes, command, count, eight payload bytes, checksum.
                com.Write(sendbuf, 0, 13);

            }

        }

        private void CHfrequency_LostFocus(object sender, RoutedEventArgs e)
        {
            // The CH box accepts 9,000 to 6,000,000,000 Hz.
            if (CHGetFrequency() >= 9000 && CHGetFrequency() <= 6000000000)
            {
                CHFrequency = CHGetFrequency();
                CHRefresFreqDisplay();
                CHsetCenterFreq_FREQATTL();
            }
            else
            {

                MessageBox.Show("Please ensure frequency  input is correction", "Input Errol");
            }
        }

        private void CHfrequency_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Invalid text returns 0 and stops handling; the value read is the text before this
            // key takes effect.
            if (CHGetFrequency() == 0)
            {
                return;
            }
            if (e.Key == Key.Up)//加
            {
                // Up is allowed while the result stays at or below 6,000,000,000 Hz.
                if (CHGetFrequency() + CHFrequencyStep <= 6000000000)
                {
                    CHFrequency = CHFrequencyStep + CHGetFrequency();
                    CHRefresFreqDisplay();
                    CHsetCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("can not Increase frequency,try change frequency step", "Warning");
                }
            }
            if (e.Key == Key.Down)//减
            {
                // Down is allowed while the result stays at or above 9,000 Hz.
                if (CHGetFrequency() - CHFrequencyStep >= 9000)
                {
                    CHFrequency = CHGetFrequency() - CHFrequencyStep;
                    CHRefresFreqDisplay();
                    CHsetCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("can not Decrease frequency,try change frequency step", "Warning");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (CHGetFrequency() >= 9000 && CHGetFrequency() <= 6000000000)
                {
                    CHFrequency = CHGetFrequency();
                    CHRefresFreqDisplay();
                    CHsetCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("input frequency is out of range");
                }
            }
        }

        private void CHfrequency_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Same whole-notch stepping as frequency_MouseWheel, with the CH bounds of 9,000 to
            // 6,000,000,000 Hz.
            if (CHGetFrequency() + CHFrequencyStep * (e.Delta / 120) <= 6000000000 && CHGetFrequency() + CHFrequencyStep * (e.Delta / 120) >= 9000)
            {
                CHFrequency = CHGetFrequency() + CHFrequencyStep * (e.Delta / 120);
                CHRefresFreqDisplay();
                CHsetCenterFreq_FREQATTL();
            }
        }
        #endregion
        #region 衰减

        /// <summary>
        /// Records the power box for the shared context menu.
        /// </summary>
        private void MYPower_Ctr_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;
        }

        /// <summary>
        /// Parses the power box; the pattern allows a leading minus ("-12.5" passes, "+3" and "1e2"
        /// fail). Invalid text shows a message and returns 65535, a value far above 25 that every
        /// range check refuses.
        /// </summary>
        private float Get_MYPower_CtrVal()
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^(-)?(\d)+(\.)?(\d)*$");

            if (!regex.IsMatch(MYPower_Ctr.Text.Trim()))
            {
                MessageBox.Show("检测到非法输入");
                return 65535;
            }

            return Convert.ToSingle(MYPower_Ctr.Text.Trim());

        }

        private void MYPower_Ctr_LostFocus(object sender, RoutedEventArgs e)
        {
            // Accepts -120 to 25 inclusive; the 65535 returned for invalid text falls outside the
            // range and leads to the range message.
            if (Get_MYPower_CtrVal() >= -120 && Get_MYPower_CtrVal() <= 25)
            {
                MYPower_CtrVal = Get_MYPower_CtrVal();
                // The text is rewritten from the stored float, so "-5.0" becomes "-5".
                MYPower_Ctr.Text = MYPower_CtrVal.ToString();
                Set_MYPowerVal();
            }
            else
            {

                MessageBox.Show("数据范围不正确,请重新输入");
            }
        }

        private void MYPower_Ctr_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Example with step 1: at -10, a two-notch scroll (Delta 240) gives -8 and sends it; a
            // result outside -120 to 25 is ignored.
            if (Get_MYPower_CtrVal() + MYPower_CtrStep * (e.Delta / 120) <= 25 && Get_MYPower_CtrVal() + MYPower_CtrStep * (e.Delta / 120) >= -120)
            {
                MYPower_CtrVal = Get_MYPower_CtrVal() + MYPower_CtrStep * (e.Delta / 120);
                MYPower_Ctr.Text = MYPower_CtrVal.ToString();
                Set_MYPowerVal();
            }
        }

        private void MYPower_Ctr_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The 65535 sentinel marks unparseable text; handling stops before any key is acted
            // on.
            if (Get_MYPower_CtrVal() == 65535)
            {
                return;
            }
            if (e.Key == Key.Up)//加
            {
                // Example: at 25 with step 1, Up would reach 26 and is refused.
                if (Get_MYPower_CtrVal() + MYPower_CtrStep <= 25)
                {
                    MYPower_CtrVal = MYPower_CtrStep + Get_MYPower_CtrVal();
                    MYPower_Ctr.Text = MYPower_CtrVal.ToString();
                    Set_MYPowerVal();
                }
                else
                {
                    MessageBox.Show("无法增加");
                }
            }
            if (e.Key == Key.Down)//减
            {
                if (Get_MYPower_CtrVal() - MYPower_CtrStep >= -120)
                {
                    MYPower_CtrVal = Get_MYPower_CtrVal() - MYPower_CtrStep;
                    MYPower_Ctr.Text = MYPower_CtrVal.ToString();
                    Set_MYPowerVal();
                }
                else
                {
                    MessageBox.Show("无法减小");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (Get_MYPower_CtrVal() >= -120 && Get_MYPower_CtrVal() <= 25)
                {
                    MYPower_CtrVal = Get_MYPower_CtrVal();
                    MYPower_Ctr.Text = MYPower_CtrVal.ToString();
                    Set_MYPowerVal();
                }
                else
                {
                    MessageBox.Show("数据范围不正确,请重新输入");
                }
            }
        }

        /// <summary>
        /// Step dialog for the power box: non-negative numbers from 0 to 120 are accepted; a step
        /// of 0 makes the keys and wheel re-send the same value. A null value from the dialog ends
        /// without change.
        /// </summary>
        private void MYPower_Ctr_step_Set()
        {
            inputbox inputbox = new inputbox();
            inputbox.messageinfo = "输入功率步进";
            inputbox.defaultval = MYPower_CtrStep.ToString();
            while (true)
            {
                inputbox.ShowDialog();
                string val = inputbox.val;
                if (val == null)
                {
                    return;
                }
                // No minus sign is allowed here, unlike the value pattern in Get_MYPower_CtrVal.
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^(\d)+(\.)?(\d)*$");
                if (!regex.IsMatch(val.Trim()))
                {
                    MessageBox.Show("检测到非法输入,请重新输入");
                    continue;
                }
                float buf = 0;
                buf = Convert.ToSingle(val.Trim());

                if (buf >= 0 && buf <= 120)
                {
                    MYPower_CtrStep = buf;
                    break;
                }
                MessageBox.Show("检测到非法输入,请重新输入");
            }

        }
        #endregion


        #endregion
        #endregion

        #region 发射部分
        #region 单频设置

        #region 频率

        /// <summary>
        /// Unit, value in Hz and step for the TX frequency box, with the same starting values as
        /// the other frequency boxes.
        /// </summary>
        FREQUNIT TXcurrten_FRQUnit = FREQUNIT.MHz;
        /// <summary>
        /// Set by the TX unit menu items together with the display unit; the step dialog reads
        /// TXcurrten_FRQUnit.
        /// </summary>
        FREQUNIT TXcurrten_FRQStepUnit = FREQUNIT.MHz;
        double TXFrequency = 10000000000;
        double TXFrequencyStep = 1000000000 * 2;
        /// <summary>
        /// Records the TX box for the shared context menu.
        /// </summary>
        private void TXfrequency_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;
        }

        /// <summary>
        /// The TX unit menu items set both TXcurrten_FRQStepUnit and the display unit.
        /// </summary>
        private void TXMenuItem_Click_4(object sender, RoutedEventArgs e)
        {
            TXcurrten_FRQStepUnit = FREQUNIT.Hz;
            TXMenuItem_Hz_Click(sender, e);//同时刷新单位和显示

        }

        private void TXMenuItem_Click_5(object sender, RoutedEventArgs e)
        {
            TXcurrten_FRQStepUnit = FREQUNIT.KHz;
            TXMenuItem_KHz_Click(sender, e);//同时刷新单位和显示

        }

        private void TXMenuItem_Click_6(object sender, RoutedEventArgs e)
        {
            TXcurrten_FRQStepUnit = FREQUNIT.MHz;
            TXMenuItem_MHz_Click(sender, e);//同时刷新单位和显示

        }

        private void TXMenuItem_Click_7(object sender, RoutedEventArgs e)
        {

            TXcurrten_FRQStepUnit = FREQUNIT.GHz;
            TXMenuItem_GHz_Click(sender, e);//同时刷新单位和显示

        }

        /// <summary>
        /// Same dialog loop as setfrequencystep, storing TXFrequencyStep, converted with the TX
        /// display unit and bounded to 0.1 to 20,000,000,000 Hz.
        /// </summary>
        private void TXsetfrequencystep()
        {


            inputbox inputbox = new inputbox();
            switch (TXcurrten_FRQUnit)
            {
                case FREQUNIT.Hz:
                    inputbox.messageinfo = "请输入频率步进：HZ";
                    inputbox.defaultval = TXFrequencyStep.ToString();
                    break;
                case FREQUNIT.KHz:
                    inputbox.messageinfo = "请输入频率步进：：KHZ";
                    inputbox.defaultval = (TXFrequencyStep / 1000).ToString();
                    break;
                case FREQUNIT.MHz:
                    inputbox.messageinfo = "请输入频率步进：MHZ";
                    inputbox.defaultval = (TXFrequencyStep / 1000000).ToString();
                    break;
                case FREQUNIT.GHz:
                    inputbox.messageinfo = "请输入频率步进：GHZ";
                    inputbox.defaultval = (TXFrequencyStep / 1000000000).ToString();
                    break;
                default:
                    break;
            }

            while (true)
            {
                inputbox.ShowDialog();
                string val = inputbox.val;
                if (val == null)
                {
                    return;
                }
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^\d+\.?\d*$");
                if (!regex.IsMatch(val.Trim()))
                {
                    MessageBox.Show("数据错误请重新输入", "错误");
                    continue;
                }
                double buf = 0;
                switch (TXcurrten_FRQUnit)
                {
                    case FREQUNIT.Hz:
                        buf = Convert.ToDouble(val.Trim());
                        break;
                    case FREQUNIT.KHz:
                        buf = Convert.ToDouble(val.Trim()) * 1000;
                        break;
                    case FREQUNIT.MHz:
                        buf = Convert.ToDouble(val.Trim()) * 1000000;
                        break;
                    case FREQUNIT.GHz:
                        buf = Convert.ToDouble(val.Trim()) * 1000000000;
                        break;
                    default:
                        break;
                }

                if (buf >= 0.1 && buf <= 20000000000)
                {
                    TXFrequencyStep = buf;
                    break;
                }
                MessageBox.Show("数据错误请重新输入", "错误");
            }
        }
        /// <summary>
        /// Changes only the TX box's unit and redisplays TXFrequency, which stays in Hz.
        /// </summary>
        private void TXMenuItem_Hz_Click(object sender, RoutedEventArgs e)
        {
            TXcurrten_FRQUnit = FREQUNIT.Hz;
            TXFrequency_Unit.Header = "Hz";
            TXRefresFreqDisplay();
        }

        private void TXMenuItem_KHz_Click(object sender, RoutedEventArgs e)
        {
            TXcurrten_FRQUnit = FREQUNIT.KHz;
            TXFrequency_Unit.Header = "KHz";
            TXRefresFreqDisplay();
        }

        private void TXMenuItem_MHz_Click(object sender, RoutedEventArgs e)
        {
            TXcurrten_FRQUnit = FREQUNIT.MHz;
            TXFrequency_Unit.Header = "MHz";
            TXRefresFreqDisplay();
        }

        private void TXMenuItem_GHz_Click(object sender, RoutedEventArgs e)
        {
            TXcurrten_FRQUnit = FREQUNIT.GHz;
            TXFrequency_Unit.Header = "GHz";
            TXRefresFreqDisplay();
        }
        private void TXRefresFreqDisplay()
        {
            switch (TXcurrten_FRQUnit)
            {
                case FREQUNIT.Hz:
                    TXfrequency.Text = TXFrequency.ToString();
                    break;
                case FREQUNIT.KHz:
                    TXfrequency.Text = (TXFrequency / 1000).ToString();
                    break;
                case FREQUNIT.MHz:
                    TXfrequency.Text = (TXFrequency / 1000000).ToString();
                    break;
                case FREQUNIT.GHz:
                    TXfrequency.Text = (TXFrequency / 1000000000).ToString();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 获取输入框中的频率(Hz)
        /// </summary>
        /// <returns></returns>
        public double TXGetFrequency()
        {
            // Same parsing as GetFrequency for the TX box; returns 0 after a message on any
            // failure.
            double frequency1;
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^(\d)+(\.)?(\d)*$");
            if (!regex.IsMatch(TXfrequency.Text.Trim()))
            {
                MessageBox.Show("Please ensure frequency  input is correction", "Input Errol");
                return 0;
            }
            try
            {
                frequency1 = Convert.ToDouble(TXfrequency.Text.Trim());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Input Errol");
                return 0;
            }

            switch (TXcurrten_FRQUnit)
            {
                case FREQUNIT.Hz:
                    return frequency1;
                case FREQUNIT.KHz:
                    return frequency1 * 1000;
                case FREQUNIT.MHz:
                    return frequency1 * 1000000;
                case FREQUNIT.GHz:
                    return frequency1 * 1000000000;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// 通过串口设置频率
        /// </summary>
        private void TXsetCenterFreq_FREQATTL()
        {

            // Builds an 11-byte frame with command 0x92 and TXFrequency as the six-byte payload,
            // laid out like setCenterFreq_FREQATTL.
            byte checksum = 0;
            byte[] tmp = BitConverter.GetBytes((ulong)TXFrequency);
            sendbuf[2] = (int)0x92;
            sendbuf[3] = 0x06;
            sendbuf[4] = tmp[5];
            sendbuf[5] = tmp[4];
            sendbuf[6] = tmp[3];
            sendbuf[7] = tmp[2];
            sendbuf[8] = tmp[1];
            sendbuf[9] = tmp[0];
            // XOR of bytes 0 to 9, stored in byte 10.
            checksum ^= sendbuf[9];
            checksum ^= sendbuf[8];
            checksum ^= sendbuf[7];
            checksum ^= sendbuf[6];
            checksum ^= sendbuf[5];
            checksum ^= sendbuf[4];
            checksum ^= sendbuf[3];
            checksum ^= sendbuf[2];
            checksum ^= sendbuf[1];
            checksum ^= sendbuf[0];
            sendbuf[10] = (byte)checksum;
            if (com.IsOpen)
            {

                com.Write(sendbuf, 0, 11);

            }

        }
        private void TXfrequency_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the TX box accepts 120,000,000 to 6,000,000,000 Hz.
            if (TXGetFrequency() >= 120000000 && TXGetFrequency() <= 6000000000)
            {
                TXFrequency = TXGetFrequency();
                TXRefresFreqDisplay();
                TXsetCenterFreq_FREQATTL();
            }
            else
            {

                MessageBox.Show("输入频率不正确", "输入错误");
            }
        }

        private void TXfrequency_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Invalid text returns 0 and stops handling.
            if (TXGetFrequency() == 0)
            {
                return;
            }
            if (e.Key == Key.Up)//加
            {
                // Up, Enter and the wheel use an upper bound of 6,100,000,000 Hz and a lower bound
                // of 120,000,000 Hz.
                if (TXGetFrequency() + TXFrequencyStep <= 6100000000)
                {
                    TXFrequency = TXFrequencyStep + TXGetFrequency();
                    TXRefresFreqDisplay();
                    TXsetCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("不能在以当前步进增加", "警告");
                }
            }
            if (e.Key == Key.Down)//减
            {
                if (TXGetFrequency() - TXFrequencyStep >= 120000000)
                {
                    TXFrequency = TXGetFrequency() - TXFrequencyStep;
                    TXRefresFreqDisplay();
                    TXsetCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("不能在一当前步进减小了", "警告");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (TXGetFrequency() >= 120000000 && TXGetFrequency() <= 6100000000)
                {
                    TXFrequency = TXGetFrequency();
                    TXRefresFreqDisplay();
                    TXsetCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("输入频率超出了范围");
                }
            }
        }

        private void TXfrequency_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Same whole-notch stepping as frequency_MouseWheel with the TX bounds; out-of-range
            // results are ignored.
            if (TXGetFrequency() + TXFrequencyStep * (e.Delta / 120) <= 6100000000 && TXGetFrequency() + TXFrequencyStep * (e.Delta / 120) >= 120000000)
            {
                TXFrequency = TXGetFrequency() + TXFrequencyStep * (e.Delta / 120);
                TXRefresFreqDisplay();
                TXsetCenterFreq_FREQATTL();
            }
        }


        #endregion
        #endregion

        #region 多频设置

        #region 频率

        /// <summary>
        /// Unit, value in Hz and step for the TXCH frequency box.
        /// </summary>
        FREQUNIT TXCHcurrten_FRQUnit = FREQUNIT.MHz;
        double TXCHFrequency = 10000000000;
        double TXCHFrequencyStep = 1000000000 * 2;

        /// <summary>
        /// TX power value and its step; the value travels inside the TXCH frame, as MYPower_CtrVal
        /// does in the CH frame.
        /// </summary>
        float TXMYPower_CtrVal = 0;
        float TXMYPower_CtrStep = 1;
        /// <summary>
        /// Records the TXCH box for the shared context menu.
        /// </summary>
        private void TXCHfrequency_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;

        }

        private void TXCHMenuItem_Click_4(object sender, RoutedEventArgs e)
        {
            TXCHMenuItem_Hz_Click(sender, e);//同时刷新单位和显示

        }

        private void TXCHMenuItem_Click_5(object sender, RoutedEventArgs e)
        {
            TXCHMenuItem_KHz_Click(sender, e);//同时刷新单位和显示

        }

        private void TXCHMenuItem_Click_6(object sender, RoutedEventArgs e)
        {
            TXCHMenuItem_MHz_Click(sender, e);//同时刷新单位和显示

        }

        private void TXCHMenuItem_Click_7(object sender, RoutedEventArgs e)
        {


            TXCHMenuItem_GHz_Click(sender, e);//同时刷新单位和显示

        }

        /// <summary>
        /// Same dialog loop as setfrequencystep, storing TXCHFrequencyStep in the TXCH box's unit
        /// with bounds of 0.1 to 20,000,000,000 Hz.
        /// </summary>
        private void TXCHsetfrequencystep()
        {


            inputbox inputbox = new inputbox();
            switch (TXCHcurrten_FRQUnit)
            {
                case FREQUNIT.Hz:
                    inputbox.messageinfo = "请输入频率步进：HZ";
                    inputbox.defaultval = TXCHFrequencyStep.ToString();
                    break;
                case FREQUNIT.KHz:
                    inputbox.messageinfo = "请输入频率步进：KHZ";
                    inputbox.defaultval = (TXCHFrequencyStep / 1000).ToString();
                    break;
                case FREQUNIT.MHz:
                    inputbox.messageinfo = "请输入频率步进：MHZ";
                    inputbox.defaultval = (TXCHFrequencyStep / 1000000).ToString();
                    break;
                case FREQUNIT.GHz:
                    inputbox.messageinfo = "请输入频率步进：GHZ";
                    inputbox.defaultval = (TXCHFrequencyStep / 1000000000).ToString();
                    break;
                default:
                    break;
            }

            while (true)
            {
                inputbox.ShowDialog();
                string val = inputbox.val;
                if (val == null)
                {
                    return;
                }
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^\d+\.?\d*$");
                if (!regex.IsMatch(val.Trim()))
                {
                    MessageBox.Show("数据错误请重试", "错误");
                    continue;
                }
                double buf = 0;
                switch (TXCHcurrten_FRQUnit)
                {
                    case FREQUNIT.Hz:
                        buf = Convert.ToDouble(val.Trim());
                        break;
                    case FREQUNIT.KHz:
                        buf = Convert.ToDouble(val.Trim()) * 1000;
                        break;
                    case FREQUNIT.MHz:
                        buf = Convert.ToDouble(val.Trim()) * 1000000;
                        break;
                    case FREQUNIT.GHz:
                        buf = Convert.ToDouble(val.Trim()) * 1000000000;
                        break;
                    default:
                        break;
                }

                if (buf >= 0.1 && buf <= 20000000000)
                {
                    TXCHFrequencyStep = buf;
                    break;
                }
                MessageBox.Show("超出范围，请重试", "错误");
            }
        }

        /// <summary>
        /// Changes only the TXCH box's unit and redisplays TXCHFrequency.
        /// </summary>
        private void TXCHMenuItem_Hz_Click(object sender, RoutedEventArgs e)
        {
            TXCHcurrten_FRQUnit = FREQUNIT.Hz;
            TXCHFrequency_Unit.Header = "Hz";
            TXCHRefresFreqDisplay();
        }

        private void TXCHMenuItem_KHz_Click(object sender, RoutedEventArgs e)
        {
            TXCHcurrten_FRQUnit = FREQUNIT.KHz;
            TXCHFrequency_Unit.Header = "KHz";
            TXCHRefresFreqDisplay();
        }

        private void TXCHMenuItem_MHz_Click(object sender, RoutedEventArgs e)
        {
            TXCHcurrten_FRQUnit = FREQUNIT.MHz;
            TXCHFrequency_Unit.Header = "MHz";
            TXCHRefresFreqDisplay();
        }

        private void TXCHMenuItem_GHz_Click(object sender, RoutedEventArgs e)
        {
            TXCHcurrten_FRQUnit = FREQUNIT.GHz;
            TXCHFrequency_Unit.Header = "GHz";
            TXCHRefresFreqDisplay();
        }

        private void TXCHRefresFreqDisplay()
        {
            switch (TXCHcurrten_FRQUnit)
            {
                case FREQUNIT.Hz:
                    TXCHfrequency.Text = TXCHFrequency.ToString();
                    break;
                case FREQUNIT.KHz:
                    TXCHfrequency.Text = (TXCHFrequency / 1000).ToString();
                    break;
                case FREQUNIT.MHz:
                    TXCHfrequency.Text = (TXCHFrequency / 1000000).ToString();
                    break;
                case FREQUNIT.GHz:
                    TXCHfrequency.Text = (TXCHFrequency / 1000000000).ToString();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 获取输入框中的频率(Hz)
        /// </summary>
        /// <returns></returns>
        public double TXCHGetFrequency()
        {
            // Same parsing as GetFrequency for the TXCH box; returns 0 after a message on any
            // failure.
            double frequency1;
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^(\d)+(\.)?(\d)*$");
            if (!regex.IsMatch(TXCHfrequency.Text.Trim()))
            {
                MessageBox.Show("Please ensure frequency  input is correction", "错误");
                return 0;
            }
            try
            {
                frequency1 = Convert.ToDouble(TXCHfrequency.Text.Trim());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Input Errol");
                return 0;
            }

            switch (TXCHcurrten_FRQUnit)
            {
                case FREQUNIT.Hz:
                    return frequency1;
                case FREQUNIT.KHz:
                    return frequency1 * 1000;
                case FREQUNIT.MHz:
                    return frequency1 * 1000000;
                case FREQUNIT.GHz:
                    return frequency1 * 1000000000;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// 通过串口设置频率
        /// </summary>
        private void TXCHsetCenterFreq_FREQATTL()
        {

            // Builds a 13-byte frame with command 0x93, six TXCHFrequency bytes and two power
            // bytes, laid out like CHsetCenterFreq_FREQATTL.
            byte checksum = 0;
            byte[] tmp = BitConverter.GetBytes((ulong)TXCHFrequency);
            // Same scaling as the CH frame: TX power * 10 + 1500, so -120 to 25 maps to 300 to
            // 1750.
            byte[] tmp1 = BitConverter.GetBytes((ulong)(TXMYPower_CtrVal * 10 + 1500));

            sendbuf[2] = (int)0x93;
            sendbuf[3] = 0x08;
            sendbuf[4] = tmp[5];
            sendbuf[5] = tmp[4];
            sendbuf[6] = tmp[3];
            sendbuf[7] = tmp[2];
            sendbuf[8] = tmp[1];
            sendbuf[9] = tmp[0];
            sendbuf[10] = tmp1[1];
            sendbuf[11] = tmp1[0];
            // XOR of bytes 0 to 11, stored in byte 12.
            checksum ^= sendbuf[11];
            checksum ^= sendbuf[10];
            checksum ^= sendbuf[9];
            checksum ^= sendbuf[8];
            checksum ^= sendbuf[7];
            checksum ^= sendbuf[6];
            checksum ^= sendbuf[5];
            checksum ^= sendbuf[4];
            checksum ^= sendbuf[3];
            checksum ^= sendbuf[2];
            checksum ^= sendbuf[1];
            checksum ^= sendbuf[0];
            sendbuf[12] = (byte)checksum;
            if (com.IsOpen)
            {

                com.Write(sendbuf, 0, 13);

            }

        }

        private void TXCHfrequency_LostFocus(object sender, RoutedEventArgs e)
        {
            // The TXCH box accepts 9,000,000 to 6,000,000,000 Hz on focus loss, Enter, arrow keys
            // and the wheel.
            if (TXCHGetFrequency() >= 9000000 && TXCHGetFrequency() <= 6000000000)
            {
                TXCHFrequency = TXCHGetFrequency();
                TXCHRefresFreqDisplay();
                TXCHsetCenterFreq_FREQATTL();
            }
            else
            {

                MessageBox.Show("Please ensure frequency  input is correction", "Input Errol");
            }
        }

        private void TXCHfrequency_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (TXCHGetFrequency() == 0)
            {
                return;
            }
            if (e.Key == Key.Up)//加
            {
                if (TXCHGetFrequency() + TXCHFrequencyStep <= 6000000000)
                {
                    TXCHFrequency = TXCHFrequencyStep + TXCHGetFrequency();
                    TXCHRefresFreqDisplay();
                    TXCHsetCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("can not Increase frequency,try change frequency step", "Warning");
                }
            }
            if (e.Key == Key.Down)//减
            {
                if (TXCHGetFrequency() - TXCHFrequencyStep >= 9000000)
                {
                    TXCHFrequency = TXCHGetFrequency() - TXCHFrequencyStep;
                    TXCHRefresFreqDisplay();
                    TXCHsetCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("can not Decrease frequency,try change frequency step", "Warning");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (TXCHGetFrequency() >= 9000000 && TXCHGetFrequency() <= 6000000000)
                {
                    TXCHFrequency = TXCHGetFrequency();
                    TXCHRefresFreqDisplay();
                    TXCHsetCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("input frequency is out of range");
                }
            }
        }

        private void TXCHfrequency_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Same whole-notch stepping as frequency_MouseWheel with the TXCH bounds.
            if (TXCHGetFrequency() + TXCHFrequencyStep * (e.Delta / 120) <= 6000000000 && TXCHGetFrequency() + TXCHFrequencyStep * (e.Delta / 120) >= 9000000)
            {
                TXCHFrequency = TXCHGetFrequency() + TXCHFrequencyStep * (e.Delta / 120);
                TXCHRefresFreqDisplay();
                TXCHsetCenterFreq_FREQATTL();
            }
        }
        #endregion
        #region 衰减

        /// <summary>
        /// The TX power is sent inside the TXCH frame together with the current TXCHFrequency.
        /// </summary>
        private void TXSet_MYPowerVal()
        {
            TXCHsetCenterFreq_FREQATTL();
        }

        /// <summary>
        /// Records the TX power box for the shared context menu.
        /// </summary>
        private void TXMYPower_Ctr_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;
        }

        /// <summary>
        /// Same rules as Get_MYPower_CtrVal: optional leading minus, and 65535 returned after a
        /// message for invalid text.
        /// </summary>
        private float TXGet_MYPower_CtrVal()
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^(-)?(\d)+(\.)?(\d)*$");

            if (!regex.IsMatch(TXMYPower_Ctr.Text.Trim()))
            {
                MessageBox.Show("检测到非法输入");
                return 65535;
            }

            return Convert.ToSingle(TXMYPower_Ctr.Text.Trim());

        }

        private void TXMYPower_Ctr_LostFocus(object sender, RoutedEventArgs e)
        {
            // Accepts -120 to 25 inclusive; the sentinel falls outside the range.
            if (TXGet_MYPower_CtrVal() >= -120 && TXGet_MYPower_CtrVal() <= 25)
            {
                TXMYPower_CtrVal = TXGet_MYPower_CtrVal();
                TXMYPower_Ctr.Text = TXMYPower_CtrVal.ToString();
                TXSet_MYPowerVal();
            }
            else
            {

                MessageBox.Show("数据范围不正确,请重新输入");
            }
        }

        private void TXMYPower_Ctr_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Example with step 1: at 24, one notch up gives 25 and is sent; another would give 26
            // and is ignored.
            if (TXGet_MYPower_CtrVal() + TXMYPower_CtrStep * (e.Delta / 120) <= 25 && TXGet_MYPower_CtrVal() + TXMYPower_CtrStep * (e.Delta / 120) >= -120)
            {
                TXMYPower_CtrVal = TXGet_MYPower_CtrVal() + TXMYPower_CtrStep * (e.Delta / 120);
                TXMYPower_Ctr.Text = TXMYPower_CtrVal.ToString();
                TXSet_MYPowerVal();
            }
        }

        private void TXMYPower_Ctr_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Stops on unparseable text before any key is acted on.
            if (TXGet_MYPower_CtrVal() == 65535)
            {
                return;
            }
            if (e.Key == Key.Up)//加
            {
                if (TXGet_MYPower_CtrVal() + TXMYPower_CtrStep <= 25)
                {
                    TXMYPower_CtrVal = TXMYPower_CtrStep + TXGet_MYPower_CtrVal();
                    TXMYPower_Ctr.Text = TXMYPower_CtrVal.ToString();
                    TXSet_MYPowerVal();
                }
                else
                {
                    MessageBox.Show("无法增加");
                }
            }
            if (e.Key == Key.Down)//减
            {
                if (TXGet_MYPower_CtrVal() - TXMYPower_CtrStep >= -120)
                {
                    TXMYPower_CtrVal = TXGet_MYPower_CtrVal() - TXMYPower_CtrStep;
                    TXMYPower_Ctr.Text = TXMYPower_CtrVal.ToString();
                    TXSet_MYPowerVal();
                }
                else
                {
                    MessageBox.Show("无法减小");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (TXGet_MYPower_CtrVal() >= -120 && TXGet_MYPower_CtrVal() <= 25)
                {
                    TXMYPower_CtrVal = TXGet_MYPower_CtrVal();
                    TXMYPower_Ctr.Text = TXMYPower_CtrVal.ToString();
                    TXSet_MYPowerVal();
                }
                else
                {
                    MessageBox.Show("数据范围不正确,请重新输入");
                }
            }
        }

        /// <summary>
        /// Same as MYPower_Ctr_step_Set but for the TX power step: 0 to 120, no minus sign, null
        /// ends without change.
        /// </summary>
        private void TXMYPower_Ctr_step_Set()
        {
            inputbox inputbox = new inputbox();
            inputbox.messageinfo = "输入功率步进";
            inputbox.defaultval = TXMYPower_CtrStep.ToString();
            while (true)
            {
                inputbox.ShowDialog();
                string val = inputbox.val;
                if (val == null)
                {
                    return;
                }
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^(\d)+(\.)?(\d)*$");
                if (!regex.IsMatch(val.Trim()))
                {
                    MessageBox.Show("检测到非法输入,请重新输入");
                    continue;
                }
                float buf = 0;
                buf = Convert.ToSingle(val.Trim());

                if (buf >= 0 && buf <= 120)
                {
                    TXMYPower_CtrStep = buf;
                    break;
                }
                MessageBox.Show("检测到非法输入,请重新输入");
            }

        }
        #endregion
        #endregion




        #endregion
        #endregion

        /// <summary>
        /// Sends a 6-byte frame with command 0x02 and a single payload byte. Checksum example: with
        /// SWData 0x03, XOR of the five bytes 0xAA, 0x55, 0x02, 0x01, 0x03 gives 0xFF.
        /// </summary>
        private void SourceCtr(byte SWData)
        {
            byte checksum = 0;
            sendbuf[2] = (int)0x02;
            sendbuf[3] = 0x01;
            sendbuf[4] = SWData;
            checksum ^= sendbuf[4];
            checksum ^= sendbuf[3];
            checksum ^= sendbuf[2];
            checksum ^= sendbuf[1];
            checksum ^= sendbuf[0];
            sendbuf[5] = (byte)checksum;
            if (com.IsOpen)
            {

                // 6 bytes: two start bytes, command, count, one payload byte, checksum.
                com.Write(sendbuf, 0, 6);

            }
        }
        /// <summary>
        /// Bit flags sent whole on every change: RXFREQ 1, TXFREQ 2, RXCHFREQ 4, TXCHFREQ 8, so
        /// each frame carries the state of all four boxes.
        /// </summary>
        byte Sourcedata = 0;
        /// <summary>
        /// Reads IsChecked instead of assuming the event's direction, so the same handler sets or
        /// clears the bit. Example: with RXFREQ on (1), checking TXFREQ gives 3, and unchecking it
        /// gives 3 &amp; 253 = 1.
        /// </summary>
        private void TXFREQ_Checked(object sender, RoutedEventArgs e)
        {
            if (TXFREQ.IsChecked == true)
            {
                Sourcedata |= 2;
            }
            else
            {
                // 253 is every bit except the value 2.
                Sourcedata &= 253;
            }
            SourceCtr(Sourcedata);

        }

        private void TXCHFREQ_Checked(object sender, RoutedEventArgs e)
        {
            if (TXCHFREQ.IsChecked == true)
            {
                Sourcedata |= 8;
            }
            else
            {
                // 247 is every bit except the value 8.
                Sourcedata &= 247;
            }
            SourceCtr(Sourcedata);
        }

        private void RXFREQ_Checked(object sender, RoutedEventArgs e)
        {
            if (RXFREQ.IsChecked == true)
            {
                Sourcedata |= 1;
            }
            else
            {
                // 254 is every bit except the value 1.
                Sourcedata &= 254;
            }
            SourceCtr(Sourcedata);
        }

        private void RXCHFREQ_Checked(object sender, RoutedEventArgs e)
        {
            if (RXCHFREQ.IsChecked == true)
            {
                Sourcedata |= 4;
            }
            else
            {
                // 251 is every bit except the value 4.
                Sourcedata &= 251;
            }
            SourceCtr(Sourcedata);
        }

        /// <summary>
        /// Sends a 6-byte frame with command 0x04 and the clock byte, using the same checksum as
        /// SourceCtr.
        /// </summary>
        private void CLKDataSet(byte clkdata)
        {
            byte checksum = 0;

            sendbuf[2] = (int)0x04;
            sendbuf[3] = 0x01;
            sendbuf[4] = clkdata;
            checksum ^= sendbuf[4];
            checksum ^= sendbuf[3];
            checksum ^= sendbuf[2];
            checksum ^= sendbuf[1];
            checksum ^= sendbuf[0];
            sendbuf[5] = (byte)checksum;
            if (com.IsOpen)
            {

                com.Write(sendbuf, 0, 6);

            }
        }
        private void CLKSET_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The first list item sends 1, the second 2; with no selection SelectedIndex is -1 and
            // 0 is sent.
            CLKDataSet((byte)(CLKSET.SelectedIndex + 1));
        }

        /// <summary>
        /// Sends a 6-byte frame with command 160 (0xA0) and one value byte.
        /// </summary>
        private void SetRXOscillator(byte val)
        {
            byte checksum = 0;
            sendbuf[2] = 160;
            sendbuf[3] = 0x01;
            sendbuf[4] = (byte)val;
            checksum ^= sendbuf[4];
            checksum ^= sendbuf[3];
            checksum ^= sendbuf[2];
            checksum ^= sendbuf[1];
            checksum ^= sendbuf[0];
            sendbuf[5] = (byte)checksum;
            if (com.IsOpen)
            {

                com.Write(sendbuf, 0, 6);

            }
        }

        /// <summary>
        /// Sends a 6-byte frame with command 161 (0xA1) and one value byte.
        /// </summary>
        private void SetTXOscillator(byte val)
        {
            byte checksum = 0;
            sendbuf[2] = 161;
            sendbuf[3] = 0x01;
            sendbuf[4] = (byte)val;
            checksum ^= sendbuf[4];
            checksum ^= sendbuf[3];
            checksum ^= sendbuf[2];
            checksum ^= sendbuf[1];
            checksum ^= sendbuf[0];
            sendbuf[5] = (byte)checksum;
            if (com.IsOpen)
            {

                com.Write(sendbuf, 0, 6);

            }
        }

        /// <summary>
        /// Internal maps to 1 and External to 2; each handler sends the opposite value when its box
        /// is not checked, so both handlers agree on which value matches which button.
        /// </summary>
        private void RXInternal_Checked(object sender, RoutedEventArgs e)
        {
            if (RXInternal.IsChecked == true)
            {
                SetRXOscillator(0x01);
            }
            else
            {
                SetRXOscillator(0x02);
            }
        }

        private void RXExternal_Checked(object sender, RoutedEventArgs e)
        {
            if (RXExternal.IsChecked == true)
            {
                SetRXOscillator(0x02);
            }
            else
            {
                SetRXOscillator(0x01);
            }
        }

        /// <summary>
        /// Same 1/2 mapping for the TX pair, sent through SetTXOscillator.
        /// </summary>
        private void TXInternal_Checked(object sender, RoutedEventArgs e)
        {
            if (TXInternal.IsChecked == true)
            {
                SetTXOscillator(0x01);
            }
            else
            {
                SetTXOscillator(0x02);
            }
        }

        private void TXExternal_Checked(object sender, RoutedEventArgs e)
        {
            if (TXExternal.IsChecked == true)
            {
                SetTXOscillator(0x02);
            }
            else
            {
                SetTXOscillator(0x01);
            }
        }

        /// <summary>
        /// Runs once the window is loaded: installs the message hook, starts the first device scan,
        /// and shows the plain box's starting frequency.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            win_SourceInitialized();
            // The first scan starts directly here, since the hook only reacts to later messages.
            searchhandle = new Thread(this.Getdeviceinfo);
            searchhandle.Start();
            // Only the plain frequency box is filled from its field here.
            RefresFreqDisplay();
        }

        #region 旋转特效
        /// <summary>
        /// Spinner of eight rounded rectangles on a circle; a 40 ms DispatcherTimer shifts a fading
        /// tail around the ring by one position per tick.
        /// </summary>
        public class CircleLoading
        {
            /// <summary>
            /// Number of rectangles, set to 8 in CreateElements.
            /// </summary>
            private int _elementCount;
            private System.Windows.Threading.DispatcherTimer _animationTimer;
            /// <summary>
            /// Distance in pixels from the canvas center to each rectangle.
            /// </summary>
            private double _radius = 10;
            /// <summary>
            /// Index of the brightest rectangle, moved down by one each tick.
            /// </summary>
            private int _currentElementIndex = 0;
            /// <summary>
            /// How many rectangles get graded opacity; the rest stay at _minOpacity.
            /// </summary>
            private int _opacityCount;
            private double _opacityInterval;
            private double _opacity;
            private double _minOpacity;
            private object[] _elements;
            private Canvas _canvas;
            /// <summary>
            /// Creates the timer without starting it and builds the rectangles at once; the owner
            /// calls StartDecorator and StopDecorator to run and hide it.
            /// </summary>
            public CircleLoading(Canvas canvas)
            {
                this._canvas = canvas;
                this._animationTimer = new System.Windows.Threading.DispatcherTimer();
                this._animationTimer.Interval = TimeSpan.FromMilliseconds(40);
                this._animationTimer.Tick += _animationTimer_Tick;
                // Uses the canvas's Width and Height as set on the element; an unset Width or
                // Height in WPF is NaN, which would make every position NaN.
                this.CreateElements(canvas, canvas.Width / 2, canvas.Height / 2);
            }
            private void CreateElements(Canvas canvas, double Left, double Top)
            {
                // With 8 elements and opacity from 1 down to 0.1, _opacityCount is 4 and
                // _opacityInterval is 0.9 / 4 = 0.225.
                _elementCount = 8;
                _opacity = 1;
                _minOpacity = 0.1;
                double opacityRange = _opacity - _minOpacity;
                _opacityCount = (int)(_elementCount * 0.5);
                _opacityInterval = opacityRange / _opacityCount;
                _elements = new object[_elementCount];
                for (int i = 0; i < _elementCount; i++)
                {
                    System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle();
                    rect.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 191, 255));
                    rect.Width = 10;
                    rect.Height = 8;
                    rect.RadiusX = 2;
                    rect.RadiusY = 2;
                    // Starting opacities are 1, 0.775, 0.55 and 0.325 for indices 0 to 3, then 0.1
                    // for 4 to 7.
                    if (i < _opacityCount)
                    {
                        rect.Opacity = _opacity - i * _opacityInterval;
                    }
                    else
                    {
                        rect.Opacity = _minOpacity;
                    }
                    // 360 / _elementCount is integer division, giving 45 degrees per index.
                    // Example: i = 2 is 90 degrees, so it sits at Left and 10 pixels above Top -
                    // 2.5.
                    rect.SetValue(Canvas.LeftProperty, Left + _radius * Math.Cos((360 / _elementCount * i) * Math.PI / 180));
                    rect.SetValue(Canvas.TopProperty, (Top - 2.5) - _radius * Math.Sin((360 / _elementCount * i) * Math.PI / 180));
                    // Each rectangle is rotated by 360 - 45 * i degrees about the point (0, 2.5)
                    // in its own coordinates.
                    rect.RenderTransform = new System.Windows.Media.RotateTransform(360 - 360 / _elementCount * i, 0, 2.5);
                    canvas.Children.Add(rect);
                    _elements[i] = rect;
                }
                // Animation starts with index 0 as the brightest element.
                _currentElementIndex = 0;
            }
            /// <summary>
            /// Each tick moves the bright head one index lower, wrapping from 0 to 7, then regrades
            /// all eight opacities from the new head.
            /// </summary>
            private void _animationTimer_Tick(object sender, EventArgs e)
            {
                try
                {
                    this._currentElementIndex--;
                    // Wraps -1 to the last index, so the head goes 0, 7, 6 and so on around the
                    // ring.
                    this._currentElementIndex = this._currentElementIndex < 0 ? _elements.Length - 1 : _currentElementIndex;
                    int count = 0;
                    // Walks eight positions from the head and wraps past the end. Example: with
                    // the head at 6, indices 6, 7, 0 and 1 get 1, 0.775, 0.55 and 0.325, and
                    // indices 2 to 5 get 0.1.
                    for (int i = _currentElementIndex; i < _currentElementIndex + _elementCount; i++)
                    {
                        int j = i > _elements.Length - 1 ? i - _elements.Length : i;
                        if (count < _opacityCount)
                        {
                            ((System.Windows.Shapes.Rectangle)_elements[j]).Opacity = _opacity - count * _opacityInterval;
                            count++;
                        }
                        else
                        {
                            ((System.Windows.Shapes.Rectangle)_elements[j]).Opacity = _minOpacity;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            /// <summary>
            /// Shows the canvas and starts the timer; must run on the thread that owns the canvas,
            /// which is why Getdeviceinfo calls it through Dispatcher.Invoke.
            /// </summary>
            public void StartDecorator()
            {

                _canvas.Visibility = Visibility.Visible;
                _animationTimer.Start();

            }

            /// <summary>
            /// Hides the canvas without collapsing its layout space and stops the timer, leaving
            /// the opacities as they were at the last tick.
            /// </summary>
            public void StopDecorator()
            {
                _canvas.Visibility = Visibility.Hidden;
                _animationTimer.Stop();
            }

        }
        #endregion
    }
}
