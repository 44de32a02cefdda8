/*
 * Lets the user set a first frequency and start or stop hopping between two frequencies on the
 * port held in com, with a separate allowed frequency window for each datamode. Frequency1 can
 * change in three ways: typed text parsed by getfreq1 on focus loss or Enter, mouse-wheel steps,
 * and Up/Down key steps. Each path checks the result against the current mode's bounds.
 * startjump_Click validates Frequency1 and Frequency2 for the mode, sends both points with their
 * delays, then enables hopping and sets isjumpfreq. While isjumpfreq is true, each edit path calls
 * reloadval after its change, so edits made during hopping go through that call.
 */
using System;
using System.IO.Ports;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MessageBox = System.Windows.MessageBox;

namespace freqset
{
    /// <summary>
    /// Window5.xaml 的交互逻辑
    /// </summary>
    public partial class Window5 : Window
    {
        /// <summary>
        /// 在源设备部分发送变频设置命令
        /// </summary>
        private void startjump_Click(object sender, RoutedEventArgs e)
        {
            // When the port is not open the click does nothing: no message is shown, the button
            // label stays as it is and isjumpfreq keeps its value.
            if (com.IsOpen)
            {
                    // isjumpfreq decides which way the button toggles. When true, the click stops
                    // hopping. When false, the click tries to start it, and it starts only if the
                    // mode's frequency checks pass.
                    if (isjumpfreq)
                    {
                        // The stop path calls disen_jumpfreq, restores the start label and clears
                        // the flag, so the next click takes the start branch again.
                        disen_jumpfreq();
                        startjump.Content = "Hopping Start";
                        isjumpfreq = false;
                    }
                    else
                    {
                        // Parallel and SPI use the same 2E8 to 2E10 window as the final else
                        // branch, but here both frequencies are sent unchanged, without the 1.05E9
                        // subtraction applied there.
                        if (this.currentmode == datamode.Parallel || this.currentmode == datamode.SPI)
                        {
                            // Only two checks are made: the lower bound of Frequency1 and the
                            // upper bound of Frequency2. For example, Frequency1 = 1.5E8 shows the
                            // FREQ1 warning, nothing is sent, and isjumpfreq stays false, so the
                            // next click runs the same checks again.
                            if (Frequency1 < 2.00E8)
                            {
                                MessageBox.Show("can not Increase frequency,try change FREQ1", "Warning");
                            }
                            else if (Frequency2 > 2.00E10)
                            {
                                MessageBox.Show("can not Increase frequency,try change FREQ2", "Warning");
                            }                           
                            else
                            {
                                // The label changes only in this branch, after both checks have
                                // passed, so a warning leaves the button reading "Hopping Start".
                                startjump.Content = "Hopping Stop";
                                // 发送f1
                                sendjumpfreq1(Frequency1, Delay1, 0);
                                // 发送f2
                                sendjumpfreq1(Frequency2, Delay2, 1);    
                                // 允许外触发进行周跳
                                en_jumpfreq();
                                // 置按过标记为true（后续外触发进行周期扫描）
                                isjumpfreq = true;
                            }
                        }
                        else if (this.currentmode == datamode.Parallel3)
                        {
                            // Parallel3 accepts hopping when Frequency1 is at least 4.0E10 and
                            // Frequency2 is at most 6.0E10. This is the same 40E9 to 60E9 window
                            // that getfreq1 and the wheel and key handlers use for this mode.
                            if (Frequency1 < 4.0E10)
                            {
                                MessageBox.Show("can not Increase frequency,try change FREQ1", "Warning");
                            }
                            else if (Frequency2 > 6.0E10)
                            {
                                MessageBox.Show("can not Increase frequency,try change FREQ2", "Warning");
                            }
                            else
                            {
                                startjump.Content = "Hopping Stop";
                                // The first point goes out with index 0 and Delay1, and the second
                                // with index 1 and Delay2. Both are sent before en_jumpfreq, so
                                // hopping is enabled only after the full pair has been written.
                                sendjumpfreq1(Frequency1, Delay1, 0);
                                sendjumpfreq1(Frequency2, Delay2, 1);
                                en_jumpfreq();
                                isjumpfreq = true;
                            }
                        }
                        else if (this.currentmode == datamode.Parallel4)
                        {
                            // Parallel4 window: Frequency1 at least 3.3E10 and Frequency2 at most
                            // 5.0E10, the same as getfreq1's 33E9 to 50E9 range for this mode.
                            if (Frequency1 < 3.3E10)
                            {
                                MessageBox.Show("can not Increase frequency,try change FREQ1", "Warning");
                            }
                            else if (Frequency2 > 5.0E10)
                            {
                                MessageBox.Show("can not Increase frequency,try change FREQ2", "Warning");
                            }
                            else
                            {
                                startjump.Content = "Hopping Stop";
                                sendjumpfreq1(Frequency1, Delay1, 0);
                                sendjumpfreq1(Frequency2, Delay2, 1);
                                en_jumpfreq();
                                isjumpfreq = true;
                            }
                        }
                        else if (this.currentmode == datamode.Parallel5)
                        {
                            // Parallel5 window: Frequency1 at least 110E9 and Frequency2 at most
                            // 140E9. A Frequency1 of 105E9 is rejected with the FREQ1 warning.
                            if (Frequency1 < 110E9)
                            {
                                MessageBox.Show("can not Increase frequency,try change FREQ1", "Warning");
                            }
                            else if (Frequency2 > 140E9)
                            {
                                MessageBox.Show("can not Increase frequency,try change FREQ2", "Warning");
                            }
                            else
                            {
                                startjump.Content = "Hopping Stop";
                                sendjumpfreq1(Frequency1, Delay1, 0);
                                sendjumpfreq1(Frequency2, Delay2, 1);
                                en_jumpfreq();
                                isjumpfreq = true;
                            }
                        }
                        else if (this.currentmode == datamode.Parallel6)
                        {
                            // Parallel6 shares Parallel5's 110E9 lower bound but allows Frequency2
                            // up to 160E9.
                            if (Frequency1 < 110E9)
                            {
                                MessageBox.Show("can not Increase frequency,try change FREQ1", "Warning");
                            }
                            else if (Frequency2 > 160E9)
                            {
                                MessageBox.Show("can not Increase frequency,try change FREQ2", "Warning");
                            }
                            else
                            {
                                startjump.Content = "Hopping Stop";
                                sendjumpfreq1(Frequency1, Delay1, 0);
                                sendjumpfreq1(Frequency2, Delay2, 1);
                                en_jumpfreq();
                                isjumpfreq = true;
                            }
                        }
                        else if (this.currentmode == datamode.Parallel7)
                        {
                            // Parallel7 window: Frequency1 at least 22E9 and Frequency2 at most
                            // 42E9.
                            if (Frequency1 < 22E9)
                            {
                                MessageBox.Show("can not Increase frequency,try change FREQ1", "Warning");
                            }
                            else if (Frequency2 > 42E9)
                            {
                                MessageBox.Show("can not Increase frequency,try change FREQ2", "Warning");
                            }
                            else
                            {
                                startjump.Content = "Hopping Stop";
                                sendjumpfreq1(Frequency1, Delay1, 0);
                                sendjumpfreq1(Frequency2, Delay2, 1);
                                en_jumpfreq();
                                isjumpfreq = true;
                            }
                        }
                        else if (this.currentmode == datamode.Parallel8)
                        {
                            // Parallel8 window: Frequency1 at least 50E9 and Frequency2 at most
                            // 75E9.
                            if (Frequency1 < 50E9)
                            {
                                MessageBox.Show("can not Increase frequency,try change FREQ1", "Warning");
                            }
                            else if (Frequency2 > 75E9)
                            {
                                MessageBox.Show("can not Increase frequency,try change FREQ2", "Warning");
                            }
                            else
                            {
                                startjump.Content = "Hopping Stop";
                                sendjumpfreq1(Frequency1, Delay1, 0);
                                sendjumpfreq1(Frequency2, Delay2, 1);
                                en_jumpfreq();
                                isjumpfreq = true;
                            }
                        }
                        else if (this.currentmode == datamode.Parallel9)
                        {
                            // Parallel9 window: Frequency1 at least 60E9 and Frequency2 at most
                            // 90E9.
                            if (Frequency1 < 60E9)
                            {
                                MessageBox.Show("can not Increase frequency,try change FREQ1", "Warning");
                            }
                            else if (Frequency2 > 90E9)
                            {
                                MessageBox.Show("can not Increase frequency,try change FREQ2", "Warning");
                            }
                            else
                            {
                                startjump.Content = "Hopping Stop";
                                sendjumpfreq1(Frequency1, Delay1, 0);
                                sendjumpfreq1(Frequency2, Delay2, 1);
                                en_jumpfreq();
                                isjumpfreq = true;
                            }
                        }
                        else if (this.currentmode == datamode.Parallel10)
                        {
                            // Parallel10 window: Frequency1 at least 75E9 and Frequency2 at most
                            // 110E9.
                            if (Frequency1 < 75E9)
                            {
                                MessageBox.Show("can not Increase frequency,try change FREQ1", "Warning");
                            }
                            else if (Frequency2 > 110E9)
                            {
                                MessageBox.Show("can not Increase frequency,try change FREQ2", "Warning");
                            }
                            else
                            {
                                startjump.Content = "Hopping Stop";
                                sendjumpfreq1(Frequency1, Delay1, 0);
                                sendjumpfreq1(Frequency2, Delay2, 1);
                                en_jumpfreq();
                                isjumpfreq = true;
                            }
                        }
                        else if (this.currentmode == datamode.Parallel11)
                        {
                            // Parallel11 window: Frequency1 at least 20E9 and Frequency2 at most
                            // 40E9.
                            if (Frequency1 < 20E9)
                            {
                                MessageBox.Show("can not Increase frequency,try change FREQ1", "Warning");
                            }
                            else if (Frequency2 > 40E9)
                            {
                                MessageBox.Show("can not Increase frequency,try change FREQ2", "Warning");
                            }
                            else
                            {
                                startjump.Content = "Hopping Stop";
                                sendjumpfreq1(Frequency1, Delay1, 0);
                                sendjumpfreq1(Frequency2, Delay2, 1);
                                en_jumpfreq();
                                isjumpfreq = true;
                            }
                        }
                        else
                        {
                            // This branch takes every mode not named above, Parallel2 included. It
                            // checks the 2E8 to 2E10 window, although getfreq1 uses a 1.25E9 lower
                            // bound for Parallel2.
                            if (Frequency1 < 2.00E8)
                            {
                                MessageBox.Show("can not Increase frequency,try change FREQ1", "Warning");
                            }
                            else if (Frequency2 > 2.00E10)
                            {
                                MessageBox.Show("can not Increase frequency,try change FREQ2", "Warning");
                            }
                            else
                            {
                                startjump.Content = "Hopping Stop";
                                // Only this branch subtracts 1.05E9 from both frequencies before
                                // sending; the delays pass through as they are. For example,
                                // Frequency1 = 5E9 and Frequency2 = 8E9 are sent as 3.95E9 and
                                // 6.95E9. The stored fields are not changed, and the 3E9 gap
                                // between the points is kept.
                                sendjumpfreq1(Frequency1-1.05E9, Delay1, 0);
                                sendjumpfreq1(Frequency2-1.05E9, Delay2, 1);
                                // en_jumpfreq and the flag come after both sends, as in the other
                                // branches, so a later click takes the stop path.
                                en_jumpfreq();
                                isjumpfreq = true;
                            }
                        }
                    }        
                }

        }

