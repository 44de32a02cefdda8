/*
 * Handles the window's frequency and hold-time controls. It steps the frequency down with a
 * button, up or down with the arrow keys or mouse wheel, and commits it with Enter. It also
 * prompts for step sizes and switches display units. Each path computes a candidate from
 * GetFrequency() and FrequencyStep and checks it against a range that depends on currentmode. An
 * accepted value is assigned to Frequency, then RefresFreqDisplay and setCenterFreq_FREQATTL run
 * in that order. The unit-change methods set CurrentFREQunit1/2 and CurrentDELAYunit1/2, which the
 * step prompts then read to choose their prompt text and to scale typed input back to Hz or ns.
 */
using System;
using System.Windows;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Input;

namespace freqset
{
    /// <summary>
    /// Interaction logic for Window5.xaml
    /// </summary>
    public partial class Window5 : Window
    {
        /// <summary>
        /// Lowers the frequency by one FrequencyStep. Only the lower bound of the active mode is
        /// checked, because subtracting a step cannot push the value above the upper limit unless
        /// FrequencyStep is negative. A rejected request leaves Frequency unchanged and shows a
        /// warning box.
        /// </summary>
        private void Decrease_Click(object sender, RoutedEventArgs e)
        {
            // Parallel2 has a 1.25E9 Hz floor and no minimum-step rule. Parallel3 through
            // Parallel10 also enforce a minimum step tied to the Multiplication box. Parallel11
            // uses a fixed minimum step, and any other mode falls back to a 2E8 Hz floor.
            if (currentmode == datamode.Parallel2)
            {
                
                    // Tests the candidate value rather than the current one. For example, at 1.3E9
                    // with a 1E8 step the result is 1.2E9, which is rejected, so the frequency
                    // stays at 1.3E9 instead of landing below the floor.
                    if (GetFrequency() - FrequencyStep >= (decimal)1.25E9)
                    {
                        Frequency = GetFrequency() - FrequencyStep;
                        RefresFreqDisplay();
                        setCenterFreq_FREQATTL();
                    }
                    else
                    {
                        MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                    }
            }
            else if (currentmode == datamode.Parallel3)
            {
                if (GetFrequency() - FrequencyStep >= (decimal)40E9)
                {
                    // Multiplication.Text must hold a whole number for int.Parse to succeed. It is
                    // read only after the range check passes, so an out-of-range request never
                    // reaches this parse.
                    int multiplicationvalue = int.Parse(Multiplication.Text);
                    // Multiplying by 10 compares the step in tenths of a Hz against the factor, so
                    // the step must be at least 0.1 Hz times the factor. With a factor of 4, a 0.5
                    // Hz step gives 5 >= 4 and passes, while a 0.3 Hz step gives 3 < 4 and is
                    // refused.
                    if (FrequencyStep*10 >= multiplicationvalue)
                    {
                        // Frequency is assigned before the display refresh and the
                        // centre-frequency call, so both of those see the new value.
                        Frequency = GetFrequency() - FrequencyStep;
                        RefresFreqDisplay();
                        setCenterFreq_FREQATTL();
                    }
                    else
                    {
                        MessageBox.Show("The frequency step is out of range, and the minimum step is 0.1Hz * Multiplication factor.",
                            "Warning");
                    }
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
            }
            else if (currentmode == datamode.Parallel4)
            {
                // Same two-stage check as Parallel3, with a 33E9 Hz floor.
                if (GetFrequency() - FrequencyStep >= (decimal)33E9)
                {
                    int multiplicationvalue = int.Parse(Multiplication.Text);
                    if (FrequencyStep*10 >= multiplicationvalue)
                    {
                        Frequency = GetFrequency() - FrequencyStep;
                        RefresFreqDisplay();
                        setCenterFreq_FREQATTL();
                    }
                    else
                    {
                        MessageBox.Show("The frequency step is out of range, and the minimum step is 0.1Hz * Multiplication factor.",
                            "Warning");
                    }
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
            }
            else if (currentmode == datamode.Parallel5)
            {
                // Parallel5 and Parallel6 share the same 1.1E11 Hz floor and the same step rule.
                if (GetFrequency() - FrequencyStep >= (decimal)1.1E+11)
                {
                    int multiplicationvalue = int.Parse(Multiplication.Text);
                    if (FrequencyStep*10 >= multiplicationvalue)
                    {
                        Frequency = GetFrequency() - FrequencyStep;
                        RefresFreqDisplay();
                        setCenterFreq_FREQATTL();
                    }
                    else
                    {
                        MessageBox.Show("The frequency step is out of range, and the minimum step is 0.1Hz * Multiplication factor.",
                            "Warning");
                    }
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
            }
            else if (currentmode == datamode.Parallel6)
            {
                if (GetFrequency() - FrequencyStep >= (decimal)1.1E+11)
                {
                    int multiplicationvalue = int.Parse(Multiplication.Text);
                    if (FrequencyStep*10 >= multiplicationvalue)
                    {
                        Frequency = GetFrequency() - FrequencyStep;
                        RefresFreqDisplay();
                        setCenterFreq_FREQATTL();
                    }
                    else
                    {
                        MessageBox.Show("The frequency step is out of range, and the minimum step is 0.1Hz * Multiplication factor.",
                            "Warning");
                    }
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
            }
            else if (currentmode == datamode.Parallel7)
            {
                // Same two-stage check with a 22E9 Hz floor.
                if (GetFrequency() - FrequencyStep >= (decimal)22E9)
                {
                    int multiplicationvalue = int.Parse(Multiplication.Text);
                    if (FrequencyStep*10 >= multiplicationvalue)
                    {
                        Frequency = GetFrequency() - FrequencyStep;
                        RefresFreqDisplay();
                        setCenterFreq_FREQATTL();
                    }
                    else
                    {
                        MessageBox.Show("The frequency step is out of range, and the minimum step is 0.1Hz * Multiplication factor.",
                            "Warning");
                    }
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
            }
            else if (currentmode == datamode.Parallel8)
            {
                // Same two-stage check with a 5E10 Hz floor.
                if (GetFrequency() - FrequencyStep >= (decimal)5E+10)
                {
                    int multiplicationvalue = int.Parse(Multiplication.Text);
                    if (FrequencyStep*10 >= multiplicationvalue)
                    {
                        Frequency = GetFrequency() - FrequencyStep;
                        RefresFreqDisplay();
                        setCenterFreq_FREQATTL();
                    }
                    else
                    {
                        MessageBox.Show("The frequency step is out of range, and the minimum step is 0.1Hz * Multiplication factor.",
                            "Warning");
                    }
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
            }
            else if (currentmode == datamode.Parallel9)
            {
                // Same two-stage check with a 6E10 Hz floor.
                if (GetFrequency() - FrequencyStep >= (decimal)6E+10)
                {
                    int multiplicationvalue = int.Parse(Multiplication.Text);
                    if (FrequencyStep*10 >= multiplicationvalue)
                    {
                        Frequency = GetFrequency() - FrequencyStep;
                        RefresFreqDisplay();
                        setCenterFreq_FREQATTL();
                    }
                    else
                    {
                        MessageBox.Show("The frequency step is out of range, and the minimum step is 0.1Hz * Multiplication factor.",
                            "Warning");
                    }
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
            }
            else if (currentmode == datamode.Parallel10)
            {
                // Same two-stage check with a 7.5E10 Hz floor.
                if (GetFrequency() - FrequencyStep >= (decimal)7.5E+10)
                {
                    int multiplicationvalue = int.Parse(Multiplication.Text);
                    if (FrequencyStep*10 >= multiplicationvalue)
                    {
                        Frequency = GetFrequency() - FrequencyStep;
                        RefresFreqDisplay();
                        setCenterFreq_FREQATTL();
                    }
                    else
                    {
                        MessageBox.Show("The frequency step is out of range, and the minimum step is 0.1Hz * Multiplication factor.",
                            "Warning");
                    }
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
            }
            else if (currentmode == datamode.Parallel11)
            {
                // Parallel11 has a 2E10 Hz floor. Its step rule does not read the Multiplication
                // box.
                if (GetFrequency() - FrequencyStep >= (decimal)2E+10)
                {
                    // The fixed 4 plays the role of the multiplication factor, giving a 0.4 Hz
                    // minimum. A 0.4 Hz step gives 4 >= 4 and passes.
                    if (FrequencyStep*10 >= 4)
                    {
                        Frequency = GetFrequency() - FrequencyStep;
                        RefresFreqDisplay();
                        setCenterFreq_FREQATTL();
                    }
                    else
                    {
                        MessageBox.Show("The frequency step is out of range, and the minimum step is 0.4Hz.", "Warning");
                    }
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
            }
            else
            {
                // Any mode not listed above only needs to stay at or above 2E8 Hz. No step-size
                // rule applies.
                if (GetFrequency() - FrequencyStep >= (decimal)2E+08)
                {
                    Frequency = GetFrequency() - FrequencyStep;
                    RefresFreqDisplay();
                    setCenterFreq_FREQATTL();
                }
                else
                {
                    MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                }
            }
        }

        /// <summary>
        /// Keyboard control for the frequency box. Up adds one step, Down removes one, and Return
        /// commits the current value, each bounded by the active mode's range. Parallel2 and
        /// Parallel3 use literal limits. Other modes look up FreqMin and FreqMax by the mode's
        /// integer value, so those arrays must have an entry at (int)currentmode.
        /// </summary>
        private void frequency_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (currentmode == datamode.Parallel2)
            {
                // While the current value is below the Parallel2 floor, every key is ignored
                // without a message. The value must first be brought into range another way before
                // the arrows and Return respond.
                if (GetFrequency() < 1.25E9M)
                {
                    return;
                }

                // Up and Down are separate ifs rather than else-ifs. Only one can match a given
                // key, so at most one step is applied per keystroke.
                if (e.Key == Key.Up)
                {
                    // The Parallel2 ceiling is 2E10 Hz. A step that would pass it is refused,
                    // rather than clamping to the ceiling.
                    if (GetFrequency() + FrequencyStep <= (decimal)2E+10)
                    {
                        Frequency = FrequencyStep + GetFrequency();
                        RefresFreqDisplay();
                        setCenterFreq_FREQATTL();
                    }
                    else
                    {
                        MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                    }
                }

                if (e.Key == Key.Down)
                {
                    if (GetFrequency() - FrequencyStep >= 1.25E9M)
                    {
                        Frequency = GetFrequency() - FrequencyStep;
                        RefresFreqDisplay();
                        setCenterFreq_FREQATTL();
                    }
                    else
                    {
                        MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                    }
                }
                // Return applies no step. It stores whatever GetFrequency() yields into Frequency
                // when it lies within 1.25E9 to 2E10 Hz, then refreshes and re-sends it.
                if (e.Key == Key.Return)
                {
                    if (GetFrequency() >= 1.25E+9M && GetFrequency() <= 2E+10M)
                    {
                        Frequency = GetFrequency();
                        RefresFreqDisplay();
                        setCenterFreq_FREQATTL();
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("input frequency is out of range");
                    }

                }
            }
            else if (currentmode == datamode.Parallel3)
            {
                // Parallel3 ignores keys while the value is under 40E9 Hz. Its keyboard range is
                // 40E9 to 60E9 Hz.
                if (GetFrequency() < 40E9M)
                {
                    return;
                }
                if (e.Key == Key.Up)
                {
                    if (GetFrequency() + FrequencyStep <= 60E+9M)
                    {
                        Frequency = FrequencyStep + GetFrequency();
                        RefresFreqDisplay();
                        setCenterFreq_FREQATTL();
                    }
                    else
                    {
                        MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                    }
                }

                if (e.Key == Key.Down)
                {
                    if (GetFrequency() - FrequencyStep >= 40E+9M)
                    {
                        Frequency = GetFrequency() - FrequencyStep;
                        RefresFreqDisplay();
                        setCenterFreq_FREQATTL();
                    }
                    else
                    {
                        MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                    }
                }

                if (e.Key == Key.Return)
                {
                    // Both ends are inclusive, so exactly 40E9 or exactly 60E9 is accepted.
                    if (GetFrequency() >= 40E+9M && GetFrequency() <= 60E+9M)
                    {
                        Frequency = GetFrequency();
                        RefresFreqDisplay();
                        setCenterFreq_FREQATTL();
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("input frequency is out of range");
                    }

                }
            }
            else
            {
                // In the table-driven modes, keys are ignored only when the frequency is exactly
                // zero. A nonzero value below FreqMin still reaches the checks below, where Up can
                // move it and Down and Return are refused.
                if (GetFrequency() == 0)
                {
                    return;
                }
                if (e.Key == Key.Up)
                {
                    // FreqMax and FreqMin are converted to decimal before the comparison. The
                    // arithmetic stays in decimal, so it matches the literal-limit branches above.
                    if (GetFrequency() + FrequencyStep <= (decimal)FreqMax[(int)currentmode])
                    {
                        Frequency = FrequencyStep + GetFrequency();
                        RefresFreqDisplay();
                        setCenterFreq_FREQATTL();
                    }
                    else
                    {
                        MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                    }
                }

                if (e.Key == Key.Down)
                {
                    if (GetFrequency() - FrequencyStep >= (decimal)FreqMin[(int)currentmode])
                    {
                        Frequency = GetFrequency() - FrequencyStep;
                        RefresFreqDisplay();
                        setCenterFreq_FREQATTL();
                    }
                    else
                    {
                        MessageBox.Show("Please ensure the input is within the frequency range", "Warning");
                    }
                }

                if (e.Key == Key.Return)
                {
                    // The value must lie inclusively between the table minimum and maximum for
                    // this mode before it is committed.
                    if (GetFrequency() >= (decimal)FreqMin[(int)currentmode] && GetFrequency() <= (decimal)FreqMax[(int)currentmode])
                    {
                        Frequency = GetFrequency();
                        RefresFreqDisplay();
                        setCenterFreq_FREQATTL();
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("input frequency is out of range");
                    }

                }
            }

        }

        /// <summary>
        /// Mouse-wheel stepping. Wheel moves outside the mode's range are dropped without a
        /// message, unlike the keyboard and button paths.
        /// </summary>
        private void frequency_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (currentmode == datamode.Parallel2)
            {
                // e.Delta / 120 is integer division, so one standard notch of +120 moves one step
                // up, and -240 moves two steps down. A delta smaller than 120 in size gives 0: the
                // in-range check then passes with the frequency unchanged, yet the display refresh
                // and centre-frequency call still run. The Parallel2 limits here, 2E10 and 1.25E9,
                // match the keyboard path.
                if ((GetFrequency() + FrequencyStep * (e.Delta / 120) <= 20000000000) &&
                    (GetFrequency() + FrequencyStep * (e.Delta / 120) >= 1.25E9M))
                {
                    // The candidate is recomputed from GetFrequency() rather than kept from the
                    // check. Both computations use the same inputs, so the assigned value is the
                    // one that was checked.
                    Frequency = GetFrequency() + FrequencyStep * (e.Delta / 120);
                    RefresFreqDisplay();
                    setCenterFreq_FREQATTL();
                }
            }
            else if (currentmode == datamode.Parallel3)
            {
                if ((GetFrequency() + FrequencyStep * (e.Delta / 120) <= 60E+9M) &&
                    (GetFrequency() + FrequencyStep * (e.Delta / 120) >= 40E+9M))
                {
                    Frequency = GetFrequency() + FrequencyStep * (e.Delta / 120);
                    RefresFreqDisplay();
                    setCenterFreq_FREQATTL();
                }
            }
            else
            {
                // Uses the same FreqMin and FreqMax lookup as the keyboard path, with both ends
                // inclusive.
                if ((GetFrequency() + FrequencyStep * (e.Delta / 120) <= (decimal)FreqMax[(int)currentmode]) &&
                    (GetFrequency() + FrequencyStep * (e.Delta / 120) >= (decimal)FreqMin[(int)currentmode]))
                {
                    Frequency = GetFrequency() + FrequencyStep * (e.Delta / 120);
                    RefresFreqDisplay();
                    setCenterFreq_FREQATTL();
                }
            }
        }

        /// <summary>
        /// Set Frequency1 step
        /// </summary>
        private void setFrequency1step()
        {
            // Prompts for the first frequency step in the unit currently selected by
            // changefrequnit1. The dialog is pre-filled with the current step converted from Hz
            // into that unit, for example a 1000000 Hz step shown in MHz is divided by 1000000.
            inputbox Input = new inputbox();
            switch (CurrentFREQunit1)
            {
                case FREQUNIT.Hz:
                    Input.messageinfo = "Please input frequency step：HZ";
                    Input.defaultval = Frequency1_step.ToString();
                    break;
                case FREQUNIT.KHz:
                    Input.messageinfo = "Please input frequency step：KHZ";
                    Input.defaultval = (Frequency1_step/1000).ToString();
                    break;
                case FREQUNIT.MHz:
                    Input.messageinfo = "Please input frequency step：MHZ";
                    Input.defaultval = (Frequency1_step/1000000).ToString();
                    break;
                case FREQUNIT.GHz:
                    Input.messageinfo = "Please input frequency step：GHZ";
                    Input.defaultval = (Frequency1_step/1000000000).ToString();
                    break;
            }
            // Shows the same inputbox repeatedly until a valid value is stored or the dialog
            // returns a null value. Invalid or out-of-range entries re-open the prompt.
            while (true)
            {
                Input.ShowDialog();
                string val = Input.val;
                // A null value ends the loop without touching Frequency1_step.
                if (val == null)
                {
                    break;
                }
                // Accepts only unsigned digits with at most one decimal point after at least one
                // digit, such as "12", "12." or "12.5". A leading point as in ".5", a sign, or an
                // exponent fails the match and re-prompts.
                Regex regex = new Regex("^\\d+\\.?\\d*$");
                if (!regex.IsMatch(val.Trim()))
                {
                    MessageBox.Show("Please try again", "Error");
                }
                else
                {
                    double step = 0;
                    // Conversion runs inside a try. A failure shows the exception text and leaves
                    // the loop without changing the step, rather than re-prompting.
                    try
                    {
                        switch (CurrentFREQunit1)
                        {
                            case FREQUNIT.Hz:
                                step = Convert.ToDouble(val.Trim());
                                break;
                            case FREQUNIT.KHz:
                                // Input is scaled back to Hz by the selected unit. For example,
                                // "2.5" in KHz becomes 2500 Hz.
                                step = Convert.ToDouble(val.Trim())*1000;
                                break;
                            case FREQUNIT.MHz:
                                step = Convert.ToDouble(val.Trim())*1E6;
                                break;
                            case FREQUNIT.GHz:
                                step = Convert.ToDouble(val.Trim())*1E9;
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.ToString(), "Error");
                        break;
                    }
                    // The stored step must lie between 0.1 Hz and 6E10 Hz inclusive, checked in Hz
                    // after scaling. For example, "0.05" in Hz is refused, while "0.1" is
                    // accepted.
                    if (step >= 0.1 && step <= 6E10)
                    {
                        Frequency1_step = step;
                        break;
                    }
                    MessageBox.Show("Frequency out range", "Error");
                }
            }
            
        }

        /// <summary>
        /// Set Frequency2 step
        /// </summary>
        private void setFrequency2step()
        {
            // Same prompt-and-validate loop for the second frequency step, driven by
            // CurrentFREQunit2. This version has no try around the conversion, and it uses a
            // different accepted range.
            inputbox Input = new inputbox();
            switch (CurrentFREQunit2)
            {
                case FREQUNIT.Hz:
                    Input.messageinfo = "Please input frequency：HZ";
                    Input.defaultval = Frequency2_step.ToString();
                    break;
                case FREQUNIT.KHz:
                    Input.messageinfo = "Please input frequency：KHZ";
                    Input.defaultval = (Frequency2_step/1000).ToString();
                    break;
                case FREQUNIT.MHz:
                    Input.messageinfo = "Please input frequency：MHZ";
                    Input.defaultval = (Frequency2_step/1000000).ToString();
                    break;
                case FREQUNIT.GHz:
                    Input.messageinfo = "Please input frequency：GHZ";
                    Input.defaultval = (Frequency2_step/1000000000).ToString();
                    break;
            }                        
                // Repeats until a valid step is stored or the dialog yields null.
                while (true)
                {
                    Input.ShowDialog();
                    string val = Input.val;
                    if (val == null)
                    {
                        break;
                    }
                    Regex regex = new Regex("^\\d+\\.?\\d*$");
                    if (!regex.IsMatch(val.Trim()))
                    {
                        MessageBox.Show("Please try again", "Error");
                    }
                    else
                    {
                        double step = 0;
                        switch (CurrentFREQunit2)
                        {
                            case FREQUNIT.Hz:
                                step = Convert.ToDouble(val.Trim());
                                break;
                            case FREQUNIT.KHz:
                                step = Convert.ToDouble(val.Trim())*1000;
                                break;
                            case FREQUNIT.MHz:
                                // For example, "3" entered in MHz becomes 3E6 Hz before the range
                                // test.
                                step = Convert.ToDouble(val.Trim())*1E6;
                                break;
                            case FREQUNIT.GHz:
                                step = Convert.ToDouble(val.Trim())*1E9;
                                break;
                        }
                        // The second step must lie between 1 Hz and 1E10 Hz inclusive. For
                        // example, "0.5" in Hz fails and the prompt re-opens.
                        if (step >= 1 && step <= 1E+10)
                        {
                            Frequency2_step = step;
                            break;
                        }
                        MessageBox.Show("Frequency out range", "Error");
                    }
                }         
        }

        /// <summary>
        /// Change Frequency Unit
        /// </summary>
        private void changefrequnit1(FREQUNIT unit)
        {
            // Switches the first frequency's display unit. It sets the menu header text, rewrites
            // frequency1.Text as Frequency1 divided by the unit's factor, and records the unit in
            // CurrentFREQunit1. The stored Frequency1 value itself is not changed. Later step
            // prompts use this recorded unit to label and scale their input.
            switch (unit)
            {
                case FREQUNIT.Hz:
                    frequnit1.Header = "Hz";
                    frequency1.Text = Frequency1.ToString();
                    CurrentFREQunit1 = FREQUNIT.Hz;
                    break;
                case FREQUNIT.KHz:
                    frequnit1.Header = "KHz";
                    frequency1.Text = (Frequency1/1000).ToString();
                    CurrentFREQunit1 = FREQUNIT.KHz;
                    break;
                case FREQUNIT.MHz:
                    frequnit1.Header = "MHz";
                    frequency1.Text = (Frequency1/1000000).ToString();
                    CurrentFREQunit1 = FREQUNIT.MHz;
                    break;
                case FREQUNIT.GHz:
                    frequnit1.Header = "GHz";
                    frequency1.Text = (Frequency1/1000000000).ToString();
                    CurrentFREQunit1 = FREQUNIT.GHz;
                    break;
            }
        }

        /// <summary>
        /// Change Frequency Unit
        /// </summary>
        private void changefrequnit2(FREQUNIT unit)
        {
            // Same unit switch for the second frequency, using frequnit2, frequency2, Frequency2
            // and CurrentFREQunit2.
            switch (unit)
            {
                case FREQUNIT.Hz:
                    frequnit2.Header = "Hz";
                    frequency2.Text = Frequency2.ToString();
                    CurrentFREQunit2 = FREQUNIT.Hz;
                    break;
                case FREQUNIT.KHz:
                    frequnit2.Header = "KHz";
                    frequency2.Text = (Frequency2/1000).ToString();
                    CurrentFREQunit2 = FREQUNIT.KHz;
                    break;
                case FREQUNIT.MHz:
                    frequnit2.Header = "MHz";
                    frequency2.Text = (Frequency2/1000000).ToString();
                    CurrentFREQunit2 = FREQUNIT.MHz;
                    break;
                case FREQUNIT.GHz:
                    frequnit2.Header = "GHz";
                    frequency2.Text = (Frequency2/1000000000).ToString();
                    CurrentFREQunit2 = FREQUNIT.GHz;
                    break;
            }
        }

        /// <summary>
        /// Each unit menu item simply forwards its fixed unit to changefrequnit1 or
        /// changefrequnit2.
        /// </summary>
        private void frequnit1_Hz_Click(object sender, RoutedEventArgs e)
        {
            changefrequnit1(FREQUNIT.Hz);
        }

        private void frequnit1_KHz_Click(object sender, RoutedEventArgs e)
        {
            changefrequnit1(FREQUNIT.KHz);
        }

        private void frequnit1_MHz_Click(object sender, RoutedEventArgs e)
        {
            changefrequnit1(FREQUNIT.MHz);
        }

        private void frequnit1_GHz_Click(object sender, RoutedEventArgs e)
        {
            changefrequnit1(FREQUNIT.GHz);
        }

        private void frequnit2_Hz_Click(object sender, RoutedEventArgs e)
        {
            changefrequnit2(FREQUNIT.Hz);
        }

        private void frequnit2_KHz_Click(object sender, RoutedEventArgs e)
        {
            changefrequnit2(FREQUNIT.KHz);
        }

        private void frequnit2_MHz_Click(object sender, RoutedEventArgs e)
        {
            changefrequnit2(FREQUNIT.MHz);
        }

        private void frequnit2_GHz_Click(object sender, RoutedEventArgs e)
        {
            changefrequnit2(FREQUNIT.GHz);
        }

        /// <summary>
        /// Set hold time step value
        /// </summary>
        private void setDelay1step()
        {
            // Prompts for the first hold-time step in ns or us, following CurrentDELAYunit1. The
            // step is held internally in ns and stored as an int.
            inputbox Input = new inputbox();
            switch (CurrentDELAYunit1)
            {
                case DELAYUNIT.ns:
                    Input.messageinfo = "Input hold time step：ns";
                    Input.defaultval = Delay1_Step.ToString();
                    break;
                case DELAYUNIT.us:
                    Input.messageinfo = "Input hold time step：us";
                    // Dividing by 1000d forces floating-point division, so a 1500 ns step appears
                    // as 1.5 us rather than being cut to 1.
                    Input.defaultval = (Delay1_Step/1000d).ToString();
                    break;
            }

            // Loops until a valid step is stored or the dialog yields null. Non-numeric text and
            // out-of-range values re-open the prompt.
            while (true)
            {
                Input.ShowDialog();
                string text = Input.val;
                if (text == null)
                {
                    break;
                }
                // Uses the same unsigned-decimal pattern as the frequency prompts. Negative or
                // exponent forms never reach the conversion.
                Regex regex = new Regex("^\\d+\\.?\\d*$");
                if (!regex.IsMatch(text.Trim()))
                {
                    MessageBox.Show("Please try again", "Error");
                }
                else
                {
                    double num = 0;
                    switch (CurrentDELAYunit1)
                    {
                        case DELAYUNIT.ns:
                            num = Convert.ToDouble(text.Trim());
                            break;
                        case DELAYUNIT.us:
                            // Microseconds are scaled to nanoseconds, so "2.5" us becomes 2500 ns.
                            num = Convert.ToDouble(text.Trim()) * 1000;
                            break;
                    }
                    // The range test runs on the unrounded ns value, from 1 ns to 500000000 ns
                    // inclusive. For example, "0.5" ns fails, while "0.0015" us becomes 1.5 ns and
                    // passes.
                    if (num >= 1 && num <= 500000000)
                    {
                        // The cast truncates toward zero, so a 1.5 ns entry is stored as 1 and 2.7
                        // ns as 2.
                        Delay1_Step = (int)num;
                        break;
                    }
                    MessageBox.Show("Frequency out range", "Error");
                }
            }

        }

        /// <summary>
        /// Set hold time step value
        /// </summary>
        private void setDelay2step()
        {
            // Same hold-time step prompt for the second channel, driven by CurrentDELAYunit2 and
            // storing into Delay2_Step.
            inputbox Input = new inputbox();
            switch (CurrentDELAYunit2)
            {
                    case DELAYUNIT.ns:
                    Input.messageinfo = "Input hold time：：ns";
                    Input.defaultval = Delay2_Step.ToString();
                    break;
                case DELAYUNIT.us:
                    Input.messageinfo = "Input hold time：us";
                    Input.defaultval = (Delay2_Step/1000d).ToString();
                    break;
            }

                // Repeats until a valid step is stored or the dialog yields null.
                while (true)
                {
                    Input.ShowDialog();
                    string text = Input.val;
                    if (text == null)
                    {
                        break;
                    }
                    Regex regex = new Regex("^\\d+\\.?\\d*$");
                    if (!regex.IsMatch(text.Trim()))
                    {
                        MessageBox.Show("Error");
                        // A non-matching entry skips the conversion and goes straight back to
                        // showing the dialog.
                        continue;
                    }
                    double num = 0;
                    switch (CurrentDELAYunit2)
                    {
                        case DELAYUNIT.ns:
                            num = Convert.ToDouble(text.Trim());
                            break;
                        case DELAYUNIT.us:
                            num = Convert.ToDouble(text.Trim())*1000;
                            break;
                    }
                    // Same 1 to 500000000 ns bounds as the first hold-time step. Accepted values
                    // are truncated to whole ns by the int cast.
                    if (num >= 1 && num <= 500000000)
                    {
                        Delay2_Step = (int)num;
                        break;
                    }
                    MessageBox.Show("Frequency out range", "Error");
                }
        }

        /// <summary>
        /// Change delay time unit
        /// </summary>
        private void changedelayunit1(DELAYUNIT unit)
        {
            // Switches the first hold-time display between us and ns. It sets the menu header,
            // rewrites delay1.Text from Delay1, and records the choice in CurrentDELAYunit1, which
            // setDelay1step reads. Delay1 is shown as-is in ns, or divided by 1000d for us so that
            // fractions remain, for example 250 becomes 0.25.
            switch (unit)
            {
                case DELAYUNIT.us:
                    delayqunit1.Header = "us";
                    delay1.Text = (Delay1/1000d).ToString();
                    CurrentDELAYunit1 = DELAYUNIT.us;
                    break;
                case DELAYUNIT.ns:
                    delayqunit1.Header = "ns";
                    delay1.Text = Delay1.ToString();
                    CurrentDELAYunit1 = DELAYUNIT.ns;
                    break;
            }
        }

        /// <summary>
        /// Change delay time unit
        /// </summary>
        private void changedelayunit2(DELAYUNIT unit)
        {
            // Same hold-time unit switch for the second channel, updating delayqunit2, delay2 and
            // CurrentDELAYunit2 from Delay2.
            switch (unit)
            {
                case DELAYUNIT.us:
                    delayqunit2.Header = "us";
                    delay2.Text = (Delay2/1000d).ToString();
                    CurrentDELAYunit2 = DELAYUNIT.us;
                    break;
                case DELAYUNIT.ns:
                    delayqunit2.Header = "ns";
                    delay2.Text = Delay2.ToString();
                    CurrentDELAYunit2 = DELAYUNIT.ns;
                    break;
            }
        }

        /// <summary>
        /// The delay unit menu items each forward a fixed unit to changedelayunit1 or
        /// changedelayunit2.
        /// </summary>
        private void delayqunit1_us_Click(object sender, RoutedEventArgs e)
        {
            changedelayunit1(DELAYUNIT.us);
        }

        private void delayqunit1_ns_Click(object sender, RoutedEventArgs e)
        {
            changedelayunit1(DELAYUNIT.ns);
        }

        private void delayqunit2_us_Click(object sender, RoutedEventArgs e)
        {
            changedelayunit2(DELAYUNIT.us);
        }

        private void delayqunit2_ns_Click(object sender, RoutedEventArgs e)
        {
            changedelayunit2(DELAYUNIT.ns);
        }
    }
}
