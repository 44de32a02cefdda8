/*
 * Builds binary command frames and writes them to a serial port to set frequency-hopping entries,
 * set up a sweep, and switch sweeping or hopping on and off. Every frame is assembled in the
 * shared sendbuf. Bytes 0 and 1 are never written here and keep whatever they hold. Byte 2 is a
 * command code, byte 3 counts the payload bytes from byte 4 up to the checksum, numbers go out
 * high byte first, and the last byte is the XOR of all bytes before it. currentmode chooses the
 * frequency encoding, and startsweep_Click checks the mode's frequency limits, then sends the
 * sweep setup frame followed by the enable frame. Because each method overwrites sendbuf, each
 * frame is written before the next one is built.
 */
using System;
using System.IO.Ports;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace freqset
{
    /// <summary>
    /// Window5.xaml 的交互逻辑
    /// </summary>
    public partial class Window5 : Window
    {
        /// <summary>
        /// Builds and sends one hop entry: frequency frex, delay delayx and slot index. currentmode
        /// picks the frame layout and the frequency scaling. Each branch fills sendbuf from byte 2
        /// upward, XORs bytes 0 through the last payload byte into the checksum, and writes only if
        /// com is open. With the port closed the buffer is still overwritten, but nothing goes out.
        /// A mode that matches no branch falls to the final else, which sends frex times 10 with no
        /// divisor.
        /// </summary>
        void sendjumpfreq1(double frex, double delayx, short index)
        {
            // Parallel and Parallel2 use the short frame: command 0x23 and payload length 0x0c =
            // 12, which counts bytes 4 to 15. The frame is 17 bytes with the checksum at byte 16.
            if (currentmode==datamode.Parallel||currentmode==datamode.Parallel2)
            {
                byte checksum = 0;
                // The frequency is divided by 1000 and truncated, and only the low four bytes are
                // sent, so the quotient must fit in 32 bits. Example: frex 10,000,000,000 gives
                // 10,000,000 = 0x00989680, sent as 00 98 96 80 in bytes 4 to 7.
                byte[] buff = BitConverter.GetBytes((Int64)(frex / 1000));
                // Here the delay is truncated to Int32. The other branches cast it to Int64, but
                // every branch sends four bytes.
                byte[] buff2 = BitConverter.GetBytes((Int32)(delayx));
                // index is a short, so GetBytes yields two bytes. They are sent high byte first in
                // byte 14 and low byte in byte 15.
                byte[] buff3 = BitConverter.GetBytes(index);
                sendbuf[2] = 0x23;
                sendbuf[3] = 0x0c;
                // On a little-endian machine BitConverter puts the low byte at index 0. Copying
                // the indices in reverse therefore puts the most significant byte first on the
                // wire.
                sendbuf[4] = buff[3];
                sendbuf[5] = buff[2];
                sendbuf[6] = buff[1];
                sendbuf[7] = buff[0];
                // Bytes 8 and 9 are zero padding between the frequency and the delay.
                sendbuf[8] = 0;
                sendbuf[9] = 0;
                sendbuf[10] = buff2[3];
                sendbuf[11] = buff2[2];
                sendbuf[12] = buff2[1];
                sendbuf[13] = buff2[0];
                sendbuf[14] = buff3[1];
                sendbuf[15] = buff3[0];
                // XOR order does not change the result. The chain includes bytes 0 and 1, which
                // this method never sets, so the checksum also depends on whatever those bytes
                // already hold.
                checksum ^= sendbuf[15];
                checksum ^= sendbuf[14];
                checksum ^= sendbuf[13];
                checksum ^= sendbuf[12];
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
                sendbuf[16] = checksum;
                if (com.IsOpen)
                {
                    com.Write(sendbuf, 0, 17);
                }
            }
            else if(currentmode==datamode.Parallel3|| currentmode == datamode.Parallel4||currentmode==datamode.Parallel7)
            {
                byte checksum = 0;
                // The cast applies before the division: frex*10 is truncated to Int64, then
                // integer-divided by 4, which drops the remainder. Example: frex 50,000,000,000
                // gives 500,000,000,000 / 4 = 125,000,000,000 = 0x1D1A94A200, sent as 00 1D 1A 94
                // A2 00 in bytes 4 to 9.
                byte[] buff = BitConverter.GetBytes((Int64)(frex *10)/4);
                byte[] buff2 = BitConverter.GetBytes((Int64)(delayx));
                byte[] buff3 = BitConverter.GetBytes(index);
                sendbuf[2] = 0x22;
                sendbuf[3] = 0x0e;
                // Only six bytes of the scaled frequency go out, so the value must stay below
                // 2^48. Any higher bytes are dropped.
                sendbuf[4] = buff[5];
                sendbuf[5] = buff[4];
                sendbuf[6] = buff[3];
                sendbuf[7] = buff[2];
                sendbuf[8] = buff[1];
                sendbuf[9] = buff[0];
                sendbuf[10] = 0;
                sendbuf[11] = 0;
                // Only the low four bytes of the 64-bit delay are sent, high byte first.
                sendbuf[12] = buff2[3];
                sendbuf[13] = buff2[2];
                sendbuf[14] = buff2[1];
                sendbuf[15] = buff2[0];
                // The two index bytes fill bytes 16 and 17, just before the checksum.
                sendbuf[16] = buff3[1];
                sendbuf[17] = buff3[0];
                checksum ^= sendbuf[17];
                checksum ^= sendbuf[16];
                checksum ^= sendbuf[15];
                checksum ^= sendbuf[14];
                checksum ^= sendbuf[13];
                checksum ^= sendbuf[12];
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
                sendbuf[18] = checksum;
                if (com.IsOpen)
                {
                    com.Write(sendbuf, 0, 19);
                }
            }
            else if(currentmode == datamode.Parallel8 || currentmode == datamode.Parallel9)
            {
                byte checksum = 0;
                byte[] buff = BitConverter.GetBytes((Int64)(frex * 10) /6);
                byte[] buff2 = BitConverter.GetBytes((Int64)(delayx));
                byte[] buff3 = BitConverter.GetBytes(index);
                sendbuf[2] = 0x22;
                sendbuf[3] = 0x0e;
                sendbuf[4] = buff[5];
                sendbuf[5] = buff[4];
                sendbuf[6] = buff[3];
                sendbuf[7] = buff[2];
                sendbuf[8] = buff[1];
                sendbuf[9] = buff[0];
                sendbuf[10] = 0;
                sendbuf[11] = 0;
                sendbuf[12] = buff2[3];
                sendbuf[13] = buff2[2];
                sendbuf[14] = buff2[1];
                sendbuf[15] = buff2[0];
                sendbuf[16] = buff3[1];
                sendbuf[17] = buff3[0];
                checksum ^= sendbuf[17];
                checksum ^= sendbuf[16];
                checksum ^= sendbuf[15];
                checksum ^= sendbuf[14];
                checksum ^= sendbuf[13];
                checksum ^= sendbuf[12];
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
                sendbuf[18] = checksum;
                if (com.IsOpen)
                {
                    com.Write(sendbuf, 0, 19);
                }
            }

            else if (currentmode == datamode.Parallel5 || currentmode == datamode.Parallel6 || currentmode == datamode.Parallel10)
            {
                byte checksum = 0;
                byte[] buff = BitConverter.GetBytes((Int64)(frex * 10) / 12);
                byte[] buff2 = BitConverter.GetBytes((Int64)(delayx));
                byte[] buff3 = BitConverter.GetBytes(index);
                sendbuf[2] = 0x22;
                sendbuf[3] = 0x0e;
                sendbuf[4] = buff[5];
                sendbuf[5] = buff[4];
                sendbuf[6] = buff[3];
                sendbuf[7] = buff[2];
                sendbuf[8] = buff[1];
                sendbuf[9] = buff[0];
                sendbuf[10] = 0;
                sendbuf[11] = 0;
                sendbuf[12] = buff2[3];
                sendbuf[13] = buff2[2];
                sendbuf[14] = buff2[1];
                sendbuf[15] = buff2[0];
                sendbuf[16] = buff3[1];
                sendbuf[17] = buff3[0];
                checksum ^= sendbuf[17];
                checksum ^= sendbuf[16];
                checksum ^= sendbuf[15];
                checksum ^= sendbuf[14];
                checksum ^= sendbuf[13];
                checksum ^= sendbuf[12];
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
                sendbuf[18] = checksum;
                if (com.IsOpen)
                {
                    com.Write(sendbuf, 0, 19);
                }
            }

            else if(currentmode == datamode.Parallel11)
            {
                byte checksum = 0;
                // buff starts empty and is filled only when frex lies from 20e9 to 40e9, both ends
                // included; the two range branches compute the same value. Outside that range,
                // reading buff[5] throws IndexOutOfRangeException after bytes 2 and 3 are set, and
                // no frame is written.
                byte[] buff= new byte[0];
                byte[] buff2 = new byte[0];

                if (frex >= 20e9 && frex < 30e9)
                {
                    buff= BitConverter.GetBytes((Int64)(frex * 10));
                }
                else if(frex>= 30e9  &&frex <= 40e9)
                {
                    buff = BitConverter.GetBytes((Int64)(frex * 10));
                }


                buff2 = BitConverter.GetBytes((Int64)(delayx));
                // The index bytes go to 16 and 17 as in the other long frames.
                byte[] buff3 = BitConverter.GetBytes(index);
                sendbuf[2] = 0x22;
                sendbuf[3] = 0x0e;
                sendbuf[4] = buff[5];
                sendbuf[5] = buff[4];
                sendbuf[6] = buff[3];
                sendbuf[7] = buff[2];
                sendbuf[8] = buff[1];
                sendbuf[9] = buff[0];
                sendbuf[10] = 0;
                sendbuf[11] = 0;
                sendbuf[12] = buff2[3];
                sendbuf[13] = buff2[2];
                sendbuf[14] = buff2[1];
                sendbuf[15] = buff2[0];
                sendbuf[16] = buff3[1];
                sendbuf[17] = buff3[0];
                checksum ^= sendbuf[17];
                checksum ^= sendbuf[16];
                checksum ^= sendbuf[15];
                checksum ^= sendbuf[14];
                checksum ^= sendbuf[13];
                checksum ^= sendbuf[12];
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
                sendbuf[18] = checksum;
                if (com.IsOpen)
                {
                    com.Write(sendbuf, 0, 19);
                }
            }
            else
            {
                byte checksum = 0;
                byte[] buff = BitConverter.GetBytes((Int64)(frex * 10));
                byte[] buff2 = BitConverter.GetBytes((Int64)(delayx));
                byte[] buff3 = BitConverter.GetBytes(index);
                sendbuf[2] = 0x22;
                sendbuf[3] = 0x0e;
                sendbuf[4] = buff[5];
                sendbuf[5] = buff[4];
                sendbuf[6] = buff[3];
                sendbuf[7] = buff[2];
                sendbuf[8] = buff[1];
                sendbuf[9] = buff[0];
                sendbuf[10] = 0;
                sendbuf[11] = 0;
                sendbuf[12] = buff2[3];
                sendbuf[13] = buff2[2];
                sendbuf[14] = buff2[1];
                sendbuf[15] = buff2[0];
                sendbuf[16] = buff3[1];
                sendbuf[17] = buff3[0];
                checksum ^= sendbuf[17];
                checksum ^= sendbuf[16];
                checksum ^= sendbuf[15];
                checksum ^= sendbuf[14];
                checksum ^= sendbuf[13];
                checksum ^= sendbuf[12];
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
                sendbuf[18] = checksum;
                if (com.IsOpen)
                {
                    com.Write(sendbuf, 0, 19);
                }
            }
        }
        /// <summary>
        /// Toggles a sweep over the open port. If a sweep is running, it sends the disable frame
        /// and resets the button. Otherwise it reads the sweep settings and rejects a start or stop
        /// frequency outside the mode's limits with a warning. If the limits pass, it sends the
        /// setup frame and then the enable frame. With the port closed the click does nothing. Any
        /// exception inside the try, from parsing or from writing, is shown and leaves the sweep
        /// marked as stopped.
        /// </summary>
        private void startsweep_Click(object sender, RoutedEventArgs e)
        {

            if (com.IsOpen)
            {
                try
                {
                    // isSweepFreq is the only state that decides which way the toggle goes; it is
                    // set when a sweep is started and cleared when one is stopped.
                    if (isSweepFreq)
                    {
                        // Passing 0 sends the disable frame, which also carries the code for the
                        // current sweepModel.
                        en_dis_sweep(0);
                        startsweep.Content = "Sweeping Start";
                        isSweepFreq = false;

                    }
                    else
                    {
                        // getfreq3 runs before SweepFrequencyStep, FirstFreq_Power and
                        // EndFreq_Power are read below, so any values it stores there are the ones
                        // sent.
                        getfreq3();

                        double FreStep = 0, FirstPower1 = 0, EndPower1 = 0, PowerStep = 0, Delay = 0;
                        FreStep = (double)SweepFrequencyStep;

                        // double.Parse follows the current culture and throws FormatException on
                        // text that is not a number. The catch below then shows the message, sends
                        // the disable frame and resets the button.
                        FirstPower1 = double.Parse(FirstPower.Text);
                        EndPower1 = double.Parse(EndPower.Text);
                        PowerStep = double.Parse(Power_Step.Text);
                        Delay = double.Parse(delay3.Text);


                        // Parallel2 accepts a start of at least 200,000,000 and a stop of at most
                        // 20,000,000,000. It then sends both values shifted down by 1,050,000,000,
                        // while the step is sent unchanged. Example: start 2,000,000,000 is sent
                        // as 950,000,000, which becomes 950,000 after the divide by 1000 in
                        // sweepfreq.
                        if (currentmode == datamode.Parallel2)
                        {
                            // The two checks are independent: the start must not be below the
                            // lower limit and the stop must not exceed the upper limit. A start
                            // above the stop is not rejected here.
                            if (FirstFreq_Power < 200000000)
                            {
                                MessageBox.Show("can not Increase frequency,try change Start freq", "Warning");
                                return;

                            }
                            if (EndFreq_Power > 20000000000)
                            {
                                MessageBox.Show("can not Increase frequency,try change Stop freq", "Warning");
                                return;
                            }
                            startsweep.Content = "Sweeping Stop";
                            sweepfreq(FirstFreq_Power - 1050000000, EndFreq_Power - 1050000000, FreStep, FirstPower1, EndPower1, PowerStep, Delay);
                            en_dis_sweep(1);
                            isSweepFreq = true;
                        }
                        else
                        {
                            
                            // Every other mode checks its own limits in the branches below and
                            // then sends the frequencies unshifted. A currentmode that matches
                            // none of these branches is sent with no limit check at all.
                            if (currentmode == datamode.Parallel)
                            {
                                if (FirstFreq_Power < 200000000)
                                {
                                    MessageBox.Show("can not Increase frequency,try change Start freq", "Warning");
                                    return;

                                }
                                if (EndFreq_Power > 20000000000)
                                {
                                    MessageBox.Show("can not Increase frequency,try change Stop freq", "Warning");
                                    return;
                                }
                            }
                            else if (currentmode == datamode.Parallel3)
                            {
                                if (FirstFreq_Power < 40000000000)
                                {
                                    MessageBox.Show("can not Increase frequency,try change Start freq", "Warning");
                                    return;

                                }
                                if (EndFreq_Power > 60000000000)
                                {
                                    MessageBox.Show("can not Increase frequency,try change Stop freq", "Warning");
                                    return;
                                }
                            }
                            else if (currentmode == datamode.Parallel4)
                            {
                                if (FirstFreq_Power < 33000000000)
                                {
                                    MessageBox.Show("can not Increase frequency,try change Start freq", "Warning");
                                    return;

                                }
                                if (EndFreq_Power > 50000000000)
                                {
                                    MessageBox.Show("can not Increase frequency,try change Stop freq", "Warning");
                                    return;
                                }
                            }
                            else if (currentmode == datamode.Parallel5)
                            {
                                if (FirstFreq_Power < 110000000000)
                                {
                                    MessageBox.Show("can not Increase frequency,try change Start freq", "Warning");
                                    return;

                                }
                                if (EndFreq_Power > 140000000000)
                                {
                                    MessageBox.Show("can not Increase frequency,try change Stop freq", "Warning");
                                    return;
                                }
                            }
                            else if (currentmode == datamode.Parallel6)
                            {
                                // Parallel6 has the same lower limit as Parallel5 but a higher
                                // upper limit of 160,000,000,000.
                                if (FirstFreq_Power < 110000000000)
                                {
                                    MessageBox.Show("can not Increase frequency,try change Start freq", "Warning");
                                    return;

                                }
                                if (EndFreq_Power > 160000000000)
                                {
                                    MessageBox.Show("can not Increase frequency,try change Stop freq", "Warning");
                                    return;
                                }
                            }
                            else if (currentmode == datamode.Parallel7)
                            {
                                if (FirstFreq_Power < 22000000000)
                                {
                                    MessageBox.Show("can not Increase frequency,try change Start freq", "Warning");
                                    return;

                                }
                                if (EndFreq_Power > 42000000000)
                                {
                                    MessageBox.Show("can not Increase frequency,try change Stop freq", "Warning");
                                    return;
                                }
                            }
                            else if (currentmode == datamode.Parallel8)
                            {
                                if (FirstFreq_Power < 50000000000)
                                {
                                    MessageBox.Show("can not Increase frequency,try change Start freq", "Warning");
                                    return;

                                }
                                if (EndFreq_Power > 75000000000)
                                {
                                    MessageBox.Show("can not Increase frequency,try change Stop freq", "Warning");
                                    return;
                                }
                            }
                            else if (currentmode == datamode.Parallel9)
                            {
                                if (FirstFreq_Power < 60000000000)
                                {
                                    MessageBox.Show("can not Increase frequency,try change Start freq", "Warning");
                                    return;

                                }
                                if (EndFreq_Power > 90000000000)
                                {
                                    MessageBox.Show("can not Increase frequency,try change Stop freq", "Warning");
                                    return;
                                }
                            }
                            else if (currentmode == datamode.Parallel10)
                            {
                                if (FirstFreq_Power < 75000000000)
                                {
                                    MessageBox.Show("can not Increase frequency,try change Start freq", "Warning");
                                    return;

                                }
                                if (EndFreq_Power > 110000000000)
                                {
                                    MessageBox.Show("can not Increase frequency,try change Stop freq", "Warning");
                                    return;
                                }
                            }
                            else if (currentmode == datamode.Parallel11)
                            {
                                // Parallel11's limits of 20,000,000,000 to 40,000,000,000 match
                                // the range sendjumpfreq1 accepts for that mode.
                                if (FirstFreq_Power < 20000000000)
                                {
                                    MessageBox.Show("can not Increase frequency,try change Start freq", "Warning");
                                    return;

                                }
                                if (EndFreq_Power > 40000000000)
                                {
                                    MessageBox.Show("can not Increase frequency,try change Stop freq", "Warning");
                                    return;
                                }
                            }
                            // The label and isSweepFreq are set before the frames go out. If
                            // sweepfreq or en_dis_sweep throws, the catch restores both.
                            startsweep.Content = "Sweeping Stop";
                            isSweepFreq = true;
                            // The setup frame is written before the enable frame. Both are built
                            // in sendbuf, and each call writes its frame before returning, so the
                            // second frame does not overwrite the first before it is sent.
                            sweepfreq(FirstFreq_Power, EndFreq_Power, FreStep, FirstPower1, EndPower1, PowerStep, Delay);
                            en_dis_sweep(1);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure shows the exception text, then sends the disable frame and
                    // clears the running state. This also covers a setup frame that was written
                    // before a later step threw.
                    MessageBox.Show(ex.Message, "Input Error");
                    en_dis_sweep(0);
                    startsweep.Content = "Sweeping Start";
                    isSweepFreq = false;
                }
            }
            else
            {

            }
        }

        /// <summary>
        /// Sends one sweep setup frame: start, end and step frequency scaled by currentmode, start,
        /// end and step power, and the dwell delay. Parallel and Parallel2 use command 0x33 with
        /// 4-byte frequencies, giving 27 bytes. All other modes use command 0x32 with 6-byte
        /// frequencies, giving 33 bytes. The checksum is the XOR of bytes 0 through the last
        /// payload byte, as in sendjumpfreq1.
        /// </summary>
        void sweepfreq(double startFrex, double endFrex, double freqStep, double startPower, double endPower, double powerStep, double delayx)
        {
            byte checksum = 0;
            byte[] buff = new byte[0];
            byte[] buff2 = new byte[0];
            byte[] buff3 = new byte[0];
            // Each power is sent as value*10+1500, truncated, in two bytes with the high byte
            // first. Example: -20 gives 1300 = 0x0514, sent as 05 14; a step of 0.5 gives 1505.
            // Only the low 16 bits go out, so results outside 0 to 65535 wrap.
            byte[] buff4 = BitConverter.GetBytes((Int64)(startPower * 10 + 1500));
            byte[] buff5 = BitConverter.GetBytes((Int64)(endPower * 10 + 1500));
            byte[] buff6 = BitConverter.GetBytes((Int64)(powerStep * 10 + 1500));
            // The delay is multiplied by 1,000,000 and truncated, and four bytes are sent.
            // Example: 2 gives 2,000,000 = 0x001E8480, sent as 00 1E 84 80.
            byte[] buff7 = BitConverter.GetBytes((Int64)(delayx*1000000));
            // Short layout: start, end and step are each divided by 1000 into four bytes, filling
            // bytes 4 to 15. The three 2-byte powers fill bytes 16 to 21 and the delay fills bytes
            // 22 to 25. Byte 3, 0x16 = 22, counts bytes 4 to 25.
            if (currentmode == datamode.Parallel || currentmode == datamode.Parallel2)
            {
                buff = BitConverter.GetBytes((Int64)(startFrex / 1000));
                buff2 = BitConverter.GetBytes((Int64)(endFrex / 1000));
                buff3 = BitConverter.GetBytes((Int64)(freqStep / 1000));
                sendbuf[2] = 0x33;
                sendbuf[3] = 0x16;
                sendbuf[4] = buff[3];
                sendbuf[5] = buff[2];
                sendbuf[6] = buff[1];
                sendbuf[7] = buff[0];

                sendbuf[8] = buff2[3];
                sendbuf[9] = buff2[2];
                sendbuf[10] = buff2[1];
                sendbuf[11] = buff2[0];

                sendbuf[12] = buff3[3];
                sendbuf[13] = buff3[2];
                sendbuf[14] = buff3[1];
                sendbuf[15] = buff3[0];

                sendbuf[16] = buff4[1];
                sendbuf[17] = buff4[0];

                sendbuf[18] = buff5[1];
                sendbuf[19] = buff5[0];

                sendbuf[20] = buff6[1];
                sendbuf[21] = buff6[0];

                sendbuf[22] = buff7[3];
                sendbuf[23] = buff7[2];
                sendbuf[24] = buff7[1];
                sendbuf[25] = buff7[0];

                checksum ^= sendbuf[25];
                checksum ^= sendbuf[24];
                checksum ^= sendbuf[23];
                checksum ^= sendbuf[22];
                checksum ^= sendbuf[21];
                checksum ^= sendbuf[20];
                checksum ^= sendbuf[19];
                checksum ^= sendbuf[18];
                checksum ^= sendbuf[17];
                checksum ^= sendbuf[16];
                checksum ^= sendbuf[15];
                checksum ^= sendbuf[14];
                checksum ^= sendbuf[13];
                checksum ^= sendbuf[12];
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
                sendbuf[26] = checksum;
                if (com.IsOpen)
                {
                    com.Write(sendbuf, 0, 27);
                }

            }
            else
            {
                // Long layout: frequencies are multiplied by 10 and divided by 4, 6 or 12, or not
                // divided, using the same mode groups as sendjumpfreq1.
                if (currentmode == datamode.Parallel3 || currentmode == datamode.Parallel4 || currentmode == datamode.Parallel7)
                {
                    // Example for Parallel3: start 40,000,000,000 gives 100,000,000,000, and a
                    // step of 1,000,000 gives 2,500,000.
                    buff = BitConverter.GetBytes((Int64)(startFrex * 10) / 4);
                    buff2 = BitConverter.GetBytes((Int64)(endFrex * 10 / 4)) ;
                    buff3 = BitConverter.GetBytes((Int64)(freqStep * 10 / 4));

                }
                else if(currentmode == datamode.Parallel8 || currentmode == datamode.Parallel9)
                {
                    buff = BitConverter.GetBytes((Int64)(startFrex * 10) / 6);
                    buff2 = BitConverter.GetBytes((Int64)(endFrex * 10 / 6));
                    buff3 = BitConverter.GetBytes((Int64)(freqStep * 10 / 6));
                }
                else if (currentmode == datamode.Parallel5 || currentmode == datamode.Parallel6 || currentmode == datamode.Parallel10)
                {
                    buff = BitConverter.GetBytes((Int64)(startFrex * 10) / 12);
                    buff2 = BitConverter.GetBytes((Int64)(endFrex * 10 / 12));
                    buff3 = BitConverter.GetBytes((Int64)(freqStep * 10 / 12));
                }
                else if(currentmode == datamode.Parallel11)
                {
                    // Parallel11 and the final else compute the same values here. Unlike
                    // sendjumpfreq1, no range check is made on the frequency.
                    buff = BitConverter.GetBytes((Int64)(startFrex * 10));
                    buff2 = BitConverter.GetBytes((Int64)(endFrex * 10));
                    buff3 = BitConverter.GetBytes((Int64)(freqStep * 10));
                }
                else
                {
                    buff = BitConverter.GetBytes((Int64)(startFrex * 10));
                    buff2 = BitConverter.GetBytes((Int64)(endFrex * 10));
                    buff3 = BitConverter.GetBytes((Int64)(freqStep * 10));
                }
                // Byte 3, 0x1c = 28, counts bytes 4 to 31: three 6-byte frequencies, three 2-byte
                // powers and the 4-byte delay. The checksum goes in byte 32.
                sendbuf[2] = 0x32;
                sendbuf[3] = 0x1c;
                sendbuf[4] = buff[5];
                sendbuf[5] = buff[4];
                sendbuf[6] = buff[3];
                sendbuf[7] = buff[2];
                sendbuf[8] = buff[1];
                sendbuf[9] = buff[0];

                sendbuf[10] = buff2[5];
                sendbuf[11] = buff2[4];
                sendbuf[12] = buff2[3];
                sendbuf[13] = buff2[2];
                sendbuf[14] = buff2[1];
                sendbuf[15] = buff2[0];

                sendbuf[16] = buff3[5];
                sendbuf[17] = buff3[4];
                sendbuf[18] = buff3[3];
                sendbuf[19] = buff3[2];
                sendbuf[20] = buff3[1];
                sendbuf[21] = buff3[0];

                sendbuf[22] = buff4[1];
                sendbuf[23] = buff4[0];

                sendbuf[24] = buff5[1];
                sendbuf[25] = buff5[0];

                sendbuf[26] = buff6[1];
                sendbuf[27] = buff6[0];

                sendbuf[28] = buff7[3];
                sendbuf[29] = buff7[2];
                sendbuf[30] = buff7[1];
                sendbuf[31] = buff7[0];

                checksum ^= sendbuf[31];
                checksum ^= sendbuf[30];
                checksum ^= sendbuf[29];
                checksum ^= sendbuf[28];
                checksum ^= sendbuf[27];
                checksum ^= sendbuf[26];
                checksum ^= sendbuf[25];
                checksum ^= sendbuf[24];
                checksum ^= sendbuf[23];
                checksum ^= sendbuf[22];
                checksum ^= sendbuf[21];
                checksum ^= sendbuf[20];
                checksum ^= sendbuf[19];
                checksum ^= sendbuf[18];
                checksum ^= sendbuf[17];
                checksum ^= sendbuf[16];
                checksum ^= sendbuf[15];
                checksum ^= sendbuf[14];
                checksum ^= sendbuf[13];
                checksum ^= sendbuf[12];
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
                sendbuf[32] = checksum;
                if (com.IsOpen)
                {
                    com.Write(sendbuf, 0, 33);
                }
            }
        }

        /// <summary>
        /// Sends the 9-byte sweep on/off frame, command 0x35, when the port is open. Only the low
        /// byte of state goes into byte 4; callers pass 0 to stop and 1 to start. Byte 5 carries a
        /// code for sweepModel: InnerAscSweep 0, InnerDecSweep 1, AscOneSweep 4, DecOneSweep 5. Any
        /// other sweepModel leaves the code at 0, the same as InnerAscSweep.
        /// </summary>
        void en_dis_sweep(int state)
        {
            if (com.IsOpen)
            {
                byte checksum = 0;
                int modenum = 0;
                // The ifs are separate rather than else-if, but at most one can match because each
                // tests a different value. The codes are not the enum's own numbers; AscOneSweep,
                // for example, is 3 in the enum but is sent as 4.
                if (sweepModel == sweepmode.InnerAscSweep)
                {
                    modenum = 0;
                }
                if (sweepModel == sweepmode.InnerDecSweep)
                {
                    modenum = 0x01;
                }
                if (sweepModel == sweepmode.AscOneSweep)
                {
                    modenum = 0x04;
                }
                if (sweepModel == sweepmode.DecOneSweep)
                {
                    modenum = 0x05;
                }
                byte[] buff = BitConverter.GetBytes((Int64)(state));
                byte[] buff2 = BitConverter.GetBytes((Int64)(modenum));

                checksum = 0;
                sendbuf[2] = 0x35;
                sendbuf[3] = 0x04;
                sendbuf[4] = buff[0];
                sendbuf[5] = buff2[0];
                sendbuf[6] = 0;
                sendbuf[7] = 0;
                checksum ^= sendbuf[7];
                checksum ^= sendbuf[6];
                checksum ^= sendbuf[5];
                checksum ^= sendbuf[4];
                checksum ^= sendbuf[3];
                checksum ^= sendbuf[2];
                checksum ^= sendbuf[1];
                checksum ^= sendbuf[0];
                sendbuf[8] = checksum;

                // The port check wraps the whole body, so this write runs only on an open port.
                com.Write(sendbuf, 0, 9);
            }
        }

        /// <summary>
        /// Sends the fixed hop-enable frame: command 0x25, length 4, payload 01 00 00 02. Only the
        /// checksum can vary, through bytes 0 and 1.
        /// </summary>
        void en_jumpfreq()
        {
            if (com.IsOpen)
            {
                byte checksum = 0;

                checksum = 0;
                sendbuf[2] = 0x25;
                sendbuf[3] = 0x04;
                sendbuf[4] = 0x01;
                sendbuf[5] = 00;
                sendbuf[6] = 00;
                sendbuf[7] = 0x02;
                checksum ^= sendbuf[7];
                checksum ^= sendbuf[6];
                checksum ^= sendbuf[5];
                checksum ^= sendbuf[4];
                checksum ^= sendbuf[3];
                checksum ^= sendbuf[2];
                checksum ^= sendbuf[1];
                checksum ^= sendbuf[0];
                sendbuf[8] = checksum;

                com.Write(sendbuf, 0, 9);
            }
        }
        /// <summary>
        /// Sends the hop-disable frame with the same command and length as en_jumpfreq and payload
        /// 00 04 00 02.
        /// </summary>
        void disen_jumpfreq()
        {
            if (com.IsOpen)
            {
                byte checksum = 0;

                checksum = 0;
                sendbuf[2] = 0x25;
                sendbuf[3] = 0x04;
                sendbuf[4] = 0x00;
                sendbuf[5] = 0x04;
                sendbuf[6] = 00;
                sendbuf[7] = 0x02;
                checksum ^= sendbuf[7];
                checksum ^= sendbuf[6];
                checksum ^= sendbuf[5];
                checksum ^= sendbuf[4];
                checksum ^= sendbuf[3];
                checksum ^= sendbuf[2];
                checksum ^= sendbuf[1];
                checksum ^= sendbuf[0];
                sendbuf[8] = checksum;

                com.Write(sendbuf, 0, 9);
            }
        }

        /// <summary>
        /// Rewrites both hop entries between a disable frame and an enable frame: slot 0 from
        /// Frequency1 and Delay1, then slot 1 from Frequency2 and Delay2. All four steps share
        /// sendbuf, so they must run one after another. With the port closed nothing is sent. If
        /// sendjumpfreq1 throws for an out-of-range Parallel11 frequency, the disable frame has
        /// already gone out and the enable frame is not sent.
        /// </summary>
        void reloadval()
        {
            disen_jumpfreq();
            sendjumpfreq1(Frequency1, Delay1, 0);
            sendjumpfreq1(Frequency2, Delay2, 1);
            en_jumpfreq();
        }

        /// <summary>
        /// Sweep and hop modes that are stored in sweepModel. en_dis_sweep maps four of them to its
        /// own codes, so these numeric values are not what goes over the port.
        /// </summary>
        enum sweepmode
        {
            InnerAscSweep, InnerDecSweep,
            InnerJumpFrequency, AscOneSweep, DecOneSweep, JumpOneSweep,
            ExtAscSweep, ExtDecSweep
        }



    }
}
