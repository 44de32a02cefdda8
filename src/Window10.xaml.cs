/*
 * Sends a user-chosen file over a serial port as fixed-size framed packets and counts the bytes
 * that come back. The user first picks and connects a port, then picks a file; WriteFile_Click
 * starts SendThread on a background thread, which cuts the file into 1024-byte chunks and hands
 * each one to SendData for framing. Received bytes arrive on the port's event thread in
 * Com_DataReceived. Both threads update their counters on screen through the Dispatcher.
 * Stop_Click aborts the send thread.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace freqset
{
    public partial class Window10 : Window
    {
        public Window10()
        {
            InitializeComponent();

            if (com_init())
                com_chose.SelectedIndex = 0;

            // The handler is attached once for the window's lifetime; the port object is reused
            // across connect and disconnect, so it is never attached twice.
            com.DataReceived += new SerialDataReceivedEventHandler(Com_DataReceived);
        }
        private SerialPort com = new SerialPort();
        /// <summary>
        /// Index of the connected port in the combo box, kept so the selection can be restored
        /// while the port is open.
        /// </summary>
        private int lastindex = 0;
        string FilePath = null;

        /// <summary>
        /// Frame index, a field rather than a local, so a new send run continues the 0..127 cycle
        /// from where the last run stopped.
        /// </summary>
        int SendIndex = 0;
        /// <summary>
        /// Holds only the most recently read byte; earlier bytes in a burst are overwritten.
        /// </summary>
        int ReceIndex = 1;
        /// <summary>
        /// Counts packets sent, not bytes: it rises by one per 1028-byte frame.
        /// </summary>
        int Sendbytes = 0;
        int Rxbytes = 0;
        int timeout = 0;
        private Thread thread;

        private void Com_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Drains everything currently buffered, so one event can count several bytes.
            while (com.BytesToRead > 0)
            {
                ReceIndex = com.ReadByte();
                Rxbytes++;
            }
            Invoke invoke = new Invoke(ShowRxInfo);
            this.Dispatcher.BeginInvoke(invoke);//异步刷新，关闭串口时不互相等待
        }

        private void ShowRxInfo()
        {
            RXpackagenum.Text = Rxbytes.ToString();
        }

        private bool com_init()
        {
            // Rebuilds the list from scratch; when no ports exist the box is left empty and false
            // is returned.
            string[] ports = SerialPort.GetPortNames();
            com_chose.Items.Clear();
            if (ports.Length == 0)
                return false;
            else
            {
                for (int i = 0; i < ports.Length; i++)
                {
                    com_chose.Items.Add(ports[i]);
                }
                com_chose.SelectedIndex = 0;
                return true;
            }
        }
        #region 按键
        private void com_chose_MouseEnter(object sender, MouseEventArgs e)
        {
            // Refreshes the port list only while disconnected, so the open port's entry is not
            // replaced under it.
            if (!com.IsOpen)
            {
                com_init();
            }
        }

        private void com_chose_MouseLeave(object sender, MouseEventArgs e)
        {
            // While connected, any selection the user made is undone, so the box keeps showing the
            // port in use.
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
                    // Throws if nothing is selected; the catch below reports it and the port stays
                    // closed. Settings are 115200 baud, 8 data bits, no parity, one stop bit.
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
                // Checked outside the try so the button only shows "Connected" if Open actually
                // succeeded.
                if (com.IsOpen)
                {
                    lastindex = com_chose.SelectedIndex;
                    com_conect.Content = "Connected";
                    com_conect.Background = new SolidColorBrush(Color.FromRgb(0x48, 0x76, 0xff));
                }
            }
        }

        private void OpenFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = Directory.GetCurrentDirectory();
            openFileDialog.Filter = "二进制文件| *.Bin*|字库文件| *.FON*";
            openFileDialog.RestoreDirectory = true;
            openFileDialog.FilterIndex = 1;
            if (openFileDialog.ShowDialog() == true)
            {
                FilePath = openFileDialog.FileName;
            }
            else
            {
                // Cancelling clears any earlier choice, so WriteFile_Click will refuse to send.
                FilePath = null;
            }
        }
        public delegate void Invoke();//声明用于跨线程执行函数的委托
                                      //显示进度信息
        private void ShowTxInfo()
        {
            TXpackagenum.Text = Sendbytes.ToString();
        }
        /// <summary>
        /// Builds a 1028-byte frame: 0xAA, 0x55, index, 1024 data bytes, then the XOR of all 1027
        /// bytes before it. SendBuff must hold at least 1024 bytes.
        /// </summary>
        private void SendData(byte[] SendBuff, byte Index)
        {
            byte checksum = 0;
            byte[] Sdata = new byte[1 + 1 + 1 + 1024 + 1];
            Sdata[0] = 0xAA;
            checksum = (byte)(checksum ^ Sdata[0]);

            Sdata[1] = 0x55;
            checksum = (byte)(checksum ^ Sdata[1]);

            Sdata[2] = Index;
            checksum = (byte)(checksum ^ Sdata[2]);
            for (int i = 0; i < 1024; i++)
            {
                Sdata[3 + i] = SendBuff[i];
                checksum = (byte)(checksum ^ SendBuff[i]);
            }
            Sdata[1027] = checksum;
            com.Write(Sdata, 0, 1028);
        }
        private void SendThread()
        {
            int FileLen = 1024;
            byte[] SendBuff = new byte[1024];
            FileStream file = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(file);
            try
            {
                // Ends after the first short read. For a 2500-byte file, reads give 1024, 1024,
                // then 452, so three frames are sent. A 2048-byte file gets a third read of 0,
                // which breaks before sending. An empty file sends nothing.
                while (FileLen == 1024)
                {
                    FileLen = reader.Read(SendBuff, 0, 1024);
                    if (FileLen == 0) break;//文件已读完
                    Array.Clear(SendBuff, FileLen, 1024 - FileLen);//最后一包补0，不带上一包数据
                    // Wraps the index after 127, so frames carry 0..127 repeatedly.
                    if (SendIndex == 128) SendIndex = 0;
                    Sendbytes += 1;
                    SendData(SendBuff, (byte)SendIndex);
                    Invoke invoke = new Invoke(ShowTxInfo);
                    // Synchronous, so the counter on screen matches before the next frame is sent.
                    this.Dispatcher.Invoke(invoke);
                    // Paces frames 100 ms apart.
                    Thread.Sleep(100);//等待一次数据量
                    SendIndex++;
                }
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is IOException)
            {
                MessageBox.Show("Errol:\r\n" + ex.Message, "Errol");//串口已断开，停止发送
            }
            finally
            {
                reader.Close();//写串口失败或停止时也关闭文件
            }
        }
        private void WriteFile_Click(object sender, RoutedEventArgs e)
        {

            if (FilePath != null && com.IsOpen)
            {
                // Only one send thread may run; a finished thread is replaced by a new one.
                if (thread != null)
                {
                    if (thread.IsAlive)
                    {
                        MessageBox.Show("iS RUNNING NOW"); return;
                    }
                    else
                    {
                        thread = new Thread(new ThreadStart(SendThread));
                        thread.Start();
                    }
                }
                else
                {
                    thread = new Thread(new ThreadStart(SendThread));
                    thread.Start();
                }
            }
            else
            {
                MessageBox.Show("file is Null Or Com Is nulll");
            }

        }
        private void Stop_Click(object sender, RoutedEventArgs e)
        {
            if (thread != null)
            {
                if (thread.IsAlive)
                {
                    // Aborting raises an exception inside SendThread, whose finally block then
                    // closes the file reader.
                    thread.Abort();
                    MessageBox.Show("Stop");
                }
            }
        }
        #endregion
    }
}