        /// <summary>
        /// 处理设置频率信息
        /// </summary>
        private void getfreq1()
        {
            // Parses frequency1.Text, scales it to Hz using CurrentFREQunit1, and stores it in
            // Frequency1 only if the result lies within the current mode's inclusive window. Every
            // mode branch has the same structure; only the bounds differ. Rejected input leaves
            // Frequency1 as it was.
            if (this.currentmode == datamode.Parallel2)
            {
                // The pattern accepts one or more digits, optionally followed by a dot and more
                // digits, as in "12", "12." or "12.5". It rejects signs, exponents, a leading dot
                // and inner spaces, so negative or scientific entries never reach the conversion.
                Regex r = new Regex(@"(^\d+\.?\d*$)");
                if (!r.IsMatch(frequency1.Text.Trim()))
                {
                    // On a pattern mismatch only this message appears; Frequency1 and the unit are
                    // left untouched.
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");
                }
                else
                {
                    double val = Convert.ToDouble(frequency1.Text);
                    // The entered number is multiplied up to Hz first, and the mode bounds are
                    // always compared in Hz, whatever unit is selected.
                    switch (CurrentFREQunit1)
                    {
                        case FREQUNIT.Hz:
                            // Parallel2 window is 1.25E9 to 20E9 Hz, both ends inclusive. Entering
                            // 1200000000 in Hz is rejected; 1250000000 is accepted.
                            if (val < 1.25E9 || val > 20E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                // The cast to long drops any fractional Hz, so 1250000000.7 Hz is
                                // stored as 1250000000.
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.KHz:
                            // Example in kHz: "1500000" becomes 1.5E9 Hz, which lies inside
                            // Parallel2's window and is stored.
                            val *= 1E3;
                            if (val < 1.25E9 || val > 20E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.MHz:
                            // Example in MHz: "1250" becomes 1.25E9 Hz, exactly the lower bound,
                            // and is accepted because the comparison uses strict less-than.
                            val *= 1E6;
                            if (val < 1.25E9 || val > 20E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.GHz:
                            // Example in GHz: "20" becomes 20E9 Hz and is accepted at the upper
                            // bound; "20.5" becomes 20.5E9 and shows the range error.
                            val *= 1E9;
                            if (val < 1.25E9 || val > 20E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = val;
                            }
                            break;
                        // A unit value not matched above falls here, and the input is then ignored
                        // with no message.
                        default:
                            break;
                    }
                }

            }
            else if (this.currentmode == datamode.Parallel3)
            {
                // Parallel3 accepts 40E9 to 60E9 Hz after scaling to Hz. This matches the checks
                // in startjump_Click and the wheel and key handlers for this mode.
                Regex r = new Regex(@"(^\d+\.?\d*$)");
                if (!r.IsMatch(frequency1.Text.Trim()))
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");
                }
                else
                {
                    double val = Convert.ToDouble(frequency1.Text);
                    switch (CurrentFREQunit1)
                    {
                        case FREQUNIT.Hz:
                            if (val < 40E9 || val > 60E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.KHz:
                            val *= 1E3;
                            if (val < 40E9 || val > 60E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.MHz:
                            // Example: "45000" in MHz becomes 45E9 Hz and is stored; "35000"
                            // becomes 35E9 Hz and is rejected.
                            val *= 1E6;
                            if (val < 40E9 || val > 60E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.GHz:
                            val *= 1E9;
                            if (val < 40E9 || val > 60E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = val;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            else if (this.currentmode == datamode.Parallel4)
            {
                // Parallel4 accepts 33E9 to 50E9 Hz.
                Regex r = new Regex(@"(^\d+\.?\d*$)");
                if (!r.IsMatch(frequency1.Text.Trim()))
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");
                }
                else
                {
                    double val = Convert.ToDouble(frequency1.Text);
                    switch (CurrentFREQunit1)
                    {
                        case FREQUNIT.Hz:
                            if (val < 33E9 || val > 50E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.KHz:
                            val *= 1E3;
                            if (val < 33E9 || val > 50E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.MHz:
                            val *= 1E6;
                            if (val < 33E9 || val > 50E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.GHz:
                            // Example: "33" in GHz gives 33E9 Hz, exactly the lower bound, and is
                            // accepted; "32.9" is rejected.
                            val *= 1E9;
                            if (val < 33E9 || val > 50E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = val;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            else if (this.currentmode == datamode.Parallel5)
            {
                // Parallel5 accepts 110E9 to 140E9 Hz. Values this large exceed int but fit easily
                // in the double and long used here.
                Regex r = new Regex(@"(^\d+\.?\d*$)");
                if (!r.IsMatch(frequency1.Text.Trim()))
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");
                }
                else
                {
                    double val = Convert.ToDouble(frequency1.Text);
                    switch (CurrentFREQunit1)
                    {
                        case FREQUNIT.Hz:
                            if (val < 110E9 || val > 140E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.KHz:
                            val *= 1E3;
                            if (val < 110E9 || val > 140E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.MHz:
                            val *= 1E6;
                            if (val < 110E9 || val > 140E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.GHz:
                            val *= 1E9;
                            if (val < 110E9 || val > 140E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = val;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            else if (this.currentmode == datamode.Parallel6)
            {
               
                // Parallel6 accepts 110E9 to 160E9 Hz, the same lower bound as Parallel5 with a
                // higher ceiling.
                Regex r = new Regex(@"(^\d+\.?\d*$)");
                if (!r.IsMatch(frequency1.Text.Trim()))
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");
                }
                else
                {
                    double val = Convert.ToDouble(frequency1.Text);
                    switch (CurrentFREQunit1)
                    {
                        case FREQUNIT.Hz:
                            if (val < 110E9 || val > 160E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.KHz:
                            val *= 1E3;
                            if (val < 110E9 || val > 160E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.MHz:
                            val *= 1E6;
                            if (val < 110E9 || val > 160E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.GHz:
                            val *= 1E9;
                            if (val < 110E9 || val > 160E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = val;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            else if (this.currentmode == datamode.Parallel7)
            {
                // Parallel7 accepts 22E9 to 42E9 Hz.
                Regex r = new Regex(@"(^\d+\.?\d*$)");
                if (!r.IsMatch(frequency1.Text.Trim()))
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");
                }
                else
                {
                    double val = Convert.ToDouble(frequency1.Text);
                    switch (CurrentFREQunit1)
                    {
                        case FREQUNIT.Hz:
                            if (val < 22E9 || val > 42E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.KHz:
                            val *= 1E3;
                            if (val < 22E9 || val > 42E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.MHz:
                            val *= 1E6;
                            if (val < 22E9 || val > 42E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.GHz:
                            val *= 1E9;
                            if (val < 22E9 || val > 42E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = val;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            else if (this.currentmode == datamode.Parallel8)
            {
                
                // Parallel8 accepts 50E9 to 75E9 Hz.
                Regex r = new Regex(@"(^\d+\.?\d*$)");
                if (!r.IsMatch(frequency1.Text.Trim()))
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");
                }
                else
                {
                    double val = Convert.ToDouble(frequency1.Text);
                    switch (CurrentFREQunit1)
                    {
                        case FREQUNIT.Hz:
                            if (val < 50E9 || val > 75E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.KHz:
                            val *= 1E3;
                            if (val < 50E9 || val > 75E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.MHz:
                            val *= 1E6;
                            if (val < 50E9 || val > 75E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.GHz:
                            val *= 1E9;
                            if (val < 50E9 || val > 75E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = val;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            else if (this.currentmode == datamode.Parallel9)
            {
                
                // Parallel9 accepts 60E9 to 90E9 Hz.
                Regex r = new Regex(@"(^\d+\.?\d*$)");
                if (!r.IsMatch(frequency1.Text.Trim()))
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");
                }
                else
                {
                    double val = Convert.ToDouble(frequency1.Text);
                    switch (CurrentFREQunit1)
                    {
                        case FREQUNIT.Hz:
                            if (val < 60E9 || val > 90E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.KHz:
                            val *= 1E3;
                            if (val < 60E9 || val > 90E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.MHz:
                            val *= 1E6;
                            if (val < 60E9 || val > 90E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.GHz:
                            val *= 1E9;
                            if (val < 60E9 || val > 90E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = val;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            else if (this.currentmode == datamode.Parallel10)
            {
              
                // Parallel10 accepts 75E9 to 110E9 Hz.
                Regex r = new Regex(@"(^\d+\.?\d*$)");
                if (!r.IsMatch(frequency1.Text.Trim()))
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");
                }
                else
                {
                    double val = Convert.ToDouble(frequency1.Text);
                    switch (CurrentFREQunit1)
                    {
                        case FREQUNIT.Hz:
                            if (val < 75E9 || val > 110E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.KHz:
                            val *= 1E3;
                            if (val < 75E9 || val > 110E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.MHz:
                            val *= 1E6;
                            if (val < 75E9 || val > 110E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.GHz:
                            val *= 1E9;
                            if (val < 75E9 || val > 110E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = val;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            else if (this.currentmode == datamode.Parallel11)
            {
                // Parallel11 accepts 20E9 to 40E9 Hz.
                Regex r = new Regex(@"(^\d+\.?\d*$)");
                if (!r.IsMatch(frequency1.Text.Trim()))
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");
                }
                else
                {
                    double val = Convert.ToDouble(frequency1.Text);
                    switch (CurrentFREQunit1)
                    {
                        case FREQUNIT.Hz:
                            if (val < 20E9 || val > 40E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.KHz:
                            val *= 1E3;
                            if (val < 20E9 || val > 40E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.MHz:
                            val *= 1E6;
                            if (val < 20E9 || val > 40E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.GHz:
                            val *= 1E9;
                            if (val < 20E9 || val > 40E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = val;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                // Every mode not named above, including Parallel and SPI, accepts 2E8 to 20E9 Hz.
                // This matches the bounds startjump_Click checks for those modes.
                Regex r = new Regex(@"(^\d+\.?\d*$)");
                if (!r.IsMatch(frequency1.Text.Trim()))
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");
                }
                else
                {
                    double val = Convert.ToDouble(frequency1.Text);
                    switch (CurrentFREQunit1)
                    {
                        case FREQUNIT.Hz:
                            if (val < 2E8 || val > 20E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.KHz:
                            // Example: "200000" in kHz gives 2E8 Hz, exactly the lower bound, and
                            // is accepted.
                            val *= 1E3;
                            if (val < 2E8 || val > 20E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.MHz:
                            val *= 1E6;
                            if (val < 2E8 || val > 20E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = (long)val;
                            }
                            break;
                        case FREQUNIT.GHz:
                            val *= 1E9;
                            if (val < 2E8 || val > 20E9)
                            {
                                MessageBox.Show("Frequency out range", "Error");
                            }
                            else
                            {
                                Frequency1 = val;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            
        }
        /// <summary>
        /// Leaving the text box applies the typed value through getfreq1.
        /// </summary>
        private void frequency1_LostFocus(object sender, RoutedEventArgs e)
        {
            getfreq1();
            // reloadval runs whenever hopping is active, even if getfreq1 rejected the text and
            // Frequency1 did not change.
            if (isjumpfreq)
            {
                reloadval();
            }
        }
        /// <summary>
        /// Same pattern for the sweep/power box: getfreq3 runs first, then reloadval runs if
        /// hopping is active.
        /// </summary>
        private void Sweep_Freq_Power_LostFocus(object sender, RoutedEventArgs e)
        {
            getfreq3();
            if (isjumpfreq)
            {
                reloadval();
            }
        }
        /// <summary>
        /// Moves Frequency1 by whole steps of Frequency1_step, one step per 120 units of wheel
        /// delta. The integer division rounds toward zero, so a delta of 240 gives two steps and a
        /// delta of 60 gives none. A step that would leave the mode's window is discarded as a
        /// whole; it is not clamped to the bound.
        /// </summary>
        private void frequency1_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Parallel2 and Parallel3 use literal bounds here; all other modes read their bounds
            // from FreqMax and FreqMin.
            if (this.currentmode == datamode.Parallel2)
            {
                //鼠标滚轮滚动1
                if (Frequency1 + Frequency1_step* (e.Delta / 120) <= 20E9 && Frequency1 + Frequency1_step * (e.Delta / 120) >= 1.25E9)
                {
                    // Example: Frequency1 = 1.3E9, step 1E7 and delta -120 give 1.29E9, which is
                    // inside the window and stored after the long cast. Delta -720 would give
                    // 1.24E9, so the whole step is skipped.
                    Frequency1 = (long)(Frequency1 + Frequency1_step * (e.Delta / 120));
                    // changefrequnit1 is called only when the step was accepted, and it receives
                    // the unit already selected.
                    changefrequnit1(CurrentFREQunit1);
                }
                // reloadval is called whether or not the step was accepted, as long as hopping is
                // active.
                if (isjumpfreq)
                {
                    reloadval();
                }
            }
            else if (this.currentmode == datamode.Parallel3)
            {
              
                    //鼠标滚轮滚动1
                    if (Frequency1 + Frequency1_step * (e.Delta / 120) <= 60E9 && Frequency1 + Frequency1_step * (e.Delta / 120) >= 40E9)
                    {
                        // Both bounds are inclusive here, so from 59.9E9 with a 1E8 step the wheel
                        // reaches exactly 60E9.
                        Frequency1 = (long)(Frequency1 + Frequency1_step * (e.Delta / 120));
                        changefrequnit1(CurrentFREQunit1);
                    }
                    if (isjumpfreq)
                    {
                        reloadval();
                    }
            }
            else
            {
                //鼠标滚轮滚动1
                if (Frequency1 + Frequency1_step * (e.Delta / 120) <= FreqMax[(int)currentmode] && Frequency1 + Frequency1_step * (e.Delta / 120) >= FreqMin[(int)currentmode])
                {
                    Frequency1 = (long)(Frequency1 + Frequency1_step * (e.Delta / 120));
                    changefrequnit1(CurrentFREQunit1);
                }
                if (isjumpfreq)
                {
                    reloadval();
                }
            }
        }
        /// <summary>
        /// Up and Down move Frequency1 by one Frequency1_step, and Return applies the typed text
        /// through getfreq1. Other keys are ignored here, and e.Handled is never set, so the text
        /// box still receives every key, arrows included.
        /// </summary>
        private void frequency1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (this.currentmode == datamode.Parallel2)
            {
                if (e.Key == Key.Up)
                {
                    // Up uses a strict less-than, so the ceiling itself is never reached by key.
                    // From 19.9E9 with a 1E8 step, the sum 20E9 fails the test, although the wheel
                    // would accept it.
                    if (Frequency1 + Frequency1_step < 20E9)
                    {
                        Frequency1 = Frequency1 + Frequency1_step;
                        changefrequnit1(CurrentFREQunit1);
                        if ((isjumpfreq))
                        {
                            reloadval();
                        }
                    }
                }
                if (e.Key == Key.Down)
                {
                    // Down is inclusive: from 1.35E9 with a 1E8 step, Frequency1 can drop to
                    // exactly 1.25E9.
                    if (Frequency1 - Frequency1_step >= 1.25E9)
                    {
                        Frequency1 = Frequency1 - Frequency1_step;
                        changefrequnit1(CurrentFREQunit1);
                        if ((isjumpfreq))
                        {
                            reloadval();
                        }
                    }
                }
                // Return does what leaving the field does: it parses and range-checks the text,
                // then calls reloadval if hopping is active.
                if (e.Key == Key.Return)
                {
                    getfreq1();
                    if (isjumpfreq)
                    {
                        reloadval();
                    }
                }
            }
            else if (this.currentmode == datamode.Parallel3)
            {
               
                    if (e.Key == Key.Up)
                    {
                        // Parallel3 keys use the same asymmetry: Up must stay below 60E9, while
                        // Down may land on 40E9.
                        if (Frequency1 + Frequency1_step < 60E9)
                        {
                            Frequency1 = Frequency1 + Frequency1_step;
                            changefrequnit1(CurrentFREQunit1);
                            if ((isjumpfreq))
                            {
                                reloadval();
                            }
                        }
                    }
                    if (e.Key == Key.Down)
                    {
                        if (Frequency1 - Frequency1_step >= 40E9)
                        {
                            Frequency1 = Frequency1 - Frequency1_step;
                            changefrequnit1(CurrentFREQunit1);
                            if ((isjumpfreq))
                            {
                                reloadval();
                            }
                        }
                    }
                    if (e.Key == Key.Return)
                    {
                        getfreq1();
                        if (isjumpfreq)
                        {
                            reloadval();
                        }
                    }
            }
            else
            {
                if (e.Key == Key.Up)
                {
                    // For table-driven modes, the strict ceiling test uses FreqMax at the mode's
                    // index and the inclusive floor test below uses FreqMin.
                    if (Frequency1 + Frequency1_step < FreqMax[(int)currentmode])
                    {
                        Frequency1 = Frequency1 + Frequency1_step;
                        changefrequnit1(CurrentFREQunit1);
                        if ((isjumpfreq))
                        {
                            reloadval();
                        }
                    }
                }
                if (e.Key == Key.Down)
                {
                    // A Down step that would go below FreqMin is ignored, and in that case neither
                    // changefrequnit1 nor reloadval is called.
                    if (Frequency1 - Frequency1_step >= FreqMin[(int)currentmode])
                    {
                        Frequency1 = Frequency1 - Frequency1_step;
                        changefrequnit1(CurrentFREQunit1);
                        if ((isjumpfreq))
                        {
                            reloadval();
                        }
                    }
                }
                if (e.Key == Key.Return)
                {
                    // getfreq1 applies each mode's own literal bounds, so the Return path checks
                    // against those constants rather than the FreqMax and FreqMin used by the
                    // arrow keys.
                    getfreq1();
                    if (isjumpfreq)
                    {
                        reloadval();
                    }
                }
            }
        }

    }
}
