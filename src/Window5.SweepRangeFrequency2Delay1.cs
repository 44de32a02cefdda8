/*
 * Reads and range-checks user input on Window5 for a start/stop pair of sweep frequencies, a
 * second frequency value and a first delay value, all held in fields of the window. getfreq3
 * parses the First_Freq_Power and Last_Freq_Power boxes and scales them to hertz by the unit in
 * CurrentFREQunit2. It tests both values against a band chosen by currentmode and stores them in
 * FirstFreq_Power and EndFreq_Power. The frequency2 handlers move Frequency2 by Frequency2_step on
 * mouse wheel or arrow keys inside the band for currentmode, and pass typed text to getfreq2. The
 * delay1 handlers do the same for Delay1 in nanoseconds between 20 and 500000000. Many paths end
 * by calling reloadval when isjumpfreq is set; getfreq3 does not call it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;


namespace freqset
{
    /// <summary>
    /// Window5.xaml 的交互逻辑
    /// </summary>
    public partial class Window5 : Window
    {
        /// <summary>
        /// Converts the two sweep-range boxes to hertz and stores them only when both pass the band
        /// check for the current mode. Each mode block repeats the same steps. It validates the
        /// text with the regex, converts it to double, and multiplies by the unit factor (Hz 1, KHz
        /// 1000, MHz 1000000, GHz 1000000000). It then compares each value against an inclusive
        /// low/high band. FirstFreq_Power and EndFreq_Power are written together, so on any failure
        /// both keep their previous values and only a message box is shown.
        /// </summary>
        private void getfreq3()
        {

            // Parallel2 band is 1.25e9 to 20e9 Hz, both ends inclusive. Any currentmode not
            // matched by the else-if chain falls through to the final else, which uses 2e8 to
            // 20e9.
            if (currentmode == datamode.Parallel2)
            {
                Regex regex = new Regex(@"(^\d+\.?\d*$)");//对MHZ，KHZ,Hz判断
                // Both boxes must match before anything is converted. The pattern takes one or
                // more digits, an optional single dot and optional trailing digits, so "12", "12."
                // and "12.5" pass while ".5", "-3", "1e9" and an empty box fail and show the input
                // error.
                if (!regex.IsMatch(First_Freq_Power.Text.Trim()) || !regex.IsMatch(Last_Freq_Power.Text.Trim()))
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");

                }
                else
                {
                    // The numbers are still in the user's chosen unit here; scaling to hertz
                    // happens per case below.
                    double fstpowerval = Convert.ToDouble(First_Freq_Power.Text);
                    double endpowerval = Convert.ToDouble(Last_Freq_Power.Text);

                    // CurrentFREQunit2 picks the multiplier. If it holds a value other than the
                    // four cases, no case runs, nothing is stored and no message appears.
                    switch (this.CurrentFREQunit2)
                    {
                        // Hz input is compared as typed: 1500000000 passes the 1.25e9 lower bound
                        // while 1000000000 fails.
                        case FREQUNIT.Hz:
                            if (((fstpowerval >= 1.25e9) && (fstpowerval <= 20e9)) && ((endpowerval >= 1.25e9) && (endpowerval <= 20e9)))
                            {
                                // The long cast drops any fractional hertz, so 1250000000.9 is
                                // stored as 1250000000. Values up to 20e9 do not fit in an int but
                                // fit in a long.
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                // Out-of-band input leaves both stored frequencies as they were;
                                // the text boxes are not reset either.
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        // kHz is multiplied by 1000 before the band test: 1250000 kHz gives 1.25e9
                        // Hz, exactly the lower edge, which passes because the comparison is
                        // inclusive.
                        case FREQUNIT.KHz:
                            fstpowerval *= 1000;
                            endpowerval *= 1000;
                            if (((fstpowerval >= 1.25e9) && (fstpowerval <= 20e9)) && ((endpowerval >= 1.25e9) && (endpowerval <= 20e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        // MHz example: 15000 becomes 15000 * 1000000 = 1.5e10 Hz, inside
                        // 1.25e9..20e9, so both fields can receive 15000000000.
                        case FREQUNIT.MHz:

                            fstpowerval = fstpowerval * 1000000;
                            endpowerval = endpowerval * 1000000;
                            if (((fstpowerval >= 1.25e9) && (fstpowerval <= 20e9)) && ((endpowerval >= 1.25e9) && (endpowerval <= 20e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        // GHz example: 0.5 becomes 5e8 Hz, below 1.25e9, so this mode rejects it
                        // even though the final else band, starting at 2e8, would accept it.
                        case FREQUNIT.GHz:
                            
                            fstpowerval = fstpowerval * 1000000000;
                            endpowerval = endpowerval * 1000000000;
                            if (((fstpowerval >= 1.25e9) && (fstpowerval <= 20e9)) && ((endpowerval >= 1.25e9) && (endpowerval <= 20e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                           
                           
                            break;
                       
                        

                    }       
                }
            }
            else if (currentmode == datamode.Parallel3)
            {
                // Parallel3 repeats the same validate, convert, scale and test steps against a
                // 40e9 to 60e9 Hz band; only the bounds differ from the block above.
                Regex regex = new Regex(@"(^\d+\.?\d*$)");//对MHZ，KHZ,Hz判断
                if (!regex.IsMatch(First_Freq_Power.Text.Trim()) || !regex.IsMatch(Last_Freq_Power.Text.Trim()))
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");

                }
                else
                {
                    double fstpowerval = Convert.ToDouble(First_Freq_Power.Text);
                    double endpowerval = Convert.ToDouble(Last_Freq_Power.Text);

                   
                    switch (this.CurrentFREQunit2)
                    {
                        case FREQUNIT.Hz:
                            if (((fstpowerval >= 40e9) && (fstpowerval <= 60e9)) && ((endpowerval >= 40e9) && (endpowerval <= 60e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        case FREQUNIT.KHz:
                            fstpowerval *= 1000;
                            endpowerval *= 1000;
                            // Example: 45000000 kHz scales to 4.5e10 Hz and is stored; 39990000
                            // kHz gives 3.999e10 and is rejected.
                            if (((fstpowerval >= 40e9) && (fstpowerval <= 60e9)) && ((endpowerval >= 40e9) && (endpowerval <= 60e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        case FREQUNIT.MHz:

                            fstpowerval = fstpowerval * 1000000;
                            endpowerval = endpowerval * 1000000;
                            if (((fstpowerval >= 40e9) && (fstpowerval <= 60e9)) && ((endpowerval >= 40e9) && (endpowerval <= 60e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        // GHz example: 60 becomes exactly 6e10, the upper edge, and passes; 60.5
                        // gives 6.05e10 and shows the range error.
                        case FREQUNIT.GHz:

                            fstpowerval = fstpowerval * 1000000000;
                            endpowerval = endpowerval * 1000000000;
                            if (((fstpowerval >= 40e9) && (fstpowerval <= 60e9)) && ((endpowerval >= 40e9) && (endpowerval <= 60e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }


                            break;



                    }
                }
            }

            else if (currentmode == datamode.Parallel4)
            {
                // Parallel4 uses a 33e9 to 50e9 Hz band with the same steps; it shares the
                // 40e9..50e9 part with Parallel3.
                Regex regex = new Regex(@"(^\d+\.?\d*$)");//对MHZ，KHZ,Hz判断
                if (!regex.IsMatch(First_Freq_Power.Text.Trim()) || !regex.IsMatch(Last_Freq_Power.Text.Trim()))
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");

                }
                else
                {
                    double fstpowerval = Convert.ToDouble(First_Freq_Power.Text);
                    double endpowerval = Convert.ToDouble(Last_Freq_Power.Text);


                    switch (this.CurrentFREQunit2)
                    {
                        case FREQUNIT.Hz:
                            if (((fstpowerval >= 33e9) && (fstpowerval <= 50e9)) && ((endpowerval >= 33e9) && (endpowerval <= 50e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        case FREQUNIT.KHz:
                            fstpowerval *= 1000;
                            endpowerval *= 1000;
                            if (((fstpowerval >= 33e9) && (fstpowerval <= 50e9)) && ((endpowerval >= 33e9) && (endpowerval <= 50e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        // MHz example: 40000 MHz scales to 4e10 Hz and is accepted; 32000 MHz
                        // gives 3.2e10, below 33e9, and is refused.
                        case FREQUNIT.MHz:

                            fstpowerval = fstpowerval * 1000000;
                            endpowerval = endpowerval * 1000000;
                            if (((fstpowerval >= 33e9) && (fstpowerval <= 50e9)) && ((endpowerval >= 33e9) && (endpowerval <= 50e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        case FREQUNIT.GHz:

                            fstpowerval = fstpowerval * 1000000000;
                            endpowerval = endpowerval * 1000000000;
                            if (((fstpowerval >= 33e9) && (fstpowerval <= 50e9)) && ((endpowerval >= 33e9) && (endpowerval <= 50e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }


                            break;



                    }
                }
            }

            else if (currentmode == datamode.Parallel5)
            {
                // Parallel5 checks against 110e9 to 140e9 Hz. The conditions are split over two
                // lines but still require all four comparisons to hold.
                Regex regex = new Regex(@"(^\d+\.?\d*$)");//对MHZ，KHZ,Hz判断
                if (!regex.IsMatch(First_Freq_Power.Text.Trim()) || !regex.IsMatch(Last_Freq_Power.Text.Trim()))
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");

                }
                else
                {
                    double fstpowerval = Convert.ToDouble(First_Freq_Power.Text);
                    double endpowerval = Convert.ToDouble(Last_Freq_Power.Text);


                    switch (this.CurrentFREQunit2)
                    {
                        case FREQUNIT.Hz:
                            if (((fstpowerval >= 110e9) && (fstpowerval <= 140e9)) && ((endpowerval >= 110e9) 
                                    && (endpowerval <= 140e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        case FREQUNIT.KHz:
                            fstpowerval *= 1000;
                            endpowerval *= 1000;
                            if (((fstpowerval >= 110e9) && (fstpowerval <= 140e9)) && ((endpowerval >= 110e9) 
                                && (endpowerval <= 140e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        case FREQUNIT.MHz:

                            fstpowerval = fstpowerval * 1000000;
                            endpowerval = endpowerval * 1000000;
                            if (((fstpowerval >= 110e9) && (fstpowerval <= 140e9)) && ((endpowerval >= 110e9) 
                                    && (endpowerval <= 140e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        // GHz example: 120 becomes 1.2e11 and is stored; 150 gives 1.5e11 and is
                        // refused here although the Parallel6 band reaches 160e9.
                        case FREQUNIT.GHz:

                            fstpowerval = fstpowerval * 1000000000;
                            endpowerval = endpowerval * 1000000000;
                            if (((fstpowerval >= 110e9) && (fstpowerval <= 140e9)) && ((endpowerval >= 110e9)
                                && (endpowerval <= 140e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }


                            break;



                    }
                }
            }

            else if (currentmode == datamode.Parallel6)
            {
                // Parallel6 checks against 110e9 to 160e9 Hz, the highest upper bound in this
                // method; 160e9 still fits a long without loss.
                Regex regex = new Regex(@"(^\d+\.?\d*$)");//对MHZ，KHZ,Hz判断
                if (!regex.IsMatch(First_Freq_Power.Text.Trim()) || !regex.IsMatch(Last_Freq_Power.Text.Trim()))
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");

                }
                else
                {
                    double fstpowerval = Convert.ToDouble(First_Freq_Power.Text);
                    double endpowerval = Convert.ToDouble(Last_Freq_Power.Text);


                    switch (this.CurrentFREQunit2)
                    {
                        case FREQUNIT.Hz:
                            if (((fstpowerval >= 110e9) && (fstpowerval <= 160e9)) && ((endpowerval >= 110e9)
                                    && (endpowerval <= 160e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        case FREQUNIT.KHz:
                            fstpowerval *= 1000;
                            endpowerval *= 1000;
                            if (((fstpowerval >= 110e9) && (fstpowerval <= 160e9)) && ((endpowerval >= 110e9)
                                && (endpowerval <= 160e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        case FREQUNIT.MHz:

                            fstpowerval = fstpowerval * 1000000;
                            endpowerval = endpowerval * 1000000;
                            if (((fstpowerval >= 110e9) && (fstpowerval <= 160e9)) && ((endpowerval >= 110e9)
                                    && (endpowerval <= 160e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        // GHz example: 160 becomes 1.6e11, exactly the upper edge, and passes; 109
                        // gives 1.09e11 and fails the lower bound.
                        case FREQUNIT.GHz:

                            fstpowerval = fstpowerval * 1000000000;
                            endpowerval = endpowerval * 1000000000;
                            if (((fstpowerval >= 110e9) && (fstpowerval <= 160e9)) && ((endpowerval >= 110e9)
                                && (endpowerval <= 160e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }


                            break;



                    }
                }
            }

            else if (currentmode == datamode.Parallel7)
            {
                // Parallel7 checks against 22e9 to 42e9 Hz using the same per-unit scaling.
                Regex regex = new Regex(@"(^\d+\.?\d*$)");//对MHZ，KHZ,Hz判断
                if (!regex.IsMatch(First_Freq_Power.Text.Trim()) || !regex.IsMatch(Last_Freq_Power.Text.Trim()))
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");

                }
                else
                {
                    double fstpowerval = Convert.ToDouble(First_Freq_Power.Text);
                    double endpowerval = Convert.ToDouble(Last_Freq_Power.Text);


                    switch (this.CurrentFREQunit2)
                    {
                        case FREQUNIT.Hz:
                            if (((fstpowerval >= 22e9) && (fstpowerval <= 42e9)) && ((endpowerval >= 22e9)
                                    && (endpowerval <= 42e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        // kHz example: 30000000 kHz gives 3e10 Hz and is stored; 45000000 kHz
                        // gives 4.5e10 and is refused.
                        case FREQUNIT.KHz:
                            fstpowerval *= 1000;
                            endpowerval *= 1000;
                            if (((fstpowerval >= 22e9) && (fstpowerval <= 42e9)) && ((endpowerval >= 22e9)
                                && (endpowerval <= 42e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        case FREQUNIT.MHz:

                            fstpowerval = fstpowerval * 1000000;
                            endpowerval = endpowerval * 1000000;
                            if (((fstpowerval >= 22e9) && (fstpowerval <= 42e9)) && ((endpowerval >= 22e9)
                                    && (endpowerval <= 42e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        case FREQUNIT.GHz:

                            fstpowerval = fstpowerval * 1000000000;
                            endpowerval = endpowerval * 1000000000;
                            if (((fstpowerval >= 22e9) && (fstpowerval <= 42e9)) && ((endpowerval >= 22e9)
                                && (endpowerval <= 42e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }


                            break;



                    }
                }
            }

            else if (currentmode == datamode.Parallel8)
            {
                // Parallel8 checks against 50e9 to 75e9 Hz.
                Regex regex = new Regex(@"(^\d+\.?\d*$)");//对MHZ，KHZ,Hz判断
                if (!regex.IsMatch(First_Freq_Power.Text.Trim()) || !regex.IsMatch(Last_Freq_Power.Text.Trim()))
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");

                }
                else
                {
                    double fstpowerval = Convert.ToDouble(First_Freq_Power.Text);
                    double endpowerval = Convert.ToDouble(Last_Freq_Power.Text);


                    switch (this.CurrentFREQunit2)
                    {
                        case FREQUNIT.Hz:
                            if (((fstpowerval >= 50e9) && (fstpowerval <= 75e9)) && ((endpowerval >= 50e9)
                                    && (endpowerval <= 75e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        case FREQUNIT.KHz:
                            fstpowerval *= 1000;
                            endpowerval *= 1000;
                            if (((fstpowerval >= 50e9) && (fstpowerval <= 75e9)) && ((endpowerval >= 50e9)
                                && (endpowerval <= 75e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        case FREQUNIT.MHz:

                            fstpowerval = fstpowerval * 1000000;
                            endpowerval = endpowerval * 1000000;
                            if (((fstpowerval >= 50e9) && (fstpowerval <= 75e9)) && ((endpowerval >= 50e9)
                                    && (endpowerval <= 75e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        // GHz example: 80 becomes 8e10, above 75e9, so neither field changes and
                        // the range error appears.
                        case FREQUNIT.GHz:

                            fstpowerval = fstpowerval * 1000000000;
                            endpowerval = endpowerval * 1000000000;
                            if (((fstpowerval >= 50e9) && (fstpowerval <= 75e9)) && ((endpowerval >= 50e9)
                                && (endpowerval <= 75e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }


                            break;



                    }
                }
            }

            else if (currentmode == datamode.Parallel9)
            {
                // Parallel9 checks against 60e9 to 90e9 Hz.
                Regex regex = new Regex(@"(^\d+\.?\d*$)");//对MHZ，KHZ,Hz判断
                if (!regex.IsMatch(First_Freq_Power.Text.Trim()) || !regex.IsMatch(Last_Freq_Power.Text.Trim()))
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");

                }
                else
                {
                    double fstpowerval = Convert.ToDouble(First_Freq_Power.Text);
                    double endpowerval = Convert.ToDouble(Last_Freq_Power.Text);


                    switch (this.CurrentFREQunit2)
                    {
                        case FREQUNIT.Hz:
                            if (((fstpowerval >= 60e9) && (fstpowerval <= 90e9)) && ((endpowerval >= 60e9)
                                    && (endpowerval <= 90e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        case FREQUNIT.KHz:
                            fstpowerval *= 1000;
                            endpowerval *= 1000;
                            if (((fstpowerval >= 60e9) && (fstpowerval <= 90e9)) && ((endpowerval >= 60e9)
                                && (endpowerval <= 90e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        // MHz example: 75000 MHz scales to 7.5e10 Hz and is stored; 59000 MHz
                        // gives 5.9e10 and is refused.
                        case FREQUNIT.MHz:

                            fstpowerval = fstpowerval * 1000000;
                            endpowerval = endpowerval * 1000000;
                            if (((fstpowerval >= 60e9) && (fstpowerval <= 90e9)) && ((endpowerval >= 60e9)
                                    && (endpowerval <= 90e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        case FREQUNIT.GHz:

                            fstpowerval = fstpowerval * 1000000000;
                            endpowerval = endpowerval * 1000000000;
                            if (((fstpowerval >= 60e9) && (fstpowerval <= 90e9)) && ((endpowerval >= 60e9)
                                && (endpowerval <= 90e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }


                            break;



                    }
                }
            }

            else if (currentmode == datamode.Parallel10)
            {
                // Parallel10 checks against 75e9 to 110e9 Hz; its upper edge equals the lower edge
                // of Parallel5 and Parallel6.
                Regex regex = new Regex(@"(^\d+\.?\d*$)");//对MHZ，KHZ,Hz判断
                if (!regex.IsMatch(First_Freq_Power.Text.Trim()) || !regex.IsMatch(Last_Freq_Power.Text.Trim()))
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");

                }
                else
                {
                    double fstpowerval = Convert.ToDouble(First_Freq_Power.Text);
                    double endpowerval = Convert.ToDouble(Last_Freq_Power.Text);


                    switch (this.CurrentFREQunit2)
                    {
                        case FREQUNIT.Hz:
                            if (((fstpowerval >= 75e9) && (fstpowerval <= 110e9)) && ((endpowerval >= 75e9)
                                    && (endpowerval <= 110e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        case FREQUNIT.KHz:
                            fstpowerval *= 1000;
                            endpowerval *= 1000;
                            if (((fstpowerval >= 75e9) && (fstpowerval <= 110e9)) && ((endpowerval >= 75e9)
                                && (endpowerval <= 110e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        case FREQUNIT.MHz:

                            fstpowerval = fstpowerval * 1000000;
                            endpowerval = endpowerval * 1000000;
                            if (((fstpowerval >= 75e9) && (fstpowerval <= 110e9)) && ((endpowerval >= 75e9)
                                    && (endpowerval <= 110e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        // GHz example: 110 becomes 1.1e11, the inclusive upper edge, and passes.
                        case FREQUNIT.GHz:

                            fstpowerval = fstpowerval * 1000000000;
                            endpowerval = endpowerval * 1000000000;
                            if (((fstpowerval >= 75e9) && (fstpowerval <= 110e9)) && ((endpowerval >= 75e9)
                                && (endpowerval <= 110e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }


                            break;



                    }
                }
            }

            else if (currentmode == datamode.Parallel11)
            {
                // Parallel11 checks against 20e9 to 40e9 Hz.
                Regex regex = new Regex(@"(^\d+\.?\d*$)");//对MHZ，KHZ,Hz判断
                if (!regex.IsMatch(First_Freq_Power.Text.Trim()) || !regex.IsMatch(Last_Freq_Power.Text.Trim()))
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");

                }
                else
                {
                    double fstpowerval = Convert.ToDouble(First_Freq_Power.Text);
                    double endpowerval = Convert.ToDouble(Last_Freq_Power.Text);


                    switch (this.CurrentFREQunit2)
                    {
                        case FREQUNIT.Hz:
                            if (((fstpowerval >= 20e9) && (fstpowerval <= 40e9)) && ((endpowerval >= 20e9)
                                    && (endpowerval <= 40e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        case FREQUNIT.KHz:
                            fstpowerval *= 1000;
                            endpowerval *= 1000;
                            if (((fstpowerval >= 20e9) && (fstpowerval <= 40e9)) && ((endpowerval >= 20e9)
                                && (endpowerval <= 40e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        // MHz example: 20000 MHz gives 2e10, the inclusive lower edge, and is
                        // accepted.
                        case FREQUNIT.MHz:

                            fstpowerval = fstpowerval * 1000000;
                            endpowerval = endpowerval * 1000000;
                            if (((fstpowerval >= 20e9) && (fstpowerval <= 40e9)) && ((endpowerval >= 20e9)
                                    && (endpowerval <= 40e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        case FREQUNIT.GHz:

                            fstpowerval = fstpowerval * 1000000000;
                            endpowerval = endpowerval * 1000000000;
                            if (((fstpowerval >= 20e9) && (fstpowerval <= 40e9)) && ((endpowerval >= 20e9)
                                && (endpowerval <= 40e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }


                            break;



                    }
                }
            }
            else 
            {
                // Every other value of currentmode lands here and uses a 2e8 to 20e9 Hz band, the
                // widest lower reach in this method.
                Regex regex = new Regex(@"(^\d+\.?\d*$)");//对MHZ，KHZ,Hz判断
                if (!regex.IsMatch(First_Freq_Power.Text.Trim()) || !regex.IsMatch(Last_Freq_Power.Text.Trim()))
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Input Error");

                }
                else
                {
                    double fstpowerval = Convert.ToDouble(First_Freq_Power.Text);
                    double endpowerval = Convert.ToDouble(Last_Freq_Power.Text);

                    
                    switch (this.CurrentFREQunit2)
                    {
                        case FREQUNIT.Hz:
                            if (((fstpowerval >= 2e8) && (fstpowerval <= 20e9))  && ((endpowerval >= 2e8) && (endpowerval <= 20e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");
                                    
                            }
                            break;
                        case FREQUNIT.KHz:
                            fstpowerval *= 1000;
                            endpowerval *= 1000;
                            if (((fstpowerval >= 2e8) && (fstpowerval <= 20e9)) && ((endpowerval >= 2e8) && (endpowerval <= 20e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        // MHz example: 200 MHz gives 2e8, exactly the lower edge, and is accepted;
                        // 150 MHz gives 1.5e8 and is refused.
                        case FREQUNIT.MHz:

                            fstpowerval = fstpowerval * 1000000;
                            endpowerval = endpowerval * 1000000;
                            if (((fstpowerval >= 2e8) && (fstpowerval <= 20e9)) && ((endpowerval >= 2e8) && (endpowerval <= 20e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }
                            break;
                        case FREQUNIT.GHz:

                             fstpowerval =  fstpowerval * 1000000000;
                            endpowerval = endpowerval * 1000000000;
                            if (((fstpowerval >= 2e8) && (fstpowerval <= 20e9)) && ((endpowerval >= 2e8) && (endpowerval <= 20e9)))
                            {
                                FirstFreq_Power = (long)fstpowerval;
                                EndFreq_Power = (long)endpowerval;
                            }
                            else
                            {
                                MessageBox.Show("Frequency out range", "Error");

                            }


                            break;
                        

                        
                    }

                }
            }
        }

        /// <summary>
        /// When the frequency2 box loses focus, the typed value is handed to getfreq2. reloadval
        /// then runs whenever isjumpfreq is set, because nothing here checks what getfreq2 did with
        /// the text.
        /// </summary>
        private void frequency2_LostFocus(object sender, RoutedEventArgs e)
        {

            getfreq2();

            if (isjumpfreq)
            {
                reloadval();
            }


        }

        /// <summary>
        /// Moves Frequency2 by whole steps per wheel notch. e.Delta / 120 is integer division: a
        /// standard notch of 120 gives 1 step, 240 gives 2 and -120 gives -1. A partial delta such
        /// as 60 gives 0, so the value stays the same. If the current value is in range, the
        /// follow-up calls still run.
        /// </summary>
        private void frequency2_MouseWheel(object sender, MouseWheelEventArgs e)
        {

            if (currentmode == datamode.Parallel2)
            {
                // Parallel2 uses fixed bounds 1.25e9..20e9, both inclusive. Example: Frequency2 at
                // 19.9e9 with a step of 1e8 reaches exactly 20e9 on one notch up and is accepted;
                // a second notch would give 20.1e9 and is ignored without a message.
                if (((Frequency2 + Frequency2_step * (e.Delta / 120)) <= 20e9) && ((Frequency2 + Frequency2_step * (e.Delta / 120)) >= 1.25e9))
                {
                    Frequency2 = Frequency2 + Frequency2_step * (e.Delta / 120);
                    // Runs after Frequency2 is updated and before reloadval, passing the unit that
                    // is already selected rather than a new one.
                    changefrequnit2(CurrentFREQunit2);
                    if (isjumpfreq)
                    {
                        reloadval();
                    }
                }
            }
            else if (currentmode == datamode.Parallel3)
            {
                // Parallel3 wheel limits are fixed at 40e9..60e9, both inclusive, matching the
                // band that getfreq3 uses for this mode.
                if (((Frequency2 + Frequency2_step * (e.Delta / 120)) <= 60e9) && ((Frequency2 + Frequency2_step * (e.Delta / 120)) >= 40e9))
                {
                    Frequency2 = Frequency2 + Frequency2_step * (e.Delta / 120);
                    changefrequnit2(CurrentFREQunit2);
                    if (isjumpfreq)
                    {
                        reloadval();
                    }
                }
            }
            else 
            {
                // Other modes take their limits from FreqMax and FreqMin indexed by the numeric
                // value of currentmode. Both arrays therefore need an entry at every such index,
                // or the lookup throws. Here the bounds come from the arrays, while getfreq3
                // writes its bounds as literals per mode.
                if (((Frequency2 + Frequency2_step * (e.Delta / 120)) <= FreqMax[(int)currentmode]) && ((Frequency2 + Frequency2_step * (e.Delta / 120)) >= FreqMin[(int)currentmode]))
                {
                    Frequency2 = Frequency2 + Frequency2_step * (e.Delta / 120);
                    changefrequnit2(CurrentFREQunit2);
                    if (isjumpfreq)
                    {
                        reloadval();
                    }
                }
            }
           

        }

        /// <summary>
        /// Handles Up, Down and Enter while the frequency2 box has focus: the arrows step
        /// Frequency2 by one Frequency2_step, and Enter hands the typed text to getfreq2. This is a
        /// Preview event and e.Handled is never set, so the key still reaches the box afterwards.
        /// </summary>
        private void frequency2_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            if (currentmode == datamode.Parallel2)
            {

                if (e.Key == Key.Up)
                {
                    // The Up test is strict: from 19.9e9 with a 1e8 step the result 20e9 is not
                    // applied, so 20e9 itself cannot be reached with this key.
                    if ((Frequency2 + Frequency2_step) < 20e9)
                    {
                        Frequency2 = Frequency2 + Frequency2_step;
                        changefrequnit2(CurrentFREQunit2);
                        if (isjumpfreq)
                        {
                            reloadval();
                        }
                    }
                }
                if (e.Key == Key.Down)
                {
                    // Down is inclusive, so a step landing exactly on 1.25e9 is applied; anything
                    // lower is skipped without a message.
                    if ((Frequency2 - Frequency2_step) >= 1.25e9)
                    {
                        Frequency2 = Frequency2 - Frequency2_step;
                        changefrequnit2(CurrentFREQunit2);
                        if (isjumpfreq)
                        {
                            reloadval();
                        }
                    }
                }
                if (e.Key == Key.Enter)
                {
                    // Enter commits the typed text through getfreq2, then calls reloadval when
                    // isjumpfreq is set, the same pair of calls as losing focus.
                    getfreq2();
                    if (isjumpfreq)
                    {
                        reloadval();
                    }
                }
            }
            else if (currentmode == datamode.Parallel3)
            {
                if (e.Key == Key.Up)
                {
                    // Parallel3 Up must stay strictly below 60e9; from 59.5e9 with a 5e8 step the
                    // key does nothing.
                    if ((Frequency2 + Frequency2_step) < 60e9)
                    {
                        Frequency2 = Frequency2 + Frequency2_step;
                        changefrequnit2(CurrentFREQunit2);
                        if (isjumpfreq)
                        {
                            reloadval();
                        }
                    }
                }
                if (e.Key == Key.Down)
                {
                    // Parallel3 Down may land exactly on 40e9.
                    if ((Frequency2 - Frequency2_step) >= 40e9)
                    {
                        Frequency2 = Frequency2 - Frequency2_step;
                        changefrequnit2(CurrentFREQunit2);
                        if (isjumpfreq)
                        {
                            reloadval();
                        }
                    }
                }
                if (e.Key == Key.Enter)
                {
                    getfreq2();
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
                    // For other modes the Up limit is FreqMax at the index given by currentmode,
                    // again with a strict comparison.
                    if ((Frequency2 + Frequency2_step) < FreqMax[(int)currentmode])
                    {
                        Frequency2 = Frequency2 + Frequency2_step;
                        changefrequnit2(CurrentFREQunit2);
                        if (isjumpfreq)
                        {
                            reloadval();
                        }
                    }
                }
                if (e.Key == Key.Down)
                {
                    // The Down limit is FreqMin at the same index, compared inclusively.
                    if ((Frequency2 - Frequency2_step) >= FreqMin[(int)currentmode])
                    {
                        Frequency2 = Frequency2 - Frequency2_step;
                        changefrequnit2(CurrentFREQunit2);
                        if (isjumpfreq)
                        {
                            reloadval();
                        }
                    }
                }
                if (e.Key == Key.Enter)
                {
                    // Enter behaves the same in every mode: getfreq2, then reloadval if isjumpfreq
                    // is set.
                    getfreq2();
                    if (isjumpfreq)
                    {
                        reloadval();
                    }
                }
            }

        }

        /// <summary>
        /// Parses the delay1 text, converts it to nanoseconds and stores it in Delay1 when it lies
        /// within 20..500000000 ns, that is 20 ns to 0.5 s. Text that fails the pattern shows a
        /// message, but a well-formed value outside the range is dropped with no message and Delay1
        /// keeps its old value.
        /// </summary>
        private void delay1_LostFocus(object sender, RoutedEventArgs e)
        {

            Regex regex = new Regex(@"(^\d+\.?\d*$)");//对MHZ，KHZ,Hz判断
            if (!regex.IsMatch(delay1.Text.Trim()))
            {
                MessageBox.Show("Please ensure Value  input is correction", "Input Error");

            }
            else
            {
                double delayval = Convert.ToDouble(delay1.Text);
                // us is multiplied by 1000 to reach nanoseconds and ns is used as is. Example: 2.5
                // us gives 2500 ns. Any other CurrentDELAYunit1 value leaves the number unscaled.
                switch (this.CurrentDELAYunit1)
                {
                    case DELAYUNIT.us:
                        delayval *= 1000;
                        break;
                    case DELAYUNIT.ns:
                        break;

                }
                // Both ends are inclusive: 0.02 us gives 20 ns and is accepted, while 0.01 us
                // gives 10 ns and is ignored.
                if ((delayval <= 500000000) && (delayval >= 20))
                {
                    // The int cast truncates fractions, so 20.7 ns is stored as 20; the 500000000
                    // upper limit fits in an int.
                    Delay1 = (int)delayval;
                    // reloadval is reached only after a new value has been stored.
                    if (isjumpfreq)
                    {
                        reloadval();
                    }

                }

            }


        }

        /// <summary>
        /// Uses the same notch arithmetic as the frequency wheel: Delay1_Step times e.Delta / 120.
        /// With a 10 ns step, two notches down (-240) subtract 20 ns. Both limits are inclusive,
        /// and a step that would leave 20..500000000 is ignored silently.
        /// </summary>
        private void delay1_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (((Delay1 + (Delay1_Step) * (e.Delta / 120)) <= 500000000) && ((Delay1 + Delay1_Step * (e.Delta / 120) >= 20)))
            {
                Delay1 = Delay1 + Delay1_Step * (e.Delta / 120);
                // Runs with the current delay unit after Delay1 changes and before reloadval.
                changedelayunit1(CurrentDELAYunit1);
                if (isjumpfreq)
                {
                    reloadval();
                }
            }


        }

        /// <summary>
        /// Arrow keys step Delay1 by one Delay1_Step, and Enter repeats the parse-and-store logic
        /// of delay1_LostFocus. e.Handled is never set here either, so the key continues on to the
        /// box.
        /// </summary>
        private void delay1_PreviewKeyDown(object sender, KeyEventArgs e)
        {


            if (e.Key == Key.Up)
            {

                // The negated test equals Delay1 + Delay1_Step <= 500000000, so Up can land
                // exactly on the upper limit.
                if (!((Delay1 + Delay1_Step) > 500000000))
                {
                    Delay1 = Delay1 + Delay1_Step;
                    changedelayunit1(CurrentDELAYunit1);

                }
                // This call sits outside the range check, so with isjumpfreq set reloadval runs on
                // every Up press, even when the step was refused at the limit.
                if (isjumpfreq)
                {
                    reloadval();
                }

            }
            if (e.Key == Key.Down)
            {
                // Down may land exactly on 20 ns; a step that would go lower is skipped, but the
                // reloadval call below still runs when isjumpfreq is set.
                if ((Delay1 - Delay1_Step) >= 20)
                {
                    Delay1 = Delay1 - Delay1_Step;
                    changedelayunit1(CurrentDELAYunit1);

                }
                if (isjumpfreq)
                {
                    reloadval();
                }

            }
            if (e.Key == Key.Enter)
            {

                // The Enter path uses the same pattern, unit scaling and 20..500000000 ns range as
                // delay1_LostFocus; a bad pattern shows a message, while an out-of-range value is
                // dropped silently.
                Regex regex = new Regex(@"(^\d+\.?\d*$)");//对MHZ，KHZ,Hz判断
                if (!regex.IsMatch(delay1.Text.Trim()))
                {
                    MessageBox.Show("Please ensure Value  input is correction", "Input Error");

                }
                else
                {
                    double delayval = Convert.ToDouble(delay1.Text);
                    switch (this.CurrentDELAYunit1)
                    {
                        case DELAYUNIT.us:
                            // Example: 500000 us becomes 500000000 ns, exactly the upper limit,
                            // and is stored; 500001 us becomes 500001000 and is ignored.
                            delayval *= 1000;
                            break;
                        case DELAYUNIT.ns:
                            break;

                    }
                    if ((delayval <= 500000000) && (delayval >= 20))
                    {
                        // Truncated to int as on the focus path; reloadval follows only when a
                        // value was stored and isjumpfreq is set.
                        Delay1 = (int)delayval;
                        if (isjumpfreq)
                        {
                            reloadval();
                        }

                    }

                }


            }
        }
    }
}
