/*
 * Converts a frequency typed into a text box, in the unit picked from a menu, into hertz. It
 * checks that value against a band that depends on the current data mode and sends it to a serial
 * port as a binary frame with a checksum. The unit handlers and RefresFreqDisplay keep the text
 * box showing the stored Frequency scaled to currten_FRQUnit, and GetFrequency goes the other way,
 * parsing the text and scaling it up to hertz. frequency_LostFocus and Increase_Click validate a
 * new value, store it in Frequency, redraw it, then call setCenterFreq_FREQATTL. That method
 * encodes Frequency into the shared sendbuf and writes it to com when the port is open.
 */
using System;
using System.IO.Ports;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace freqset
{
    /// <summary>
    /// Window5.xaml 的交互逻辑
    /// </summary>
    public partial class Window5 : Window
    {
        #region 频率设置
        /// <summary>
        /// 设置频率单位为KHz
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Frequency_Unit_KHz_Click(object sender, RoutedEventArgs e)
        {
            // The unit only changes how Frequency is shown and how typed text is scaled; the
            // stored hertz value is untouched. The refresh rewrites the box from the stored
            // Frequency rather than from the current text, so a stored 2450000000 Hz becomes
            // 2450000 here.
            this.currten_FRQUnit = FREQUNIT.KHz;
            this.Frequency_Unit.Header = "KHz";
            this.RefresFreqDisplay();
        }
        /// <summary>
        /// 设置频率单位为MHz
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Frequency_Unit_MHz_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern as the KHz handler: afterwards a stored 2450000000 Hz shows as 2450,
            // and GetFrequency multiplies typed text by 1000000.
            this.currten_FRQUnit = FREQUNIT.MHz;
            this.Frequency_Unit.Header = "MHz";
            this.RefresFreqDisplay();
        }
        /// <summary>
        /// 设置频率单位为GHz
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Frequency_Unit_GHz_Click(object sender, RoutedEventArgs e)
        {
            // After this, a stored 40000000000 Hz shows as 40, and typed text is scaled by
            // 1000000000, so entering 40 means 40000000000 Hz.
            this.currten_FRQUnit = FREQUNIT.GHz;
            this.Frequency_Unit.Header = "GHz";
            this.RefresFreqDisplay();
        }

        /// <summary>
        /// 刷新频率值的显示
        /// </summary>
        private void RefresFreqDisplay()
        {
            // Divides the stored hertz value by the factor of the current unit and writes the
            // result to the text box, using the same factors GetFrequency multiplies by. Example:
            // 33000000000 Hz shows as 33 in GHz and 33000 in MHz. A unit outside the four cases
            // leaves the text as it was.
            switch (this.currten_FRQUnit)
            {
                case FREQUNIT.Hz:
                    this.frequency.Text = this.Frequency.ToString();
                    break;
                case FREQUNIT.KHz:
                    this.frequency.Text = (this.Frequency / 1000).ToString();
                    break;
                case FREQUNIT.MHz:
                    this.frequency.Text = (this.Frequency / 1000000).ToString();
                    break;
                case FREQUNIT.GHz:
                    this.frequency.Text = (this.Frequency / 1000000000).ToString();
                    break;
            }
        }

        /// <summary>   
        /// 获取输入框中的频率对应的Hz值
        /// </summary>
        /// <returns>频率值</returns>
        public decimal GetFrequency()
        {
            // After trimming, accepts one or more digits, an optional point and optional further
            // digits: "2.45" and "5." pass, while ".5", "-1", "1e9" and an empty box fail. Signs,
            // exponents and group separators therefore never reach the conversion below.
            Regex formatReg = new Regex("^(\\d)+(\\.)?(\\d)*$"); //只能输入的非负有理数
            if (!formatReg.IsMatch(frequency.Text.Trim()))
            {
                MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");
                // Zero is the failure value. In frequency_LostFocus every band starts above zero,
                // so a failed parse is refused there as well, after this box has already been
                // shown.
                return 0;
            }
            decimal fre;
            try
            {
                // The pattern has already limited the text to digits and at most one point, but
                // the conversion can still throw, for instance on a digit string too long for
                // decimal.
                fre = Convert.ToDecimal(frequency.Text.Trim());
            }
            catch (Exception e)
            {
                // Shows the whole exception, including its type and stack trace, and then reports
                // failure as 0.
                MessageBox.Show(e.ToString(), "Input Error");
                return 0;
            }
            decimal inputvalue;
            // Scales the typed number up to hertz by the current unit. For example, "2.45" in GHz
            // gives 2450000000 and "33" in MHz gives 33000000.
            switch (this.currten_FRQUnit)
            {
                case FREQUNIT.Hz:
                    inputvalue = fre;
                    break;
                case FREQUNIT.KHz:
                    inputvalue = fre * 1000;
                    break;
                case FREQUNIT.MHz:
                    inputvalue = fre * 1000000;
                    break;
                case FREQUNIT.GHz:
                    inputvalue = fre * 1000000000;
                    break;
                default:
                    // An unknown unit yields 0, the same value used for a parse failure, but
                    // without any message.
                    inputvalue = 0;
                    break;
            }
            return inputvalue;
        }
        #endregion

        #region 频率下发相关的方法

        /// <summary>
        /// 设置频率
        /// </summary>
        private void setCenterFreq_FREQATTL()
        {
            // Builds one frame in sendbuf for the current mode. Bytes 2 and 3 are set here, a
            // frequency code follows from byte 4 with its most significant byte first, and the
            // last byte is the XOR of every byte before it. That XOR includes bytes 0 and 1, which
            // this method never writes. Parallel2 to Parallel11 check their own bounds again and
            // only show a warning when the value is outside them. Nothing reports failure when the
            // port is closed.
            if (this.currentmode == datamode.SPI)
            {
                byte sum = 0;
                // The SPI code is Frequency in tenths of a hertz, truncated to a whole number.
                // Example: 10000000000 Hz gives 100000000000, hex 17 4876E800, so bytes 4 to 9
                // become 00 17 48 76 E8 00.
                byte[] decarr = BitConverter.GetBytes((long)(Frequency * 10));
                this.sendbuf[2] = 0x02;
                this.sendbuf[3] = 0x06;

                // BitConverter puts the least significant byte first on little-endian hosts.
                // Copying decarr[5] down to decarr[0] therefore sends the low six bytes most
                // significant first, and any bits above 48 are dropped.
                this.sendbuf[4] = decarr[5];
                this.sendbuf[5] = decarr[4];
                this.sendbuf[6] = decarr[3];
                this.sendbuf[7] = decarr[2];
                this.sendbuf[8] = decarr[1];
                this.sendbuf[9] = decarr[0];

                // XOR does not depend on order, so a receiver can check the frame by XOR-ing all
                // 11 bytes, checksum included, and expecting zero.
                sum ^= this.sendbuf[9];
                sum ^= this.sendbuf[8];
                sum ^= this.sendbuf[7];
                sum ^= this.sendbuf[6];
                sum ^= this.sendbuf[5];
                sum ^= this.sendbuf[4];
                sum ^= this.sendbuf[3];
                sum ^= this.sendbuf[2];
                sum ^= this.sendbuf[1];
                sum ^= this.sendbuf[0];
                this.sendbuf[10] = sum;
                // The frame is built even when the port is closed, so sendbuf holds it afterwards;
                // only the write is skipped, silently.
                if (this.com.IsOpen)
                {
                    // Writes 11 bytes: header bytes 0 to 3, six code bytes and the checksum.
                    this.com.Write(sendbuf, 0, 11);
                }
            }
            else if (this.currentmode == datamode.Parallel)
            {
                byte sum = 0;
                // The cast binds before the division, so this takes whole hertz, divides by 1000
                // and drops the remainder. Example: 2450000000 Hz gives 2450000, hex 256250, so
                // bytes 4 to 7 are 00 25 62 50. Only the low 32 bits are sent.
                byte[] decarr = BitConverter.GetBytes((ulong)Frequency / 1000);
                this.sendbuf[2] = 0x03;
                // Parallel frames put 0x03 and 0x04 in bytes 2 and 3 and carry four code bytes
                // rather than six.
                this.sendbuf[3] = 0x04;

                this.sendbuf[4] = decarr[3];
                this.sendbuf[5] = decarr[2];
                this.sendbuf[6] = decarr[1];
                this.sendbuf[7] = decarr[0];

                sum ^= this.sendbuf[7];
                sum ^= this.sendbuf[6];
                sum ^= this.sendbuf[5];
                sum ^= this.sendbuf[4];
                sum ^= this.sendbuf[3];
                sum ^= this.sendbuf[2];
                sum ^= this.sendbuf[1];
                sum ^= this.sendbuf[0];
                // The checksum covers bytes 0 to 7 and lands at index 8, making a 9-byte frame.
                this.sendbuf[8] = sum;
                if (this.com.IsOpen)
                {
                    this.com.Write(sendbuf, 0, 9);
                }
            }
            else if (currentmode == datamode.Parallel2)
            {
                // Only a lower bound is checked here. The upper limit for this mode, 20000000000
                // Hz, is applied by frequency_LostFocus and Increase_Click before they call this
                // method.
                if (Frequency < 1250000000)
                {
                    // Nothing is written to sendbuf or the port on this path.
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
                else
                {
                    byte sum = 0;
                    // Subtracts a fixed 1050000000 Hz before converting to whole kilohertz.
                    // Example: 1250000000 Hz gives 200000000 / 1000 = 200000, hex 30D40, sent as
                    // 00 03 0D 40. The lower bound above keeps the difference positive before the
                    // unsigned cast.
                    byte[] decarr = BitConverter.GetBytes((ulong)(Frequency - 1050000000) / 1000);
                    // Same header bytes, 4-byte code layout and 9-byte length as the Parallel
                    // frame; only the way the code is derived differs.
                    this.sendbuf[2] = 0x03;
                    this.sendbuf[3] = 0x04;

                    this.sendbuf[4] = decarr[3];
                    this.sendbuf[5] = decarr[2];
                    this.sendbuf[6] = decarr[1];
                    this.sendbuf[7] = decarr[0];

                    sum ^= this.sendbuf[7];
                    sum ^= this.sendbuf[6];
                    sum ^= this.sendbuf[5];
                    sum ^= this.sendbuf[4];
                    sum ^= this.sendbuf[3];
                    sum ^= this.sendbuf[2];
                    sum ^= this.sendbuf[1];
                    sum ^= this.sendbuf[0];
                    this.sendbuf[8] = sum;
                    if (this.com.IsOpen)
                    {
                        this.com.Write(sendbuf, 0, 9);
                    }
                }
            }
            else if (currentmode == datamode.Parallel3)
            {
                // This is the same band the two callers use for this mode. Checking it again here
                // means this method never sends a Parallel3 value outside it.
                if (Frequency < 40000000000 || Frequency > 60000000000)
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
                else
                {
                    byte sum = 0;
                    // Tenths of a hertz divided by 4, truncated by the cast. Example: 50000000000
                    // Hz gives 500000000000 / 4 = 125000000000, which needs 37 bits and fits the
                    // six bytes sent.
                    byte[] decarr = BitConverter.GetBytes((ulong)(Frequency * 10 / 4));
                    this.sendbuf[2] = 0x02;
                    this.sendbuf[3] = 0x06;

                    this.sendbuf[4] = decarr[5];
                    this.sendbuf[5] = decarr[4];
                    this.sendbuf[6] = decarr[3];
                    this.sendbuf[7] = decarr[2];
                    this.sendbuf[8] = decarr[1];
                    this.sendbuf[9] = decarr[0];

                    sum ^= this.sendbuf[9];
                    sum ^= this.sendbuf[8];
                    sum ^= this.sendbuf[7];
                    sum ^= this.sendbuf[6];
                    sum ^= this.sendbuf[5];
                    sum ^= this.sendbuf[4];
                    sum ^= this.sendbuf[3];
                    sum ^= this.sendbuf[2];
                    sum ^= this.sendbuf[1];
                    sum ^= this.sendbuf[0];
                    this.sendbuf[10] = sum;
                    if (this.com.IsOpen)
                    {
                        this.com.Write(sendbuf, 0, 11);
                    }
                }
            }
            else if (currentmode == datamode.Parallel4)
            {
                // Encoded like Parallel3, as tenths of a hertz over 4, but the band is 33000000000
                // to 50000000000 Hz.
                if (Frequency < 33000000000 || Frequency > 50000000000)
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
                else
                {
                    byte sum = 0;
                    byte[] decarr = BitConverter.GetBytes((ulong)(Frequency * 10 / 4));
                    this.sendbuf[2] = 0x02;
                    this.sendbuf[3] = 0x06;

                    this.sendbuf[4] = decarr[5];
                    this.sendbuf[5] = decarr[4];
                    this.sendbuf[6] = decarr[3];
                    this.sendbuf[7] = decarr[2];
                    this.sendbuf[8] = decarr[1];
                    this.sendbuf[9] = decarr[0];

                    sum ^= this.sendbuf[9];
                    sum ^= this.sendbuf[8];
                    sum ^= this.sendbuf[7];
                    sum ^= this.sendbuf[6];
                    sum ^= this.sendbuf[5];
                    sum ^= this.sendbuf[4];
                    sum ^= this.sendbuf[3];
                    sum ^= this.sendbuf[2];
                    sum ^= this.sendbuf[1];
                    sum ^= this.sendbuf[0];
                    this.sendbuf[10] = sum;
                    if (this.com.IsOpen)
                    {
                        this.com.Write(sendbuf, 0, 11);
                    }
                }
            }
            else if (currentmode == datamode.Parallel5)
            {
                // Divisor 12 instead of 4. Example: 120000000000 Hz gives 1200000000000 / 12 =
                // 100000000000, sent as 00 17 48 76 E8 00.
                if (Frequency < 110000000000 || Frequency > 140000000000)
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
                else
                {
                    byte sum = 0;
                    byte[] decarr = BitConverter.GetBytes((ulong)(Frequency * 10 / 12));
                    this.sendbuf[2] = 0x02;
                    this.sendbuf[3] = 0x06;

                    this.sendbuf[4] = decarr[5];
                    this.sendbuf[5] = decarr[4];
                    this.sendbuf[6] = decarr[3];
                    this.sendbuf[7] = decarr[2];
                    this.sendbuf[8] = decarr[1];
                    this.sendbuf[9] = decarr[0];

                    sum ^= this.sendbuf[9];
                    sum ^= this.sendbuf[8];
                    sum ^= this.sendbuf[7];
                    sum ^= this.sendbuf[6];
                    sum ^= this.sendbuf[5];
                    sum ^= this.sendbuf[4];
                    sum ^= this.sendbuf[3];
                    sum ^= this.sendbuf[2];
                    sum ^= this.sendbuf[1];
                    sum ^= this.sendbuf[0];
                    this.sendbuf[10] = sum;
                    if (this.com.IsOpen)
                    {
                        this.com.Write(sendbuf, 0, 11);
                    }
                }
            }
            else if (currentmode == datamode.Parallel6)
            {
                // Same encoding as Parallel5; only the upper limit differs, 160000000000 Hz
                // instead of 140000000000 Hz.
                if (Frequency < 110000000000 || Frequency > 160000000000)
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
                else
                {
                    byte sum = 0;
                    byte[] decarr = BitConverter.GetBytes((ulong)(Frequency * 10 / 12));
                    this.sendbuf[2] = 0x02;
                    this.sendbuf[3] = 0x06;

                    this.sendbuf[4] = decarr[5];
                    this.sendbuf[5] = decarr[4];
                    this.sendbuf[6] = decarr[3];
                    this.sendbuf[7] = decarr[2];
                    this.sendbuf[8] = decarr[1];
                    this.sendbuf[9] = decarr[0];

                    sum ^= this.sendbuf[9];
                    sum ^= this.sendbuf[8];
                    sum ^= this.sendbuf[7];
                    sum ^= this.sendbuf[6];
                    sum ^= this.sendbuf[5];
                    sum ^= this.sendbuf[4];
                    sum ^= this.sendbuf[3];
                    sum ^= this.sendbuf[2];
                    sum ^= this.sendbuf[1];
                    sum ^= this.sendbuf[0];
                    this.sendbuf[10] = sum;
                    if (this.com.IsOpen)
                    {
                        this.com.Write(sendbuf, 0, 11);
                    }
                }
            }
            else if (currentmode == datamode.Parallel7)
            {
                // Encoded with divisor 4 like Parallel3 and Parallel4, over 22000000000 to
                // 42000000000 Hz.
                if (Frequency < 22000000000 || Frequency > 42000000000)
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
                else
                {
                    byte sum = 0;
                    byte[] decarr = BitConverter.GetBytes((ulong)(Frequency * 10 / 4));
                    this.sendbuf[2] = 0x02;
                    this.sendbuf[3] = 0x06;

                    this.sendbuf[4] = decarr[5];
                    this.sendbuf[5] = decarr[4];
                    this.sendbuf[6] = decarr[3];
                    this.sendbuf[7] = decarr[2];
                    this.sendbuf[8] = decarr[1];
                    this.sendbuf[9] = decarr[0];

                    sum ^= this.sendbuf[9];
                    sum ^= this.sendbuf[8];
                    sum ^= this.sendbuf[7];
                    sum ^= this.sendbuf[6];
                    sum ^= this.sendbuf[5];
                    sum ^= this.sendbuf[4];
                    sum ^= this.sendbuf[3];
                    sum ^= this.sendbuf[2];
                    sum ^= this.sendbuf[1];
                    sum ^= this.sendbuf[0];
                    this.sendbuf[10] = sum;
                    if (this.com.IsOpen)
                    {
                        this.com.Write(sendbuf, 0, 11);
                    }
                }
            }
            else if (currentmode == datamode.Parallel8)
            {
                // Divisor 6. Example: 60000000000 Hz gives 600000000000 / 6 = 100000000000, the
                // same six bytes as the Parallel5 example.
                if (Frequency < 50000000000 || Frequency > 75000000000)
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
                else
                {
                    byte sum = 0;
                    byte[] decarr = BitConverter.GetBytes((ulong)(Frequency * 10 / 6));
                    this.sendbuf[2] = 0x02;
                    this.sendbuf[3] = 0x06;

                    this.sendbuf[4] = decarr[5];
                    this.sendbuf[5] = decarr[4];
                    this.sendbuf[6] = decarr[3];
                    this.sendbuf[7] = decarr[2];
                    this.sendbuf[8] = decarr[1];
                    this.sendbuf[9] = decarr[0];
                    sum ^= this.sendbuf[9];
                    sum ^= this.sendbuf[8];
                    sum ^= this.sendbuf[7];
                    sum ^= this.sendbuf[6];
                    sum ^= this.sendbuf[5];
                    sum ^= this.sendbuf[4];
                    sum ^= this.sendbuf[3];
                    sum ^= this.sendbuf[2];
                    sum ^= this.sendbuf[1];
                    sum ^= this.sendbuf[0];
                    this.sendbuf[10] = sum;
                    if (this.com.IsOpen)
                    {
                        this.com.Write(sendbuf, 0, 11);
                    }
                }
            }
            else if (currentmode == datamode.Parallel9)
            {
                // Same divisor 6 as Parallel8, over 60000000000 to 90000000000 Hz.
                if (Frequency < 60000000000 || Frequency > 90000000000)
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
                else
                {
                    byte sum = 0;
                    byte[] decarr = BitConverter.GetBytes((ulong)(Frequency * 10 / 6));
                    this.sendbuf[2] = 0x02;
                    this.sendbuf[3] = 0x06;

                    this.sendbuf[4] = decarr[5];
                    this.sendbuf[5] = decarr[4];
                    this.sendbuf[6] = decarr[3];
                    this.sendbuf[7] = decarr[2];
                    this.sendbuf[8] = decarr[1];
                    this.sendbuf[9] = decarr[0];

                    sum ^= this.sendbuf[9];
                    sum ^= this.sendbuf[8];
                    sum ^= this.sendbuf[7];
                    sum ^= this.sendbuf[6];
                    sum ^= this.sendbuf[5];
                    sum ^= this.sendbuf[4];
                    sum ^= this.sendbuf[3];
                    sum ^= this.sendbuf[2];
                    sum ^= this.sendbuf[1];
                    sum ^= this.sendbuf[0];
                    this.sendbuf[10] = sum;
                    if (this.com.IsOpen)
                    {
                        this.com.Write(sendbuf, 0, 11);
                    }
                }
            }
            else if (currentmode == datamode.Parallel10)
            {
                // Divisor 12 like Parallel5 and Parallel6, over 75000000000 to 110000000000 Hz. At
                // the top of the band the code is 1100000000000 / 12, truncated to 91666666666.
                if (Frequency < 75000000000 || Frequency > 110000000000)
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
                else
                {
                    byte sum = 0;
                    byte[] decarr = BitConverter.GetBytes((ulong)(Frequency * 10 / 12));
                    this.sendbuf[2] = 0x02;
                    this.sendbuf[3] = 0x06;

                    this.sendbuf[4] = decarr[5];
                    this.sendbuf[5] = decarr[4];
                    this.sendbuf[6] = decarr[3];
                    this.sendbuf[7] = decarr[2];
                    this.sendbuf[8] = decarr[1];
                    this.sendbuf[9] = decarr[0];

                    sum ^= this.sendbuf[9];
                    sum ^= this.sendbuf[8];
                    sum ^= this.sendbuf[7];
                    sum ^= this.sendbuf[6];
                    sum ^= this.sendbuf[5];
                    sum ^= this.sendbuf[4];
                    sum ^= this.sendbuf[3];
                    sum ^= this.sendbuf[2];
                    sum ^= this.sendbuf[1];
                    sum ^= this.sendbuf[0];
                    this.sendbuf[10] = sum;
                    if (this.com.IsOpen)
                    {
                        this.com.Write(sendbuf, 0, 11);
                    }
                }
            }
            else if (currentmode == datamode.Parallel11)
            {
                // Only this mode sends eight bytes after the header, and its code is plain tenths
                // of a hertz with no divisor.
                if (Frequency < 20000000000 || Frequency > 40000000000)
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
                else
                {
                    byte sum = 0;
                    // decarr starts empty. Inside the band checked above, one of the two tests
                    // below always matches, so decarr holds eight bytes by the time it is indexed.
                    byte[] decarr = new byte[0]; 
                    double freq_double = double.Parse(Frequency.ToString());
                    if (freq_double >= 2E+10 && freq_double < 3E+10)
                    {
                        decarr = BitConverter.GetBytes((ulong)(Frequency * 10));
                    }
                    else if(freq_double >= 3E+10 && freq_double <= 4E+10)
                    {
                        decarr = BitConverter.GetBytes((ulong)(Frequency * 10));
                    }


                    // Same 0x02 in byte 2 as the six-byte frames, but 0x08 in byte 3 and two extra
                    // fixed bytes after the code.
                    this.sendbuf[2] = 0x02;
                    this.sendbuf[3] = 0x08;

                    // Same most-significant-first copy of the low six bytes as in the SPI frame.
                    this.sendbuf[4] = decarr[5];
                    this.sendbuf[5] = decarr[4];
                    this.sendbuf[6] = decarr[3];
                    this.sendbuf[7] = decarr[2];
                    this.sendbuf[8] = decarr[1];
                    this.sendbuf[9] = decarr[0];

                    // Two constant bytes follow the code; the checksum below covers them too.
                    this.sendbuf[10] = 0x06;
                    this.sendbuf[11] = 0x0E;

                    // The XOR of bytes 0 to 11 goes to index 12, giving a 13-byte frame.
                    sum ^= this.sendbuf[11];
                    sum ^= this.sendbuf[10];
                    sum ^= this.sendbuf[9];
                    sum ^= this.sendbuf[8];
                    sum ^= this.sendbuf[7];
                    sum ^= this.sendbuf[6];
                    sum ^= this.sendbuf[5];
                    sum ^= this.sendbuf[4];
                    sum ^= this.sendbuf[3];
                    sum ^= this.sendbuf[2];
                    sum ^= this.sendbuf[1];
                    sum ^= this.sendbuf[0];
                    this.sendbuf[12] = sum;
                    if (this.com.IsOpen)
                    {
                        this.com.Write(sendbuf, 0, 13);
                    }
                }
            }
        }

        #endregion
        /// <summary>
        /// Commits the typed value when the box loses focus: it reads the value in hertz, checks it
        /// against the band for the current mode, then stores, redraws and sends it. Each test
        /// calls GetFrequency again and parses the text afresh. On bad text the first call shows
        /// its own box and returns 0, the &amp;&amp; stops there, and the else branch then shows a
        /// second, range box.
        /// </summary>
        private void frequency_LostFocus(object sender, RoutedEventArgs e)
        {
            if (this.currentmode == datamode.Parallel2)
            {
                if (GetFrequency() >= 1250000000 && GetFrequency() <= 20000000000)
                {
                    // Storing first matters, because RefresFreqDisplay and setCenterFreq_FREQATTL
                    // both read Frequency and not the text box. The refresh then rewrites the text
                    // from the stored value.
                    Frequency = GetFrequency();
                    RefresFreqDisplay();
                    this.setCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");
                }
            }
            else if (this.currentmode == datamode.Parallel3)
            {
                // The bands tested here for Parallel3 to Parallel11 match the ones
                // setCenterFreq_FREQATTL checks again, so a value that passes here is not refused
                // there.
                if (GetFrequency() >= 40000000000 && GetFrequency() <= 60000000000)
                {
                    Frequency = GetFrequency();
                    RefresFreqDisplay();
                    this.setCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");
                }
            }
            else if (this.currentmode == datamode.Parallel4)
            {
                if (GetFrequency() >= 33000000000 && GetFrequency() <= 50000000000)
                {
                    Frequency = GetFrequency();
                    RefresFreqDisplay();
                    this.setCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");
                }
            }
            else if (this.currentmode == datamode.Parallel5)
            {
                // Parallel5 and Parallel6 share the 110000000000 Hz lower limit but stop at
                // different upper limits.
                if (GetFrequency() >= 110000000000 && GetFrequency() <= 140000000000)
                {
                    Frequency = GetFrequency();
                    RefresFreqDisplay();
                    this.setCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");
                }
            }
            else if (this.currentmode == datamode.Parallel6)
            {
                if (GetFrequency() >= 110000000000 && GetFrequency() <= 160000000000)
                {
                    Frequency = GetFrequency();
                    RefresFreqDisplay();
                    this.setCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");
                }
            }
            else if (this.currentmode == datamode.Parallel7)
            {
                if (GetFrequency() >= 22000000000 && GetFrequency() <= 42000000000)
                {
                    Frequency = GetFrequency();
                    RefresFreqDisplay();
                    this.setCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");
                }
            }
            else if (this.currentmode == datamode.Parallel8)
            {
                if (GetFrequency() >= 50000000000 && GetFrequency() <= 75000000000)
                {
                    Frequency = GetFrequency();
                    RefresFreqDisplay();
                    this.setCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");
                }
            }
            else if (this.currentmode == datamode.Parallel9)
            {
                if (GetFrequency() >= 60000000000 && GetFrequency() <= 90000000000)
                {
                    Frequency = GetFrequency();
                    RefresFreqDisplay();
                    this.setCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");
                }
            }
            else if (this.currentmode == datamode.Parallel10)
            {
                if (GetFrequency() >= 75000000000 && GetFrequency() <= 110000000000)
                {
                    Frequency = GetFrequency();
                    RefresFreqDisplay();
                    this.setCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");
                }
            }
            else if (this.currentmode == datamode.Parallel11)
            {
                // This band, 20000000000 to 40000000000 Hz, is the one the 13-byte frame is built
                // for.
                if (GetFrequency() >= 20000000000 && GetFrequency() <= 40000000000)
                {
                    Frequency = GetFrequency();
                    RefresFreqDisplay();
                    this.setCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");
                }
            }
            else
            {
                // Any mode not listed above, including SPI and Parallel, accepts 200000000 to
                // 20000000000 Hz. setCenterFreq_FREQATTL does no range check of its own for SPI
                // and Parallel, so this is their only bound.
                if (GetFrequency() >= 200000000 && GetFrequency() <= 20000000000)
                {
                    Frequency = GetFrequency();
                    RefresFreqDisplay();
                    this.setCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");
                }
            }
        }

        /// <summary>
        /// Adds FrequencyStep to the value currently in the text box, not to the stored Frequency,
        /// so an edited but uncommitted entry is the base. The sum must fall in the band of the
        /// mode. Parallel3 to Parallel10 also need a step of at least the multiplication factor in
        /// tenths of a hertz, and Parallel11 at least 0.4 Hz. A passing sum is stored, redrawn and
        /// sent just like a committed entry.
        /// </summary>
        private void Increase_Click(object sender, RoutedEventArgs e)
        {
            if (this.currentmode == datamode.Parallel2)
            {
                // This mode and the final else branch check only the band; they enforce no minimum
                // step.
                if (GetFrequency() + FrequencyStep >= 1250000000 && GetFrequency() + FrequencyStep <= 20000000000)
                {
                    Frequency = FrequencyStep + GetFrequency();
                    RefresFreqDisplay();
                    this.setCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
            }
            else if (this.currentmode == datamode.Parallel3)
            {
                if (GetFrequency() + FrequencyStep >= 40000000000 && GetFrequency() + FrequencyStep <= 60000000000)
                {
                    // int.Parse throws on text that is not a whole number, and nothing here
                    // catches it. The factor is read only after the band test has passed.
                    int mf = int.Parse(Multiplication.Text);
                    // Compares the step in tenths of a hertz with the factor. Example: with a
                    // factor of 4, a step of 0.3 Hz gives 3 < 4 and is refused, while 0.4 Hz gives
                    // 4 and is accepted.
                    if (FrequencyStep * 10 < mf)
                    {
                        MessageBox.Show("The frequency step is out of range, and the minimum step is 0.1Hz * Multiplication factor.", "Warning");
                    }
                    else
                    {
                        // The sum is computed again from the text rather than reused from the
                        // test, so the text is parsed once more here.
                        Frequency = FrequencyStep + GetFrequency();
                        RefresFreqDisplay();
                        this.setCenterFreq_FREQATTL();
                    }
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
            }
            else if (this.currentmode == datamode.Parallel4)
            {
                if (GetFrequency() + FrequencyStep >= 33000000000 && GetFrequency() + FrequencyStep <= 50000000000)
                {
                    int mf = int.Parse(Multiplication.Text);
                    if (FrequencyStep * 10 < mf)
                    {
                        MessageBox.Show("The frequency step is out of range, and the minimum step is 0.1Hz * Multiplication factor.", "Warning");
                    }
                    else
                    {
                        Frequency = FrequencyStep + GetFrequency();
                        RefresFreqDisplay();
                        this.setCenterFreq_FREQATTL();
                    }
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
            }
            else if (this.currentmode == datamode.Parallel5)
            {
                if (GetFrequency() + FrequencyStep >= 110000000000 && GetFrequency() + FrequencyStep <= 140000000000)
                {
                    int mf = int.Parse(Multiplication.Text);
                    if (FrequencyStep * 10 < mf)
                    {
                        MessageBox.Show("The frequency step is out of range, and the minimum step is 0.1Hz * Multiplication factor.", "Warning");
                    }
                    else
                    {
                        Frequency = FrequencyStep + GetFrequency();
                        RefresFreqDisplay();
                        this.setCenterFreq_FREQATTL();
                    }
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
            }
            else if (this.currentmode == datamode.Parallel6)
            {
                if (GetFrequency() + FrequencyStep >= 110000000000 && GetFrequency() + FrequencyStep <= 160000000000)
                {
                    int mf = int.Parse(Multiplication.Text);
                    if (FrequencyStep * 10 < mf)
                    {
                        MessageBox.Show("The frequency step is out of range, and the minimum step is 0.1Hz * Multiplication factor.", "Warning");
                    }
                    else
                    {
                        Frequency = FrequencyStep + GetFrequency();
                        RefresFreqDisplay();
                        this.setCenterFreq_FREQATTL();
                    }
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
            }
            else if (this.currentmode == datamode.Parallel7)
            {
                if (GetFrequency() + FrequencyStep >= 22000000000 && GetFrequency() + FrequencyStep <= 42000000000)
                {
                    int mf = int.Parse(Multiplication.Text);
                    if (FrequencyStep * 10 < mf)
                    {
                        MessageBox.Show("The frequency step is out of range, and the minimum step is 0.1Hz * Multiplication factor.", "Warning");
                    }
                    else
                    {
                        Frequency = FrequencyStep + GetFrequency();
                        RefresFreqDisplay();
                        this.setCenterFreq_FREQATTL();
                    }
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
            }
            else if (this.currentmode == datamode.Parallel8)
            {
                if (GetFrequency() + FrequencyStep >= 50000000000 && GetFrequency() + FrequencyStep <= 75000000000)
                {
                    int mf = int.Parse(Multiplication.Text);
                    if (FrequencyStep * 10 < mf)
                    {
                        MessageBox.Show("The frequency step is out of range, and the minimum step is 0.1Hz * Multiplication factor.", "Warning");
                    }
                    else
                    {
                        Frequency = FrequencyStep + GetFrequency();
                        RefresFreqDisplay();
                        this.setCenterFreq_FREQATTL();
                    }
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
            }
            else if (this.currentmode == datamode.Parallel9)
            {
                if (GetFrequency() + FrequencyStep >= 60000000000 && GetFrequency() + FrequencyStep <= 90000000000)
                {
                    int mf = int.Parse(Multiplication.Text);
                    if (FrequencyStep * 10 < mf)
                    {
                        MessageBox.Show("The frequency step is out of range, and the minimum step is 0.1Hz * Multiplication factor.", "Warning");
                    }
                    else
                    {
                        Frequency = FrequencyStep + GetFrequency();
                        RefresFreqDisplay();
                        this.setCenterFreq_FREQATTL();
                    }
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
            }
            else if (this.currentmode == datamode.Parallel10)
            {
                if (GetFrequency() + FrequencyStep >= 75000000000 && GetFrequency() + FrequencyStep <= 110000000000)
                {
                    int mf = int.Parse(Multiplication.Text);
                    if (FrequencyStep * 10 < mf)
                    {
                        MessageBox.Show("The frequency step is out of range, and the minimum step is 0.1Hz * Multiplication factor.", "Warning");
                    }
                    else
                    {
                        Frequency = FrequencyStep + GetFrequency();
                        RefresFreqDisplay();
                        this.setCenterFreq_FREQATTL();
                    }
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
            }
            else if (this.currentmode == datamode.Parallel11)
            {
                // Same band as in frequency_LostFocus for this mode, applied to the value after
                // the step is added.
                if (GetFrequency() + FrequencyStep >= 20000000000 && GetFrequency() + FrequencyStep <= 40000000000)
                {
                    // Uses a fixed threshold instead of the Multiplication box. A step under 0.4
                    // Hz, that is under 4 tenths, is refused, and 0.4 Hz itself passes.
                    if (FrequencyStep * 10 < 4)
                    {
                        MessageBox.Show("The frequency step is out of range, and the minimum step is 0.4Hz.", "Warning");
                    }
                    else
                    {
                        Frequency = FrequencyStep + GetFrequency();
                        RefresFreqDisplay();
                        this.setCenterFreq_FREQATTL();
                    }
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
            }

            else
            {
                // Same default band as in frequency_LostFocus, applied after adding the step.
                // Example: 19.9 typed in GHz plus a 200000000 Hz step reaches 20100000000 and is
                // refused.
                if (GetFrequency() + FrequencyStep >= 200000000 && GetFrequency() + FrequencyStep <= 20000000000)
                {
                    // Same order as in frequency_LostFocus: store, redraw, then send.
                    Frequency = FrequencyStep + GetFrequency();
                    RefresFreqDisplay();
                    this.setCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
            }
        }
    }
}
