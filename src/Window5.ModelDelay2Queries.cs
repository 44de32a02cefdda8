/*
 * Handles the second delay box, device model selection, window lifecycle, a hidden key sequence
 * that opens Window12, tool launchers, and a serial query and response exchange for Window5. Focus
 * loss, the mouse wheel, arrow keys and Enter all keep Delay2 within 20 to 500000000, and each
 * calls reloadval while isjumpfreq is set. Choosing a model writes the range label and default
 * frequency texts, then reruns the frequency handlers so they work from those texts. A query is
 * built as a six-byte frame in the shared sendbuf and written to com. Replies build up in recvbuf
 * on the serial thread, are cut into frames and are shown in receiveDataShow through the
 * dispatcher.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO.Ports;
using System.Text.RegularExpressions;

namespace freqset
{
    /// <summary>
    /// Window5.xaml 的交互逻辑
    /// </summary>
    public partial class Window5 : Window
    {
        /// <summary>
        /// Commits the typed delay when the box loses focus. The text must be digits with at most
        /// one decimal point, so signs, exponents or a leading dot raise the error message. In us
        /// units the number is multiplied by 1000 before the range check, so 2.5 becomes 2500.
        /// Otherwise it is taken as entered, and the int cast truncates 20.7 to 20.
        /// </summary>
        private void delay2_LostFocus(object sender, RoutedEventArgs e)
        {
            Regex regex = new Regex(@"^\d+\.?\d*$");
            if (!regex.IsMatch(delay2.Text.Trim()))
            {
                MessageBox.Show("Please ensure Value  input is correction", "Input Error");
            }
            else
            {
                double tmp = Convert.ToDouble(delay2.Text);
                switch (CurrentDELAYunit2)
                {
                    case DELAYUNIT.us:
                        tmp *= 1000;
                        break;
                    default:
                        break;
                }
                // A value outside 20 to 500000000 after scaling is dropped without a message.
                // Delay2 keeps its old value, and the box still shows the rejected text.
                if (tmp <= 500000000 && tmp >= 20)
                {
                    Delay2 = (int)tmp;
                    if (isjumpfreq == true)
                    {
                        reloadval();
                    }
                }
            }
        }

        /// <summary>
        /// A standard wheel notch reports Delta 120, so e.Delta / 120 counts notches using integer
        /// division. A delta of 240 with Delay2_Step 10 adds 20, while a partial delta under 120
        /// moves nothing. The whole move is skipped if the result would leave 20 to 500000000.
        /// </summary>
        private void delay2_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((Delay2 + Delay2_Step * (e.Delta / 120)) <= 500000000 && (Delay2 + Delay2_Step * (e.Delta / 120)) >= 20)
            {
                Delay2 += Delay2_Step * (e.Delta / 120);
                // Passes the unit already selected, so CurrentDELAYunit2 is handed back unchanged
                // after each step.
                changedelayunit2(CurrentDELAYunit2);
                if (isjumpfreq == true)
                {
                    reloadval();
                }
            }
        }

        /// <summary>
        /// Up and Down move Delay2 by one Delay2_Step. Return commits the typed text using the same
        /// parsing, us scaling and range rules as delay2_LostFocus.
        /// </summary>
        private void delay2_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up)
            {
                // Up checks only the 500000000 ceiling, and Down only the 20 floor.
                if ((Delay2 + Delay2_Step) <= 500000000)
                {
                    Delay2 += Delay2_Step;
                    changedelayunit2(CurrentDELAYunit2);
                    if (isjumpfreq == true)
                    {
                        reloadval();
                    }
                }
            }
            if (e.Key == Key.Down)
            {
                if ((Delay2 - Delay2_Step) >= 20)
                {
                    Delay2 -= Delay2_Step;
                    changedelayunit2(CurrentDELAYunit2);
                    if (isjumpfreq == true)
                    {
                        reloadval();
                    }
                }
            }
            if (e.Key == Key.Return)
            {
                Regex regex = new Regex(@"^\d+\.?\d*$");
                if (!regex.IsMatch(delay2.Text.Trim()))
                {
                    MessageBox.Show("Please ensure Value  input is correction", "Input Error");
                }
                else
                {
                    double tmp = Convert.ToDouble(delay2.Text);
                    switch (CurrentDELAYunit2)
                    {
                        case DELAYUNIT.us:
                            tmp *= 1000;
                            break;
                        default:
                            break;
                    }
                    if (tmp <= 500000000 && tmp >= 20)
                    {
                        Delay2 = (int)tmp;
                        if (isjumpfreq == true)
                        {
                            reloadval();
                        }
                    }
                }
            }
        }

        private void Setfrequency_Click(object sender, RoutedEventArgs e)
        {
            setCenterFreq_FREQATTL();
        }

        /// <summary>
        /// Maps the model index to a datamode, then writes the range label, the multiplication
        /// factor and the start and end frequency defaults into the boxes.
        /// </summary>
        private void model_chose_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Indexes 0 and 1 differ only in currentmode. The frequency texts are in MHz to match
            // the FreqRange label, so 200 stands for 0.2 GHz and 20000 for 20 GHz.
            if (model_chose.SelectedIndex == 0)
            {
                currentmode = datamode.Parallel;
                Multiplication.Text = "-";
                FreqRange.Text = "0.2 GHz - 20 GHz";
                frequency.Text = "200";
                frequency1.Text = "200";
                frequency2.Text = "20000";

                First_Freq_Power.Text = "200";
                Last_Freq_Power.Text = "20000";
            }
            else if (model_chose.SelectedIndex == 1)
            {
                currentmode = datamode.SPI;
                Multiplication.Text = "-";
                FreqRange.Text = "0.2 GHz - 20 GHz";
                frequency.Text = "200";
                frequency1.Text = "200";
                frequency2.Text = "20000";
                First_Freq_Power.Text = "200";
                Last_Freq_Power.Text = "20000";
            }
            else if (model_chose.SelectedIndex == 2)
            {
                currentmode = datamode.Parallel2;
                Multiplication.Text = "-";
                FreqRange.Text = "1.25 GHz - 20 GHz";
                frequency.Text = "1250";
                frequency1.Text = "1250";
                frequency2.Text = "20000";

                First_Freq_Power.Text = "1250";
                Last_Freq_Power.Text = "20000";
            }
            else if (model_chose.SelectedIndex == 3)
            {
                currentmode = datamode.Parallel3;
                // Multiplication shows the factor 4, 6 or 12 for these models. Indexes 0, 1, 2 and
                // 11 show "-" instead.
                Multiplication.Text = "4";
                FreqRange.Text = "40 GHz - 60 GHz";
                frequency.Text = "40000";
                frequency1.Text = "40000";
                frequency2.Text = "60000";

                First_Freq_Power.Text = "40000";
                Last_Freq_Power.Text = "60000";
            }
            else if (model_chose.SelectedIndex == 4)
            {
                currentmode = datamode.Parallel4;
                Multiplication.Text = "4";
                FreqRange.Text = "33 GHz - 50 GHz";
                frequency.Text = "33000";
                frequency1.Text = "33000";
                frequency2.Text = "50000";
                First_Freq_Power.Text = "33000";
                Last_Freq_Power.Text = "50000";
            }
            else if (model_chose.SelectedIndex == 5)
            {
                currentmode = datamode.Parallel5;
                Multiplication.Text = "12";
                FreqRange.Text = "110 GHz - 140 GHz";
                frequency.Text = "110000";
                frequency1.Text = "110000";
                frequency2.Text = "140000";
                First_Freq_Power.Text = "110000";
                Last_Freq_Power.Text = "140000";
            }
            else if (model_chose.SelectedIndex == 6)
            {
                currentmode = datamode.Parallel6;
                Multiplication.Text = "12";
                FreqRange.Text = "110 GHz - 160 GHz";
                frequency.Text = "110000";
                frequency1.Text = "110000";
                frequency2.Text = "160000";
                First_Freq_Power.Text = "110000";
                Last_Freq_Power.Text = "160000";
            }
            else if (model_chose.SelectedIndex == 7)
            {
                currentmode = datamode.Parallel7;
                Multiplication.Text = "4";
                FreqRange.Text = "22 GHz - 42 GHz";
                frequency.Text = "22000";
                frequency1.Text = "22000";
                frequency2.Text = "42000";
                First_Freq_Power.Text = "22000";
                Last_Freq_Power.Text = "42000";
            }
            else if (model_chose.SelectedIndex == 8)
            {
                currentmode = datamode.Parallel8;
                Multiplication.Text = "6";
                FreqRange.Text = "50 GHz - 75 GHz";
                frequency.Text = "50000";
                frequency1.Text = "50000";
                frequency2.Text = "75000";
                First_Freq_Power.Text = "50000";
                Last_Freq_Power.Text = "75000";
            }
            else if (model_chose.SelectedIndex == 9)
            {
                currentmode = datamode.Parallel9;
                Multiplication.Text = "6";
                FreqRange.Text = "60 GHz - 90 GHz";
                frequency.Text = "60000";
                frequency1.Text = "60000";
                frequency2.Text = "90000";
                First_Freq_Power.Text = "60000";
                Last_Freq_Power.Text = "90000";
            }
            else if (model_chose.SelectedIndex == 10)
            {
                currentmode = datamode.Parallel10;
                Multiplication.Text = "12";
                FreqRange.Text = "75 GHz - 110 GHz";
                frequency.Text = "75000";
                frequency1.Text = "75000";
                frequency2.Text = "110000";
                First_Freq_Power.Text = "75000";
                Last_Freq_Power.Text = "110000";
            }
            else if (model_chose.SelectedIndex == 11)
            {
                currentmode = datamode.Parallel11;
                Multiplication.Text = "-";
                FreqRange.Text = "20 GHz - 40 GHz";
                frequency.Text = "20000";
                frequency1.Text = "20000";
                frequency2.Text = "40000";
                First_Freq_Power.Text = "20000";
                Last_Freq_Power.Text = "40000";
            }

            // Runs after the texts are written, so the getfreq calls and the LostFocus handlers
            // read the new defaults. The handlers are called directly with this event's arguments
            // to revalidate the frequency, step and sweep boxes. An index outside 0 to 11, such as
            // -1, skips every branch, but these calls still run on the old texts.
            getfreq1();
            getfreq2();
            getfreq3();
            frequency_LostFocus(sender,e);
            frequencystep_LostFocus(sender, e);
            frequency1_LostFocus(sender, e);
            frequency2_LostFocus(sender, e);
            Sweep_Freq_Power_LostFocus(sender, e);
            sweepfreqstep_LostFocus(sender, e);
        }

        /// <summary>
        /// Calls win_SourceInitialized first. Getdeviceinfo then runs on its own thread, held in
        /// searchhandle, so the device search does not hold up the UI. Step, display and both
        /// frequency units are set up afterwards on the UI thread.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.win_SourceInitialized();
            searchhandle = new Thread(Getdeviceinfo);
            searchhandle.Start();
            refreshfreqstep();
            RefresFreqDisplay();
            changefrequnit1(FREQUNIT.MHz);
            changefrequnit2(FREQUNIT.MHz);
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Environment.Exit ends the whole process, including searchhandle's thread and any
            // open Window12, not just this window.
            System.Environment.Exit(0);
        }

        private void frequency1_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

        }

        /// <summary>
        /// state counts matched keys in the sequence S, P, E, C, 1, 2, 3. Any other key resets it
        /// to 0 without checking whether that key is an S. So in S S P E C 1 2 3 the second S does
        /// not restart the sequence, and the full sequence must be typed again.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (state)
            {
                case 0:
                    if (e.Key == Key.S)
                        state++;
                    else state = 0;
                    break;
                case 1:
                    if (e.Key == Key.P)
                        state++;
                    else state = 0;
                    break;
                case 2:
                    if (e.Key == Key.E)
                        state++;
                    else state = 0;
                    break;
                case 3:
                    if (e.Key == Key.C)
                        state++;
                    else state = 0;
                    break;
                case 4:
                    if (e.Key == Key.D1)
                        state++;
                    else state = 0;
                    break;
                case 5:
                    if (e.Key == Key.D2)
                        state++;
                    else state = 0;
                    break;
                case 6:
                    // On the seventh key the counter returns to 0 and isopenspecturm is set. The
                    // first Window12 is placed just below this window at the same left edge. If
                    // the earlier one is no longer visible, a new instance replaces it without
                    // that positioning; a visible one is left as it is.
                    if (e.Key == Key.D3)
                    {
                        state = 0;
                        isopenspecturm = true;
                        if (window12 == null)
                        {
                            window12 = new Window12();
                            window12.Top = (this.Top + this.Height);
                            window12.Left = this.Left;
                            window12.Show();
                        }
                        else if (window12.IsVisible == false)
                        {
                            window12 = new Window12();
                            window12.Show();
                        }


                    }
                    else state = 0;
                    break;
            }
        }

        private void Window_LocationChanged(object sender, EventArgs e)
        {
            if (window12 != null)
            {
            }
        }

        private void frequency2_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void frequency1_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void Calculator_Click(object sender, RoutedEventArgs e)
        {
            // Process.Start launches the named system tool through the shell and throws if it
            // cannot be started.
            System.Diagnostics.Process.Start("calc.exe");
        }

        private void Notepad_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("notepad.exe");
        }

        private void DeviceManager_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("devmgmt.msc");
        }

        private void About_Click(object sender, RoutedEventArgs e)
        {
            // Shows a fixed product name and version history; nothing here is read from the
            // device.
            MessageBox.Show("Name:  Zentanix Control Software" + Environment.NewLine
                            + "Current version:  V2.2  " +  Environment.NewLine
                            + "Historical version:" + Environment.NewLine
                            + "  V1.0 --2021/12/01-- Main improvements:  ——Add SOT-01210313003-SF-B6 / SOT-02220313003-SF-B6." + Environment.NewLine
                            + "  V1.0 --2021/12/01-- Main improvements:  ——Add SOT-02215300200-SF-E6." + Environment.NewLine
                            + "  V1.0 --2021/12/01-- Main improvements:  ——Add SOT-01320313001-SF-B6." + Environment.NewLine
                            + "  V1.0 --2021/12/01-- Main improvements:  ——Add SOT-40360320200-19-E6,the output frequency range is 40GHz -- 60GHz." + Environment.NewLine
                            + "  V1.1 --2022/12/09-- Main improvements:  ——Add a shortcut toolbar and SOT-3335030200-22-E6,the output frequency range is 33GHz -- 50GHz." + Environment.NewLine
                            + "  V1.2 --2022/12/18-- Main improvements:  ——Some SOT models have been added and pull-down menus have been set, which makes the interface more standardized and concise." + Environment.NewLine
                            + "  V1.3 --2022/12/29-- Main improvements:  ——Fixed some known bugs." + Environment.NewLine
                            + "  V2.0 --2022/12/30-- Main improvements:  ——Modified the minimum step of frequency setting to 0.1Hz * Multiplication factor." + Environment.NewLine
                            + "  V2.1 --2023/02/14-- Main improvements:  ——Added sweep function and optimized interface design." + Environment.NewLine
                            + "  V2.2 --2023/02/22-- Main improvements:  ——Added SOT-20340310200-SF-E6 module and query display command, and optimized part of the design."
                            , "About");
        }

        /// <summary>
        /// Indexes 0 to 3 map in order to the four sweepmode values. Any other index, including -1
        /// when nothing is selected, leaves sweepModel unchanged.
        /// </summary>
        private void sweepModel_chose_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (sweepModel_chose.SelectedIndex)
            {
                case 0: sweepModel = sweepmode.InnerAscSweep; break;
                case 1: sweepModel = sweepmode.InnerDecSweep; break;
                case 2: sweepModel = sweepmode.AscOneSweep; break;
                case 3: sweepModel = sweepmode.DecOneSweep; break;
            }
            
        }

        /// <summary>
        /// Sends a one-byte query command, leaving the reply to DataReceived. The buttons below
        /// pass 0x01, 0x02, 0x04, 0x05 and 0x06.
        /// </summary>
        private void sendQuery(byte queryCmdNum)
        {
            if (com.IsOpen)
            {
                // Removing before adding keeps exactly one DataReceived subscription, however many
                // queries are sent. The delegates compare equal by target and method, so repeated
                // adds would otherwise stack up and decode each event several times.
                com.DataReceived -= new SerialDataReceivedEventHandler(DataReceived);
                com.DataReceived += new SerialDataReceivedEventHandler(DataReceived);
            }
            // Frame layout: AA 55, a 00 command byte, length 1, the query byte, then the XOR of
            // the first five bytes. For query 0x01 the XOR is 0x01 ^ 0x01 ^ 0x00 ^ 0x55 ^ 0xAA =
            // 0xFF, and for 0x02 it is 0xFC. The length byte of 1 matches the len + 5 = 6 bytes
            // that are written.
            byte tmp = 0x00;
            sendbuf[0] = 0xaa;
            sendbuf[1] = 0x55;
            sendbuf[2] = 0x00;
            sendbuf[3] = 1;
            sendbuf[4] = queryCmdNum;
            tmp ^= sendbuf[4];
            tmp ^= sendbuf[3];
            tmp ^= sendbuf[2];
            tmp ^= sendbuf[1];
            tmp ^= sendbuf[0];
            sendbuf[5] = tmp;
            // The frame is always built in sendbuf but written only while com is open, so a query
            // on a closed port sends nothing.
            if (com.IsOpen)
            {
                com.Write(sendbuf, 0, 6);
            }
        }

        private void ProductID_query_Click(object sender, RoutedEventArgs e)
        {
            sendQuery(0x01);
        }

        private void Parameter_setting_query_Click(object sender, RoutedEventArgs e)
        {
            sendQuery(0x02);
        }

        private void Equipment_temperature_query_Click(object sender, RoutedEventArgs e)
        {
            sendQuery(0x04);
        }

        private void Reference_clock_query_Click(object sender, RoutedEventArgs e)
        {
            sendQuery(0x05);
        }

        private void Lock_status_query_Click(object sender, RoutedEventArgs e)
        {
            sendQuery(0x06);
        }


        /// <summary>
        /// Runs on the serial port's thread. It appends incoming bytes to recvbuf, resynchronizes
        /// on the AA 55 header and extracts one whole frame. It then decodes that frame by its byte
        /// 2 code into text for receiveDataShow.
        /// </summary>
        private void DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                Byte ReadCmd = 0x00;
                Byte ReadOperation = 0x00;
                // BytesToRead is sampled once, so bytes that arrive after this read wait for the
                // next event.
                Byte[] res = new byte[com.BytesToRead];
                com.Read(res, 0, res.Length);
                // recvbuf carries partial frames from one event to the next and is locked while
                // frames are cut from it.
                lock (recvbuf)
                {
                    //拼帧：丢掉帧头 AA 55 之前的字节，一帧 (len + 5 字节) 未收全就等下一次
                    recvbuf.AddRange(res);
                    while (recvbuf.Count > 1 && (recvbuf[0] != 0xaa || recvbuf[1] != 0x55)) recvbuf.RemoveAt(0);
                    // A frame holds AA 55, a command byte, a length byte n, n payload bytes and
                    // one trailing byte, so it needs n + 5 bytes. With n = 8 the method waits
                    // until 13 bytes are buffered. Fewer than four bytes means the length byte has
                    // not arrived yet.
                    if (recvbuf.Count < 4 || recvbuf.Count < recvbuf[3] + 5) return;
                    // Only the first complete frame is taken per call. Any bytes after it stay in
                    // recvbuf until more data raises another event.
                    res = recvbuf.GetRange(0, recvbuf[3] + 5).ToArray();
                    recvbuf.RemoveRange(0, res.Length);
                }
                // Requires at least one payload byte; a five-byte frame with length 0 is removed
                // from recvbuf and ignored.
                if (res.Length > 5)
                {
                    ReadCmd = res[2];
                    ReadOperation = res[3];
                    // WPF controls may only be touched on the UI thread, so decoding runs through
                    // Dispatcher.Invoke. That call blocks this serial thread until the update
                    // finishes.
                    this.Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(() => //geng xin jiemian 
                    {
                        if (res[0] == 0xaa && res[1] == 0x55)
                        {
                            if (ReadCmd == 0x10)//query ID
                            {
                                int Year, PlanNum, PrdID, SoftwareNum;
                                // Each field is a big-endian 16-bit value with the high byte
                                // first, so bytes 0x07 and 0xE7 give 7 * 256 + 231 = 2023.
                                Year = res[4] * 256 + res[5];
                                PlanNum = res[6] * 256 + res[7];
                                PrdID = res[8] * 256 + res[9];
                                SoftwareNum = res[10] * 256 + res[11];
                                receiveDataShow.Text = "Date:" + Year.ToString() + "year" +
                                    ",ProjectNum:" + PlanNum.ToString() +
                                    ",ProductNum:" + PrdID.ToString() +
                                    ",SoftwareNum:" + SoftwareNum.ToString();
                            }
                            if (ReadCmd == 0x11)//query freq power
                            {
                                // Bytes 5 to 10 form a 48-bit big-endian frequency, built as a hex
                                // string and parsed in base 16. Byte 4 is skipped. Bytes 00 02 54
                                // 0B E4 00 give 0x02540BE400 = 10000000000 Hz, which needs Int64.
                                string tstr = res[5].ToString("X2") + res[6].ToString("X2") + res[7].ToString("X2") + res[8].ToString("X2") + res[9].ToString("X2") + res[10].ToString("X2");
                                Int64 freq = Convert.ToInt64(tstr, 16);
                                Int32 power = res[11] * 256 + res[12];
                                // The raw power is offset by 1500 and scaled by tenths using
                                // integer division. Raw 1650 shows 15 dBm, raw 1450 shows -5, and
                                // raw 1495 truncates toward zero to 0.
                                power = (power - 1500) / 10;
                                receiveDataShow.Text = "Freq:" + freq.ToString() + " Hz,Power:"+power.ToString() + " dBm";
                            }
                            if (ReadCmd == 0x12)//query parameter setting
                            {
                                // A mode byte other than 0, 1 or 2 leaves mode null, and
                                // concatenation then shows an empty mode after "Mode:".
                                String mode = null;
                                if (res[4] == 0x00)
                                    mode = "Continuous wave";
                                else if (res[4] == 0x01)
                                    mode = "Internal pulse";
                                else if (res[4] == 0x02)
                                    mode = "External pulse";

                                // Period and width are each four big-endian bytes, in bytes 5 to 8
                                // and 9 to 12, and are shown in ns.
                                string tstr = res[5].ToString("X2") + res[6].ToString("X2") + res[7].ToString("X2") + res[8].ToString("X2");
                                Int64 PERIOD = Convert.ToInt64(tstr, 16);

                                tstr = res[9].ToString("X2") + res[10].ToString("X2") + res[11].ToString("X2") + res[12].ToString("X2");
                                Int64 LEVEL = Convert.ToInt64(tstr, 16);

                                receiveDataShow.Text = "Mode:" + mode + ",Pulse period:" + PERIOD.ToString() + " ns,pulse width:" + LEVEL.ToString() + " ns";
                            }
                            if (ReadCmd == 0x13)//query equipment temperature
                            {
                                // The raw 16-bit reading counts sixteenths of a degree, so raw 400
                                // gives 400 * 0.0625 = 25 ℃.
                                double temp = res[4] * 256 + res[5];
                                temp *= 0.0625;
                                receiveDataShow.Text = "Temperature:" + temp.ToString() + " ℃";
                            }
                            if (ReadCmd == 0x14)//query reference clock
                            {
                                // Values other than 0 and 1 leave the previous text in
                                // receiveDataShow.
                                if (res[4] == 0x00)
                                {
                                    receiveDataShow.Text = "External reference!";
                                }
                                else if (res[4] == 0x01)
                                {
                                    receiveDataShow.Text = "Internal reference!";
                                }
                            }
                            if (ReadCmd == 0x15)//query lock state
                            {
                                // Only bit 0 decides the lock state, so 0x03 reads as locked and
                                // 0x02 as lost lock.
                                if ((res[4] & 0x01) == 1)
                                {
                                    receiveDataShow.Text = "Lock indication: Locked!";
                                }
                                else
                                {
                                    receiveDataShow.Text = "Lock indication: Lost lock!";
                                }
                            }
                            if (ReadCmd == 0xf0)//measured state
                            {

                            }
                        }
                    }
                        ));
                }
            }
            catch (Exception ex)
            {
                // An exception raised in this method's body is shown in a message box rather than
                // propagating out of the event handler.
                MessageBox.Show(ex.ToString(), "Tips");  
            }
        }

        private void model_chose_ContextMenuClosing(object sender, ContextMenuEventArgs e)
        {

        }
    }
}
