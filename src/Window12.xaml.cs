/*
 * Drives a signal-source test rig from a WPF window. It calls a native interface library to switch
 * source paths on a chosen serial port, set frequency, power and attenuation, load loss and
 * calibration tables, and write and save attenuation tables. A networked spectrum analyser
 * measures the output. Seventeen numeric text boxes share one right-click menu and one editing
 * pattern: each value is kept in Hz or dBm, shown in a per-box unit, and changed by typing, arrow
 * keys or the mouse wheel within fixed ranges. TX calibration runs on a worker thread that sweeps
 * frequency segments; in each segment it lowers the target power while raising attenuation in 0.5
 * steps, and stores every point whose loss-corrected reading comes within 0.35 of the target. The
 * worker sends every native-library call and UI update through Dispatcher.Invoke, and the buttons
 * steer it through shared pause and stop flags.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Management;
using System.Threading;
using System.IO.Ports;
using System.IO;

namespace freqset
{
    /// <summary>
    /// Window12.xaml 的交互逻辑
    /// </summary>
    public partial class Window12 : Window
    {
        /// <summary>
        /// Native entry points in SMInterface.dll, all declared with the cdecl calling convention.
        /// Port names and file paths are passed as StringBuilder, which the marshaller sends as a
        /// character buffer. Where a caller in this window checks the sbyte status, it reads a
        /// negative value as failure.
        /// </summary>
        [DllImport("SMInterface.dll", EntryPoint = "CloseCOM", CallingConvention = CallingConvention.Cdecl)]
        private static extern sbyte CloseCOM(StringBuilder COM);

        [DllImport("SMInterface.dll", EntryPoint = "SourceCtr", CallingConvention = CallingConvention.Cdecl)]
        private static extern sbyte SourceCtr(StringBuilder COM, byte SWData);

        /// <summary>
        /// Sends the whole path-switch byte to module Num. Every path checkbox handler calls it
        /// with SourceData and the index selected in PowerModuleNum, so all six path bits are sent
        /// on every change.
        /// </summary>
        [DllImport("SMInterface.dll", EntryPoint = "SourceCtr_N", CallingConvention = CallingConvention.Cdecl)]
        private static extern sbyte SourceCtr_N(StringBuilder COM, byte SWData, byte Num);

        [DllImport("SMInterface.dll", EntryPoint = "SetRXFreq_Power", CallingConvention = CallingConvention.Cdecl)]
        private static extern sbyte SetRXFreq_Power(StringBuilder COM, ulong FREQ, Int32 Power, float ATT);

        [DllImport("SMInterface.dll", EntryPoint = "SetRXFreq_Power_N", CallingConvention = CallingConvention.Cdecl)]
        private static extern sbyte SetRXFreq_Power_N(StringBuilder COM, ulong FREQ, Int32 Power, float ATT, byte Num);

        [DllImport("SMInterface.dll", EntryPoint = "SetFreq_Power", CallingConvention = CallingConvention.Cdecl)]
        private static extern sbyte SetFreq_Power(StringBuilder COM, ulong Freq, Int32 Power, float ATT1, float ATT2, float ATT3);

        [DllImport("SMInterface.dll", EntryPoint = "SetFreq_Power_N", CallingConvention = CallingConvention.Cdecl)]
        private static extern sbyte SetFreq_Power_N(StringBuilder COM, ulong Freq, Int32 Power, float ATT1, float ATT2, float ATT3,byte Num);

        /// <summary>
        /// Sets a frequency in Hz, an integer power and one attenuation on module Num. SetRFFREQ is
        /// its caller here, and the calibration thread reaches SetRFFREQ only through the
        /// dispatcher.
        /// </summary>
        [DllImport("SMInterface.dll", EntryPoint = "SetFreq_Power_M", CallingConvention = CallingConvention.Cdecl)]
        private static extern sbyte SetFreq_Power_M(StringBuilder COM, ulong Freq, Int32 Power, float ATT, byte Num);

        [DllImport("SMInterface.dll", EntryPoint = "SETPOWEROFF", CallingConvention = CallingConvention.Cdecl)]
        private static extern sbyte SETPOWEROFF(StringBuilder COM);

        [DllImport("SMInterface.dll", EntryPoint = "SETPOWEROFF_N", CallingConvention = CallingConvention.Cdecl)]
        private static extern sbyte SETPOWEROFF_N(StringBuilder COM, byte Num);

        [DllImport("SMInterface.dll", EntryPoint =  "SETPOWERON_N", CallingConvention = CallingConvention.Cdecl)]
        private static extern sbyte SETPOWERON_N(StringBuilder COM);

        /// <summary>
        /// Loads a calibration file from a path. OpenCalFile_Click treats a negative result as a
        /// load failure and marks CalInfo in red.
        /// </summary>
        [DllImport("SMInterface.dll", EntryPoint = "CalibrationTCB_Init", CallingConvention = CallingConvention.Cdecl)]
        private static extern sbyte CalibrationTCB_Init(StringBuilder path);

        [DllImport("SMInterface.dll", EntryPoint = "SETRXSPAN", CallingConvention = CallingConvention.Cdecl)]
        private static extern sbyte SETRXSPAN(StringBuilder COM, byte Span);

        [DllImport("SMInterface.dll", EntryPoint = "SETRXSPAN_N", CallingConvention = CallingConvention.Cdecl)]
        private static extern sbyte SETRXSPAN_N(StringBuilder COM, byte Span, byte Num);

        [DllImport("SMInterface.dll", EntryPoint = "ReSetTB", CallingConvention = CallingConvention.Cdecl)]
        private static extern sbyte ReSetTB(byte Num);

        /// <summary>
        /// Opens a frequency interval for module Num. CalibrationThread calls it once at the start
        /// of each frequency segment, before any WriteATT for that segment.
        /// </summary>
        [DllImport("SMInterface.dll", EntryPoint = "WriteFreqBegin", CallingConvention = CallingConvention.Cdecl)]
        private static extern sbyte WriteFreqBegin(ulong MinFreq, ulong MaxFreq,byte Num);

        /// <summary>
        /// Records an attenuation for a power interval of module Num. CalibrationThread calls it
        /// after WriteFreqBegin, passing the interval from one power step below the matched target
        /// up to the target.
        /// </summary>
        [DllImport("SMInterface.dll", EntryPoint = "WriteATT", CallingConvention = CallingConvention.Cdecl)]
        private static extern sbyte WriteATT(float MinPower, float MaxPower, float ATT,byte Num);

        /// <summary>
        /// Writes module Num's attenuation table to a file. It is used at the end of calibration
        /// and after a manual edit in TXSETATT_Click.
        /// </summary>
        [DllImport("SMInterface.dll", EntryPoint = "SaveATTFile", CallingConvention = CallingConvention.Cdecl)]
        private static extern sbyte SaveATTFile(StringBuilder Path, byte Num);

        /// <summary>
        /// Loads an attenuation table for module Num from a file. LoadATTSFile_Click treats a
        /// negative result as failure.
        /// </summary>
        [DllImport("SMInterface.dll", EntryPoint = "LoadATTFile", CallingConvention = CallingConvention.Cdecl)]
        private static extern sbyte LoadATTFile(StringBuilder Path, byte Num);

        /// <summary>
        /// Loads the line-loss table that GetLossVal reads from. OpenLossFile_Click treats a
        /// negative result as failure.
        /// </summary>
        [DllImport("SMInterface.dll", EntryPoint = "LoadLossTable", CallingConvention = CallingConvention.Cdecl)]
        private static extern sbyte LoadLossTable(StringBuilder Path);

        /// <summary>
        /// Returns the loss for a frequency in Hz. The calibration loop adds the value only when it
        /// is above zero; otherwise it logs a failed lookup.
        /// </summary>
        [DllImport("SMInterface.dll", EntryPoint = "GetLossVal", CallingConvention = CallingConvention.Cdecl)]
        private static extern float GetLossVal(ulong Freq);

        /// <summary>
        /// Sets a frequency and a float power on module Num. SetTXtestFreq uses it for the manual
        /// test panel.
        /// </summary>
        [DllImport("SMInterface.dll", EntryPoint = "SetFREQAndPower", CallingConvention = CallingConvention.Cdecl)]
        private static extern sbyte SetFREQAndPower(StringBuilder COM, ulong Freq, float Power, byte Num);

        /// <summary>
        /// Looks up the attenuation stored for a frequency and power on module Num. Callers here
        /// show a negative result as the text Errol in the TXtestATT box.
        /// </summary>
        [DllImport("SMInterface.dll", EntryPoint = "GetFREQAndPowerATT", CallingConvention = CallingConvention.Cdecl)]
        private static extern float GetFREQAndPowerATT(ulong Freq,float Power,byte Num);

        /// <summary>
        /// Replaces the stored attenuation for a frequency and power on module Num. TXSETATT_Click
        /// saves the table right after calling it.
        /// </summary>
        [DllImport("SMInterface.dll", EntryPoint = "ChangeFREQAndPowerATT", CallingConvention = CallingConvention.Cdecl)]
        private static extern sbyte ChangeFREQAndPowerATT(ulong Freq, float Power,float ATT, byte Num);
        /// <summary>
        /// One menu shared by all 17 editable boxes. Its handlers work on the textBox field, so the
        /// box they affect is the one right-clicked last.
        /// </summary>
        ContextMenu contextMenu = new ContextMenu();
        ContextMenu contextMenusp1 = new ContextMenu();
        /// <summary>
        /// The four entries of contextMenu, built and wired in InitMenuContext.
        /// </summary>
        MenuItem menuItemcopy = new MenuItem();
        MenuItem menuItemCut = new MenuItem();
        MenuItem menuItemPaste = new MenuItem();
        MenuItem menuItemStep= new MenuItem();
        /// <summary>
        /// Box last right-clicked, set by that box's PreviewMouseRightButtonDown handler before the
        /// menu opens. The cut, copy, paste and step handlers all act on it. It stays null until
        /// some box has been right-clicked.
        /// </summary>
        TextBox textBox; 
        /// <summary>
        /// Serial port opened and closed by com_conect_Click and closed in Window_Closing. While it
        /// is open, hovering over com_chose no longer rebuilds the port list. The native calls
        /// receive the selected port name as text, not this object.
        /// </summary>
        SerialPort com = new SerialPort();
        /// <summary>
        /// Index of the port last chosen in com_chose. It survives list rebuilds, during which the
        /// selection drops to -1, and com_chose_MouseLeave restores it.
        /// </summary>
        Int32 lastindex = 0;
        /// <summary>
        /// Delegate shapes used with Dispatcher.Invoke. They let the calibration thread run UI and
        /// library helpers on the UI thread with a string, no argument, a double or a byte.
        /// </summary>
        public delegate void Invoke_S(string Parameter);
        public delegate void Invoke();
        public delegate void Invoke_D(double Parameter);
        public delegate void Invoke_B(byte Parameter);
        /// <summary>
        /// Log and readout window for calibration. It is created hidden in the constructor and
        /// replaced in TXStartCal_Click if it can no longer be shown.
        /// </summary>
        private Window13 TXoutInfoWindow;
        Invoke ParameterFresh;
        /// <summary>
        /// Path last chosen in OpenLossFile_Click or OpenCalFile_Click. Both handlers write it, and
        /// a cancelled dialog sets it to null.
        /// </summary>
        String FilePath=null;
        /// <summary>
        /// Switch byte sent by SourceCtr_N. Bit 0 follows Generater, bit 1 Mixer1, bit 2 Filter,
        /// bit 3 MiXer2, bit 4 Receive1 and bit 5 Receive2. With only Generater and Filter checked
        /// it is 0x05.
        /// </summary>
        byte SourceData = 0;
        /// <summary>
        /// Builds the shared menu, attaches it to every editable box, fills the port list and
        /// creates the output window without showing it.
        /// </summary>
        public Window12()
        {
            InitializeComponent();
            InitMenuContext();
            // The same ContextMenu object is assigned to each box, so only one set of menu items
            // exists for all 17 boxes.
            TXStartFreq.ContextMenu = contextMenu;
            TXStartPower.ContextMenu = contextMenu;
            TXStopFreq.ContextMenu = contextMenu;
            TXStopPower.ContextMenu = contextMenu;
            TXStepFreq.ContextMenu = contextMenu;
            TXStepPower.ContextMenu = contextMenu;
            RXStartFreq.ContextMenu = contextMenu;
            RXStartPower.ContextMenu = contextMenu;
            RXStopFreq.ContextMenu = contextMenu;
            RXStopPower.ContextMenu = contextMenu;
            RXStepFreq.ContextMenu = contextMenu;
            RXStepPower.ContextMenu = contextMenu;
            TXtestFreq.ContextMenu = contextMenu;
            TXtestPower.ContextMenu = contextMenu;
            TXtestATT.ContextMenu = contextMenu;
            RXtestFreq.ContextMenu = contextMenu;
            RXtestPower.ContextMenu = contextMenu;
            // Fills com_chose before the user can open a port. With no ports the list stays empty,
            // and com_conect_Click then raises an exception on the null selection, which it
            // catches and shows.
            com_init();
            // Created now so that TXStartCal_Click and TXCalOutInfo_Click can show it and write to
            // it at any time.
            TXoutInfoWindow = new Window13();
        }
        /// <summary>
        /// Gives all four entries the same dark style, font size and zero spacing. It adds them in
        /// the order cut, copy, paste, step and wires their Click handlers.
        /// </summary>
        private void InitMenuContext()
        {
            // FindResource throws if no resource with this key is reachable from the window, so
            // the style has to be available when the constructor runs.
            Style MyStyle = FindResource("MenuItemControlTemplate1") as Style;
            contextMenu.Margin = new Thickness(0);
            contextMenu.BorderThickness = new Thickness(0);
            contextMenu.Padding = new Thickness(0);
            menuItemCut.Margin = new Thickness(0);
            menuItemCut.BorderThickness = new Thickness(0);
            menuItemCut.Padding = new Thickness(0);
            menuItemCut.IsCheckable = false;
            // White text on a dark grey background; the same colours are repeated for each entry.
            menuItemCut.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            menuItemCut.Background = new SolidColorBrush(Color.FromRgb(51, 51, 51));
            menuItemCut.FontSize = 20;
            menuItemCut.Style = MyStyle;
            // The header text means Cut and displays the shortcut. The key combination itself is
            // not bound by this entry.
            menuItemCut.Header = "剪切       CTRL+X";
            contextMenu.Items.Add(menuItemCut);
            menuItemCut.Click += MenuItemCut_Click;
      
            menuItemcopy.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 255)); ;
            menuItemcopy.Background = new SolidColorBrush(Color.FromRgb(51, 51, 51));
            menuItemcopy.FontSize = 20;
            menuItemcopy.Margin = new Thickness(0);
            menuItemcopy.BorderThickness = new Thickness(0);
            menuItemcopy.Padding = new Thickness(0);
            menuItemcopy.IsCheckable = false;
            menuItemcopy.Style = MyStyle;
            menuItemcopy.Header = "复制     CTRL+C";
            contextMenu.Items.Add(menuItemcopy);
            menuItemcopy.Click += MenuItemcopy_Click;

            menuItemPaste.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 255)); ;
            menuItemPaste.Background = new SolidColorBrush(Color.FromRgb(51, 51, 51));
            menuItemPaste.FontSize = 20;
            menuItemPaste.Margin = new Thickness(0);
            menuItemPaste.BorderThickness = new Thickness(0);
            menuItemPaste.Padding = new Thickness(0);
            menuItemPaste.IsCheckable = false;
            menuItemPaste.Style = MyStyle;
            menuItemPaste.Header = "粘贴    CTRL+V";
            contextMenu.Items.Add(menuItemPaste);
            menuItemPaste.Click += MenuItemPaste_Click;


            menuItemStep.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 255)); ;
            menuItemStep.Background = new SolidColorBrush(Color.FromRgb(51, 51, 51));
            menuItemStep.FontSize = 20;
            menuItemStep.Margin = new Thickness(0);
            menuItemStep.BorderThickness = new Thickness(0);
            menuItemStep.Padding = new Thickness(0);
            menuItemStep.IsCheckable = false;
            menuItemStep.Style = MyStyle;
            // The header text means step setting. This entry opens the step dialog chosen from the
            // target box's Tag.
            menuItemStep.Header = "步进设置";

            contextMenu.Items.Add(menuItemStep);
            menuItemStep.Click += MenuItemStep_Click;
        }
        /// <summary>
        /// Maps the Tag of the right-clicked box to its step dialog. Tags 1 to 6 are the TX start,
        /// stop and step frequency and power boxes in that order, and 7 to 12 are the RX ones in
        /// the same order. Tags 13 to 15 are TX test frequency, power and attenuation, and 16 and
        /// 17 are RX test frequency and power. Tag 0 and any other number show a message that the
        /// box has no step.
        /// </summary>
        private void MenuItemStep_Click(object sender, RoutedEventArgs e)
        {
            // The Tag is converted through its text, so a Tag of "13" selects TXSetTXtestFreqstep.
            // A Tag that is null or not a whole number throws here.
            switch (Convert.ToInt16(textBox.Tag.ToString()))
            {
                case 0:
                    MessageBox.Show("这个框框不支持改变步进哦！");
                    break;
                case 1:
                    TXSetTXStartFreqstep();
                    break;
                case 2:
                    TXStartPower_step_Set();
                    break;
                case 3:
                    TXSetTXStopFreqstep();
                    break;
                case 4:
                    TXStopPower_step_Set();
                    break;
                case 5:
                    TXSetTXStepFreqstep();
                    break;
                case 6:
                    TXStepPower_step_Set();
                    break;
                case 7:
                    RXSetRXStartFreqstep();
                    break;
                case 8:
                    RXStartPower_step_Set();
                    break;
                case 9:
                    RXSetRXStopFreqstep();
                    break;
                case 10:
                    RXStopPower_step_Set();
                    break;
                case 11:
                    RXSetRXStepFreqstep();
                    break;
                case 12:
                    RXStepPower_step_Set();
                    break;
                case 13:
                    TXSetTXtestFreqstep();
                    break;
                case 14:
                    TXtestPower_step_Set();
                    break;
                case 15:
                    TXtestATT_step_Set();
                    break;
                case 16:
                    RXSetRXtestFreqstep();
                    break;
                case 17:
                    RXtestPower_step_Set();
                    break;
                default:
                    MessageBox.Show("这个框框不支持改变步进哦！");
                    break;
            }
        }
        /// <summary>
        /// Inserts the clipboard text at the caret without removing any selection, then places the
        /// caret after the inserted text. With text "1000", the caret at 2 and clipboard "5", the
        /// box becomes "10500" and the caret moves to 3.
        /// </summary>
        private void MenuItemPaste_Click(object sender, RoutedEventArgs e)
        {
            string Target = textBox.Text;
            int i = textBox.SelectionStart;
            string T2 = Clipboard.GetText();
            textBox.Text = Target.Insert(i, T2);
            textBox.SelectionStart = i + T2.Length;
        }
        /// <summary>
        /// Copies only when something is selected, so an empty selection leaves the clipboard
        /// unchanged.
        /// </summary>
        private void MenuItemcopy_Click(object sender, RoutedEventArgs e)
        {
            if (textBox.SelectedText.Length != 0)
            {
                Clipboard.SetDataObject(textBox.SelectedText);
            }
        }
        /// <summary>
        /// Copies the selection to the clipboard, removes it from the text and leaves the caret
        /// where the selection began. With nothing selected it does nothing.
        /// </summary>
        private void MenuItemCut_Click(object sender, RoutedEventArgs e)
        {
            if (textBox.SelectedText.Length != 0)
            {
                Clipboard.SetDataObject(textBox.SelectedText);
                // The start index is saved first so the caret can be put back after Text is
                // replaced.
                int i = textBox.SelectionStart;
                textBox.Text = textBox.Text.Remove(i, textBox.SelectedText.Length);
                textBox.SelectionStart = i;
            }
        }

        /// <summary>
        /// Rebuilds com_chose from the port names the system reports and reselects lastindex if
        /// that index still exists. Returns false when no port is present.
        /// </summary>
        private bool com_init()
        {
            string[] PortName = SerialPort.GetPortNames();
            // Clearing drops the selection to -1. Com_chose_SelectionChanged ignores -1, so
            // lastindex keeps the old choice through the rebuild.
            com_chose.Items.Clear();
            if (PortName.Length > 0)
            {
                foreach (string sDevName in PortName)
                {

                    com_chose.Items.Add(sDevName);
                }
                // With lastindex 2 and only two ports, at indices 0 and 1, nothing is selected
                // after the rebuild.
                if (PortName.Length > lastindex)
                {
                    com_chose.SelectedIndex = lastindex;
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Refreshes the port list on hover only while the port is closed, so the selection behind
        /// an open connection is not disturbed.
        /// </summary>
        private void com_chose_MouseEnter(object sender, MouseEventArgs e)
        {
            if(com.IsOpen == false)
            {
                com_init();
            }
        }
        /// <summary>
        /// Puts the remembered index back when the pointer leaves, undoing a hover-time change that
        /// was not a real selection.
        /// </summary>
        private void com_chose_MouseLeave(object sender, MouseEventArgs e)
        {
            com_chose.SelectedIndex = lastindex;
        }

        /// <summary>
        /// Records every real selection. The -1 produced by a cleared list is skipped.
        /// </summary>
        private void Com_chose_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(com_chose.SelectedIndex != -1)
            {
                lastindex = com_chose.SelectedIndex;
            }
        }

        /// <summary>
        /// Toggles the port. If it is open it is closed; otherwise the selected name is opened at
        /// 115200 baud, 8 data bits, no parity and one stop bit.
        /// </summary>
        private void com_conect_Click(object sender, RoutedEventArgs e)
        {
            if (com.IsOpen == true)
            {
                com.Close();
            }
            else
            {

                try
                {

                    // SelectedItem is null when the list is empty or nothing is chosen. The
                    // resulting exception lands in the catch below and is shown.
                    com.PortName = com_chose.SelectedItem.ToString();
                    com.StopBits = StopBits.One;
                    com.BaudRate = 115200;
                    com.Parity = Parity.None;
                    com.DataBits = 8;
                    com.Open();
                    lastindex = com_chose.SelectedIndex;
                }
                catch (Exception Errol)
                {
                    // Any failure to configure or open the port is reported in a message box, and
                    // the port is not opened.
                    MessageBox.Show("Errol:\r\n" + Errol.ToString(), "Errol");
                }
                // Records the index only after a successful open.
                if (com.IsOpen == true)
                {
                    lastindex = com_chose.SelectedIndex;
                }

            }

        }

        /// <summary>
        /// Lets the user pick a loss file and passes its path to LoadLossTable. The LossFile label
        /// turns red and reads not loaded on a negative result, and turns light blue and reads
        /// loaded otherwise.
        /// </summary>
        private void OpenLossFile_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog open = new System.Windows.Forms.OpenFileDialog();
            open.InitialDirectory = Directory.GetCurrentDirectory();
            open.Filter = "所有文件| *.*|校准文件| *.Loss";
            open.RestoreDirectory=true;
            open.FilterIndex = 3;
            System.Windows.Forms.DialogResult val = open.ShowDialog();
            if (val == System.Windows.Forms.DialogResult.OK)
            {
                FilePath = open.FileName;
                
                // The path is wrapped in a StringBuilder to match the native signature.
                StringBuilder File = new StringBuilder(FilePath);
                if (LoadLossTable(File) < 0)
                {
                    MessageBox.Show("线损文件加载错误", "示例科技");
                    LossFile.Content = "未加载";
                    LossFile.Foreground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                }
                else
                {
                    LossFile.Content = "已加载";
                    LossFile.Foreground = new SolidColorBrush(Color.FromRgb(0, 191, 255));
                }

            }
            else
            {
                // Cancelling clears FilePath, which OpenCalFile_Click also writes.
                FilePath = null;
            }
        }

        /// <summary>
        /// Same flow as OpenLossFile_Click for a calibration file: the path goes to
        /// CalibrationTCB_Init and the result is reported in CalInfo.
        /// </summary>
        private void OpenCalFile_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog open = new System.Windows.Forms.OpenFileDialog();
            open.InitialDirectory = Directory.GetCurrentDirectory();
            open.Filter = "所有文件| *.*|校准文件| *.Cal";
            open.RestoreDirectory = true;
            open.FilterIndex = 3;
            System.Windows.Forms.DialogResult val = open.ShowDialog();
            if (val == System.Windows.Forms.DialogResult.OK)
            {
                FilePath = open.FileName;
                StringBuilder File = new StringBuilder(FilePath);
                // A negative status leaves CalInfo red with the not-loaded text; any other status
                // marks it loaded.
                if (CalibrationTCB_Init(File) < 0)
                {
                    MessageBox.Show("校准文件加载错误", "示例科技");
                    CalInfo.Content = "未加载";
                    CalInfo.Foreground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                }
                else
                {
                    CalInfo.Content = "已加载";
                    CalInfo.Foreground = new SolidColorBrush(Color.FromRgb(0, 191, 255));

                }

            }
            else
            {
                FilePath = null;
            }
        }

        /// <summary>
        /// Sets or clears bit 0 of SourceData from the Generater box, then sends the whole byte, so
        /// the other path bits are resent unchanged.
        /// </summary>
        private void Generater_Checked(object sender, RoutedEventArgs e)
        {
            if (Generater.IsChecked == true)
            {
                SourceData |= 0x01;
            }
            else
            {
                // The mask 0xFE clears bit 0 only: 0x07 becomes 0x06.
                SourceData &= 0xFE;
            }

            try
            {


                // A null selection in com_chose throws here and the catch shows it. The byte is
                // then not sent, though SourceData already holds the new bit.
                StringBuilder COM = new StringBuilder(com_chose.SelectedItem.ToString());
                lastindex = com_chose.SelectedIndex;
                // The PowerModuleNum index is cast to byte; with nothing selected, -1 becomes 255.
                ErrHandle(SourceCtr_N(COM, SourceData, (byte)PowerModuleNum.SelectedIndex));
            }
            catch (Exception Errol)
            {
                MessageBox.Show(Errol.ToString());
            }

        }
        /// <summary>
        /// Bit 1 (0x02) follows Mixer1, and the mask 0xFD clears only that bit.
        /// </summary>
        private void Mixer1_Click(object sender, RoutedEventArgs e)
        {
            if (Mixer1.IsChecked == true)
            {
                SourceData |= 0x02;
            }
            else
            {
                SourceData &= 0xFD;
            }
            try
            {
                StringBuilder COM = new StringBuilder(com_chose.SelectedItem.ToString());
                lastindex = com_chose.SelectedIndex;
                ErrHandle(SourceCtr_N(COM, SourceData, (byte)PowerModuleNum.SelectedIndex));
            }
            catch (Exception Errol)
            {
                MessageBox.Show(Errol.ToString());
            }
        }

        /// <summary>
        /// Bit 2 (0x04) follows Filter. With 0x01 already set, checking Filter gives 0x05, and
        /// unchecking it applies the mask 0xFB to return to 0x01.
        /// </summary>
        private void Filter_Click(object sender, RoutedEventArgs e)
        {
            Int32 err = 0;
            if (Filter.IsChecked == true)
            {
                SourceData |= 0x04;
            }
            else
            {
                SourceData &= 0xFB;
            }
            try
            {
                StringBuilder COM = new StringBuilder(com_chose.SelectedItem.ToString());
                lastindex = com_chose.SelectedIndex;
                ErrHandle(SourceCtr_N(COM, SourceData, (byte)PowerModuleNum.SelectedIndex));
            }
            catch (Exception Errol)
            {
                MessageBox.Show(Errol.ToString());
            }
            ErrHandle(err);
        }
        private void ErrHandle(Int32 err)
        {
        }
        /// <summary>
        /// Bit 3 (0x08) follows MiXer2, cleared with 0xF7; the full byte is sent as in the other
        /// path handlers.
        /// </summary>
        private void MiXer2_Click(object sender, RoutedEventArgs e)
        {
            Int32 err = 0;
            if (MiXer2.IsChecked == true)
            {
                SourceData |= 0x08;
            }
            else
            {
                SourceData &= 0xF7;
            }
            try
            {
                StringBuilder COM = new StringBuilder(com_chose.SelectedItem.ToString());
                lastindex = com_chose.SelectedIndex;
                ErrHandle(SourceCtr_N(COM, SourceData, (byte)PowerModuleNum.SelectedIndex));
            }
            catch (Exception Errol)
            {
                MessageBox.Show(Errol.ToString());
            }
            ErrHandle(err);
        }
        /// <summary>
        /// Bit 4 (0x10) follows Receive1, cleared with 0xEF.
        /// </summary>
        private void Receive1_Click(object sender, RoutedEventArgs e)
        {
            Int32 err = 0;
            if (Receive1.IsChecked == true)
            {
                SourceData |= 0x10;

            }
            else
            {
                SourceData &= 0xEF;
            }
            try
            {
                StringBuilder COM = new StringBuilder(com_chose.SelectedItem.ToString());
                lastindex = com_chose.SelectedIndex;
                ErrHandle(SourceCtr_N(COM, SourceData, (byte)PowerModuleNum.SelectedIndex));
            }
            catch (Exception Errol)
            {
                MessageBox.Show(Errol.ToString());
            }
            ErrHandle(err);
        }
        /// <summary>
        /// Bit 5 (0x20) follows Receive2, cleared with 0xDF.
        /// </summary>
        private void Receive2_Click(object sender, RoutedEventArgs e)
        {
            Int32 err = 0;
            if (Receive2.IsChecked == true)
            {
                SourceData |= 0x20;

            }
            else
            {
                SourceData &= 0xDF;
            }
            try
            {
                StringBuilder COM = new StringBuilder(com_chose.SelectedItem.ToString());
                lastindex = com_chose.SelectedIndex;
                ErrHandle(SourceCtr_N(COM, SourceData, (byte)PowerModuleNum.SelectedIndex));
            }
            catch (Exception Errol)
            {
                MessageBox.Show(Errol.ToString());
            }
            ErrHandle(err);
        }
        /// <summary>
        /// Checks or unchecks all six path boxes together and sends one byte for the new state.
        /// </summary>
        private void ALL_Click(object sender, RoutedEventArgs e)
        {
            Int32 err = 0;
            if (ALL.IsChecked == true)
            {
                // OR with 0xFF sets all eight bits, including bits 6 and 7, which no single box
                // controls. Unchecking Filter afterwards therefore leaves 0xFB.
                SourceData |= 0xFF;
                // The six boxes are set to match, so their shown states agree with the byte just
                // built.
                Generater.IsChecked = true;
                Mixer1.IsChecked = true;
                Filter.IsChecked = true;
                MiXer2.IsChecked = true;
                Receive1.IsChecked = true;
                Receive2.IsChecked = true;
            }
            else
            {
                Generater.IsChecked = false;
                Mixer1.IsChecked = false;
                Filter.IsChecked = false;
                MiXer2.IsChecked = false;
                Receive1.IsChecked = false;
                Receive2.IsChecked = false;
                // AND with 0x00 clears every bit, so the byte sent is 0.
                SourceData &= 0x00;
            }
            try
            {
                StringBuilder COM = new StringBuilder(com_chose.SelectedItem.ToString());
                lastindex = com_chose.SelectedIndex;
                lastindex = com_chose.SelectedIndex;
                ErrHandle(SourceCtr_N(COM, SourceData, (byte)PowerModuleNum.SelectedIndex));
            }
            catch (Exception Errol)
            {
                MessageBox.Show(Errol.ToString());
            }
            ErrHandle(err);
        }

        #region TXStart
        
        /// <summary>
        /// Records this box as the target of the shared menu before the menu opens.
        /// </summary>
        private void TXStartFreq_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;
        }
        /// <summary>
        /// Asks for the TX start frequency step in the box's current unit and stores it in Hz. The
        /// dialog is shown again after each invalid entry, until a valid step is given or the
        /// dialog returns null, which leaves the step unchanged.
        /// </summary>
        private void TXSetTXStartFreqstep()
        {
            inputbox inputbox = new inputbox();
            // Prefills the dialog with the current step in the chosen unit; the default
            // 1,000,000,000 Hz shows as 1000 in MHz.
            switch (TXStart_FRQUnit)
            {
                case FREQUNIT.Hz:
                    inputbox.messageinfo = "请输入频率步进：HZ";
                    inputbox.defaultval = TXStartFreqValStep.ToString();
                    break;
                case FREQUNIT.KHz:
                    inputbox.messageinfo = "请输入频率步进：KHZ";
                    inputbox.defaultval = (TXStartFreqValStep / 1000).ToString();
                    break;
                case FREQUNIT.MHz:
                    inputbox.messageinfo = "请输入频率步进：MHZ";
                    inputbox.defaultval = (TXStartFreqValStep / 1000000).ToString();
                    break;
                case FREQUNIT.GHz:
                    inputbox.messageinfo = "请输入频率步进：GHZ";
                    inputbox.defaultval = (TXStartFreqValStep / 1000000000).ToString();
                    break;
            }
            while (true)
            {
                inputbox.ShowDialog();
                string strstep = inputbox.val;
                if (strstep != null)
                {
                    // Accepts digits with an optional point and fraction, such as "2.5" or "10.".
                    // It rejects signs, exponents and a leading point such as ".5".
                    Regex PatternMatch = new Regex(@"^\d+\.?\d*$");
                    if (!PatternMatch.IsMatch(strstep.Trim()))
                    {
                        MessageBox.Show("Please try again", "Errol");
                    }
                    else
                    {
                        double StepVal = 0;
                        // Scales the entry to Hz by the unit: "2.5" in KHz becomes 2500 Hz.
                        switch (TXStart_FRQUnit)
                        {
                            case FREQUNIT.Hz:
                                StepVal = Convert.ToDouble(strstep.Trim());
                                break;
                            case FREQUNIT.KHz:
                                StepVal = Convert.ToDouble(strstep.Trim()) * 1000;
                                break;
                            case FREQUNIT.MHz:
                                StepVal = Convert.ToDouble(strstep.Trim()) * 1000000;
                                break;
                            case FREQUNIT.GHz:
                                StepVal = Convert.ToDouble(strstep.Trim()) * 1000000000;
                                break;
                        }
                            // Accepted steps run from 0.1 Hz to 40,000,000,000 Hz. Anything
                            // outside that range shows a message and repeats the prompt.
                            if (StepVal >= 0.1 && StepVal <= 40000000000)
                        {
                            TXStartFreqValStep = StepVal;
                            break;
                        }
                        else
                        {
                            MessageBox.Show("Please try again", "Errol");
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
        /// Changing the unit only changes how TXStartFreqVal is shown; the stored Hz value is
        /// untouched.
        /// </summary>
        private void TXStartFreqMenuItem_Hz_Click(object sender, RoutedEventArgs e)
        {
            TXStart_FRQUnit = FREQUNIT.Hz;
            TXStartFreq_Unit.Header = "Hz";
            RefresTXStartFreqDisplay();
        }
        private void TXStartFreqMenuItem_KHz_Click(object sender, RoutedEventArgs e)
        {
            TXStart_FRQUnit = FREQUNIT.KHz;
            TXStartFreq_Unit.Header = "KHz";
            RefresTXStartFreqDisplay();
        }
        private void TXStartFreqMenuItem_MHz_Click(object sender, RoutedEventArgs e)
        {
            TXStart_FRQUnit = FREQUNIT.MHz;
            TXStartFreq_Unit.Header = "MHz";
            RefresTXStartFreqDisplay();
        }
        private void TXStartFreqMenuItem_GHz_Click(object sender, RoutedEventArgs e)
        {
            TXStart_FRQUnit = FREQUNIT.GHz;
            TXStartFreq_Unit.Header = "GHz";
            RefresTXStartFreqDisplay();
        }
        /// <summary>
        /// Writes TXStartFreqVal into the box in the selected unit: 1,500,000,000 Hz shows as 1.5
        /// in GHz and 1500 in MHz.
        /// </summary>
        private void RefresTXStartFreqDisplay()
        {
            switch (TXStart_FRQUnit)
            {
                case FREQUNIT.Hz:
                    TXStartFreq.Text = TXStartFreqVal.ToString();
                    break;
                case FREQUNIT.KHz:
                    TXStartFreq.Text = (TXStartFreqVal / (1000)).ToString();
                    break;
                case FREQUNIT.MHz:
                    TXStartFreq.Text = (TXStartFreqVal / (1000000)).ToString();
                    break;
                case FREQUNIT.GHz:
                    TXStartFreq.Text = (TXStartFreqVal / (1000000000)).ToString();
                    break;
            }
        }
        /// <summary>
        /// Parses the box text and converts it to Hz using the selected unit. Text that fails the
        /// pattern or the conversion shows a message and returns 0, which every caller's range
        /// check rejects.
        /// </summary>
        public double GetTXStartFreq()
        {
            Regex PatternMatch = new Regex(@"^(\d)+(\.)?(\d)*$");
            if (!PatternMatch.IsMatch(TXStartFreq.Text.Trim()))
            {
                MessageBox.Show("Please ensure frequency  input is correction", "Input Errol");
                return 0;
            }
            else
            {
                double input_val;
                try
                {
                    input_val = Convert.ToDouble(TXStartFreq.Text.Trim());
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.ToString(), "Input Errol");
                    return 0;
                }
                // An entry of "1500" in MHz returns 1,500,000,000.
                switch (TXStart_FRQUnit)
                {
                    case FREQUNIT.Hz:
                        return input_val;
                    case FREQUNIT.KHz:
                        return input_val * 1000;
                    case FREQUNIT.MHz:
                        return input_val * 1000000;
                    case FREQUNIT.GHz:
                        return input_val * 1000000000;
                }
                // Reached only if the unit holds a value outside the four enum members.
                return 0;
            }
        }
        /// <summary>
        /// Records the current port selection in lastindex so com_chose_MouseLeave restores it.
        /// </summary>
        private void SetTXStartFreq()
        {
            StringBuilder COM = new StringBuilder(Convert.ToString(com_chose.SelectedItem));
            lastindex = com_chose.SelectedIndex;
        }
        /// <summary>
        /// Accepts the typed value only between 200,000,000 and 40,000,000,000 Hz. It then redraws
        /// the box from the stored Hz value, so "01500" in MHz is shown back as "1500".
        /// </summary>
        private void TXStartFreq_LostFocus(object sender, RoutedEventArgs e)
        {
            if (GetTXStartFreq() >= 200000000 && GetTXStartFreq() <= 40000000000)
            {
                TXStartFreqVal = GetTXStartFreq();
                RefresTXStartFreqDisplay();
                SetTXStartFreq();
            }
            else
            {
                MessageBox.Show("Please ensure frequency  input is correction", "Input Errol");
            }
        }
        /// <summary>
        /// Up and Down move the value by TXStartFreqValStep within 200 MHz to 40 GHz, and Enter
        /// commits the typed value after the same range check. The box text is parsed again for
        /// each check, so a value typed but not yet committed is the base that the step is applied
        /// to.
        /// </summary>
        private void TXStartFreq_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Bad text parses as 0. Returning here skips all key handling, including the range
            // messages below.
            if (GetTXStartFreq() == 0)
            {
                return;
            }
            if (e.Key == Key.Up)
            {
                // At 39.5 GHz with a 1 GHz step the sum is 40.5 GHz, over the limit, so the value
                // stays and a warning appears.
                if (GetTXStartFreq() + TXStartFreqValStep <= 40000000000)
                {
                    TXStartFreqVal = TXStartFreqValStep + GetTXStartFreq();
                    RefresTXStartFreqDisplay();
                    SetTXStartFreq();
                }
                else
                {
                    MessageBox.Show("can not Increase frequency,try change frequency step", "Warning");
                }
            }
            if (e.Key == Key.Down)
            {
                // At 700 MHz with a 1 GHz step the result would be -300 MHz, below 200 MHz, so the
                // step is refused.
                if (GetTXStartFreq() - TXStartFreqValStep >= 200000000)
                {
                    TXStartFreqVal = GetTXStartFreq() - TXStartFreqValStep;
                    RefresTXStartFreqDisplay();
                    SetTXStartFreq();
                }
                else
                {
                    MessageBox.Show("can not Decrease frequency,try change frequency step", "Warning");
                }
            }
            // Enter re-validates the typed text and, if it is in range, stores and redraws it the
            // same way LostFocus does.
            if (e.Key == Key.Enter)
            {
                if (GetTXStartFreq() >= 200000000 && GetTXStartFreq() <= 40000000000)
                {
                    TXStartFreqVal = GetTXStartFreq();
                    RefresTXStartFreqDisplay();
                    SetTXStartFreq();
                }
                else
                {
                    MessageBox.Show("input frequency is out of range");
                }
            }
        }
        /// <summary>
        /// Each 120 units of wheel Delta moves the value by one step. The division is integer, so a
        /// Delta of 240 gives two steps, -120 one step down, and 60 no step. The change is dropped
        /// without a message if the result would leave 200 MHz to 40 GHz.
        /// </summary>
        private void TXStartFreq_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((GetTXStartFreq() + TXStartFreqValStep * (e.Delta / 120) <= 40000000000) && (GetTXStartFreq() + TXStartFreqValStep * (e.Delta / 120) >= 200000000))
            {
                TXStartFreqVal = GetTXStartFreq() + TXStartFreqValStep * (e.Delta / 120);
                RefresTXStartFreqDisplay();
                SetTXStartFreq();
            }
        }

        /// <summary>
        /// Committing a TX start power goes through SetTXStartFreq, so it also records the port
        /// index.
        /// </summary>
        private void Set_TXStartPowerVal()
        {
            SetTXStartFreq();
        }
        private void TXStartPower_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;
        }
        /// <summary>
        /// Parses the TX start power, allowing an optional leading minus. Bad text shows a message
        /// and returns -100, which is outside the accepted range of -70 to 20.
        /// </summary>
        private float Get_TXStartPowerVal()
        {
            Regex PatternMatch = new Regex(@"^(-)?(\d)+(\.)?(\d)*$");
            if (!PatternMatch.IsMatch(TXStartPower.Text.Trim()))
            {
                MessageBox.Show("检测到非法输入");
                return -100;
            }
            else
                return Convert.ToSingle(TXStartPower.Text.Trim());
        }
        /// <summary>
        /// Stores the typed power only within -70 to 20 and rewrites the box from the float, so
        /// "-05" comes back as "-5".
        /// </summary>
        private void TXStartPower_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Get_TXStartPowerVal() >= -70 && Get_TXStartPowerVal() <= 20)
            {
                TXStartPowerVal = Get_TXStartPowerVal();
                TXStartPower.Text = TXStartPowerVal.ToString();
                Set_TXStartPowerVal();
            }
            else
            {
                MessageBox.Show("数据范围不正确,请重新输入");
            }
        }
        /// <summary>
        /// At -5 with a step of 1, one notch up gives -4. The move is dropped if it would go above
        /// 20 or below -70.
        /// </summary>
        private void TXStartPower_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((Get_TXStartPowerVal() + TXStartPowerStepVal * (e.Delta / 120) <= 20) && (Get_TXStartPowerVal() + TXStartPowerStepVal * (e.Delta / 120) >= -70))
            {
                TXStartPowerVal = Get_TXStartPowerVal() + TXStartPowerStepVal * (e.Delta / 120);
                TXStartPower.Text = TXStartPowerVal.ToString();
                Set_TXStartPowerVal();
            }
        }
        /// <summary>
        /// Same key scheme as the frequency box, applied to power within -70 to 20.
        /// </summary>
        private void TXStartPower_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // -100 marks unparsable text. A typed -100 also returns here, and it would be out of
            // range anyway.
            if (Get_TXStartPowerVal() == -100)
            {
                return;
            }
            if (e.Key == Key.Up)
            {
                // At 19.5 with a step of 1 the sum 20.5 exceeds 20, so the value stays and a
                // message says it cannot increase.
                if (Get_TXStartPowerVal() + TXStartPowerStepVal <= 20)
                {
                    TXStartPowerVal = TXStartPowerStepVal + Get_TXStartPowerVal();
                    TXStartPower.Text = TXStartPowerVal.ToString();
                    Set_TXStartPowerVal();
                }
                else
                {
                    MessageBox.Show("无法增加");
                }
            }
            if (e.Key == Key.Down)
            {
                if (Get_TXStartPowerVal() - TXStartPowerStepVal >= -70)
                {
                    TXStartPowerVal = Get_TXStartPowerVal() - TXStartPowerStepVal;
                    TXStartPower.Text = TXStartPowerVal.ToString();
                    Set_TXStartPowerVal();
                }
                else
                {
                    MessageBox.Show("无法减小");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (Get_TXStartPowerVal() >= -70 && Get_TXStartPowerVal() <= 20)
                {
                    TXStartPowerVal = Get_TXStartPowerVal();
                    TXStartPower.Text = TXStartPowerVal.ToString();
                    Set_TXStartPowerVal();
                }
                else
                {
                    MessageBox.Show("数据范围不正确,请重新输入");
                }
            }
        }
        /// <summary>
        /// Asks for the TX start power step and re-prompts on bad input until a value from 0 to 70
        /// is entered or the dialog returns null. A step of 0 is accepted and makes the arrows and
        /// wheel leave the value unchanged.
        /// </summary>
        private void TXStartPower_step_Set()
        {
            inputbox inputbox = new inputbox();
            inputbox.messageinfo = "输入功率步进";
            inputbox.defaultval = TXStartPowerStepVal.ToString();
            while (true)
            {
                inputbox.ShowDialog();
                string strstep = inputbox.val;
                if (strstep != null)
                {
                    // No minus sign is allowed, so the pattern rejects a negative step before the
                    // range test.
                    Regex PatternMatch = new Regex(@"^(\d)+(\.)?(\d)*$");
                    if (!PatternMatch.IsMatch(strstep.Trim()))
                    {
                        MessageBox.Show("检测到非法输入,请重新输入");
                    }
                    else
                    {
                        float StepVal = 0;
                        StepVal = Convert.ToSingle(strstep.Trim());
                        if (StepVal >= 0 && StepVal <= 70)
                        {
                            TXStartPowerStepVal = StepVal;
                            break;
                        }
                        else
                        {
                            MessageBox.Show("检测到非法输入,请重新输入");
                        }
                    }
                }
                else
                {
                    break;
                }
            }
        }
#endregion
        #region TXStop
        /// <summary>
        /// Marks the TX stop frequency box as the target of the shared menu.
        /// </summary>
        private void TXStopFreq_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;
        }
        /// <summary>
        /// Step dialog for the TX stop frequency box, working like the start-frequency version but
        /// with TXStop_FRQUnit and TXStopFreqValStep.
        /// </summary>
        private void TXSetTXStopFreqstep()
        {
            inputbox inputbox = new inputbox();
            // With the unit set to KHz, the default 1 GHz step is offered as 1000000.
            switch (TXStop_FRQUnit)
            {
                case FREQUNIT.Hz:
                    inputbox.messageinfo = "请输入频率步进：HZ";
                    inputbox.defaultval = TXStopFreqValStep.ToString();
                    break;
                case FREQUNIT.KHz:
                    inputbox.messageinfo = "请输入频率步进：KHZ";
                    inputbox.defaultval = (TXStopFreqValStep / 1000).ToString();
                    break;
                case FREQUNIT.MHz:
                    inputbox.messageinfo = "请输入频率步进：MHZ";
                    inputbox.defaultval = (TXStopFreqValStep / 1000000).ToString();
                    break;
                case FREQUNIT.GHz:
                    inputbox.messageinfo = "请输入频率步进：GHZ";
                    inputbox.defaultval = (TXStopFreqValStep / 1000000000).ToString();
                    break;
            }
            while (true)
            {
                inputbox.ShowDialog();
                string strstep = inputbox.val;
                if (strstep != null)
                {
                    Regex PatternMatch = new Regex(@"^\d+\.?\d*$");
                    if (!PatternMatch.IsMatch(strstep.Trim()))
                    {
                        MessageBox.Show("Please try again", "Errol");
                    }
                    else
                    {
                        double StepVal = 0;
                        // Converts the entry to Hz: "0.5" in GHz gives 500,000,000.
                        switch (TXStop_FRQUnit)
                        {
                            case FREQUNIT.Hz:
                                StepVal = Convert.ToDouble(strstep.Trim());
                                break;
                            case FREQUNIT.KHz:
                                StepVal = Convert.ToDouble(strstep.Trim()) * 1000;
                                break;
                            case FREQUNIT.MHz:
                                StepVal = Convert.ToDouble(strstep.Trim()) * 1000000;
                                break;
                            case FREQUNIT.GHz:
                                StepVal = Convert.ToDouble(strstep.Trim()) * 1000000000;
                                break;
                        }
                        // A step under 0.1 Hz, such as "0" in any unit, is refused and the prompt
                        // repeats.
                        if (StepVal >= 0.1 && StepVal <= 40000000000)
                        {
                            TXStopFreqValStep = StepVal;
                            break;
                        }
                        else
                        {
                            MessageBox.Show("Please try again", "Errol");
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
        /// A unit change redraws TXStopFreqVal only. The Hz value that bounds the calibration sweep
        /// does not change.
        /// </summary>
        private void TXStopFreqMenuItem_Hz_Click(object sender, RoutedEventArgs e)
        {
            TXStop_FRQUnit = FREQUNIT.Hz;
            TXStopFreq_Unit.Header = "Hz";
            RefresTXStopFreqDisplay();
        }
        private void TXStopFreqMenuItem_KHz_Click(object sender, RoutedEventArgs e)
        {
            TXStop_FRQUnit = FREQUNIT.KHz;
            TXStopFreq_Unit.Header = "KHz";
            RefresTXStopFreqDisplay();
        }
        private void TXStopFreqMenuItem_MHz_Click(object sender, RoutedEventArgs e)
        {
            TXStop_FRQUnit = FREQUNIT.MHz;
            TXStopFreq_Unit.Header = "MHz";
            RefresTXStopFreqDisplay();
        }
        private void TXStopFreqMenuItem_GHz_Click(object sender, RoutedEventArgs e)
        {
            TXStop_FRQUnit = FREQUNIT.GHz;
            TXStopFreq_Unit.Header = "GHz";
            RefresTXStopFreqDisplay();
        }
        /// <summary>
        /// The default 18,000,000,000 Hz shows as 18000 in MHz or 18 in GHz.
        /// </summary>
        private void RefresTXStopFreqDisplay()
        {
            switch (TXStop_FRQUnit)
            {
                case FREQUNIT.Hz:
                    TXStopFreq.Text = TXStopFreqVal.ToString();
                    break;
                case FREQUNIT.KHz:
                    TXStopFreq.Text = (TXStopFreqVal / (1000)).ToString();
                    break;
                case FREQUNIT.MHz:
                    TXStopFreq.Text = (TXStopFreqVal / (1000000)).ToString();
                    break;
                case FREQUNIT.GHz:
                    TXStopFreq.Text = (TXStopFreqVal / (1000000000)).ToString();
                    break;
            }
        }
        /// <summary>
        /// Returns the TX stop frequency in Hz from the box text, or 0 after a message when the
        /// text is not a plain unsigned decimal.
        /// </summary>
        public double GetTXStopFreq()
        {
            Regex PatternMatch = new Regex(@"^(\d)+(\.)?(\d)*$");
            if (!PatternMatch.IsMatch(TXStopFreq.Text.Trim()))
            {
                MessageBox.Show("Please ensure frequency  input is correction", "Input Errol");
                return 0;
            }
            else
            {
                double input_val;
                try
                {
                    input_val = Convert.ToDouble(TXStopFreq.Text.Trim());
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.ToString(), "Input Errol");
                    return 0;
                }
                // In KHz, "2500000" becomes 2,500,000,000 Hz.
                switch (TXStop_FRQUnit)
                {
                    case FREQUNIT.Hz:
                        return input_val;
                    case FREQUNIT.KHz:
                        return input_val * 1000;
                    case FREQUNIT.MHz:
                        return input_val * 1000000;
                    case FREQUNIT.GHz:
                        return input_val * 1000000000;
                }
                return 0;
            }
        }
        /// <summary>
        /// Keeps lastindex in step with the current port choice; called whenever a TX stop value is
        /// committed.
        /// </summary>
        private void SetTXStopFreq()
        {
            StringBuilder COM = new StringBuilder(Convert.ToString(com_chose.SelectedItem));
            lastindex = com_chose.SelectedIndex;
        }
        /// <summary>
        /// TXStopFreqVal is the upper bound of the calibration sweep. CalibrationThread keeps
        /// opening segments while the target frequency is below it and reads it on each check, so a
        /// change committed here during a run applies at the next segment.
        /// </summary>
        private void TXStopFreq_LostFocus(object sender, RoutedEventArgs e)
        {
            if (GetTXStopFreq() >= 200000000 && GetTXStopFreq() <= 40000000000)
            {
                TXStopFreqVal = GetTXStopFreq();
                RefresTXStopFreqDisplay();
                SetTXStopFreq();
            }
            else
            {
                MessageBox.Show("Please ensure frequency  input is correction", "Input Errol");
            }
        }
        /// <summary>
        /// Arrow keys step the stop frequency within 200 MHz to 40 GHz, and Enter commits typed
        /// text after the same range check.
        /// </summary>
        private void TXStopFreq_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (GetTXStopFreq() == 0)
            {
                return;
            }
            if (e.Key == Key.Up)
            {
                // From 18 GHz with a 1 GHz step, Up gives 19 GHz.
                if (GetTXStopFreq() + TXStopFreqValStep <= 40000000000)
                {
                    TXStopFreqVal = TXStopFreqValStep + GetTXStopFreq();
                    RefresTXStopFreqDisplay();
                    SetTXStopFreq();
                }
                else
                {
                    MessageBox.Show("can not Increase frequency,try change frequency step", "Warning");
                }
            }
            if (e.Key == Key.Down)
            {
                // From 18 GHz, Down gives 17 GHz; the floor is 200 MHz.
                if (GetTXStopFreq() - TXStopFreqValStep >= 200000000)
                {
                    TXStopFreqVal = GetTXStopFreq() - TXStopFreqValStep;
                    RefresTXStopFreqDisplay();
                    SetTXStopFreq();
                }
                else
                {
                    MessageBox.Show("can not Decrease frequency,try change frequency step", "Warning");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (GetTXStopFreq() >= 200000000 && GetTXStopFreq() <= 40000000000)
                {
                    TXStopFreqVal = GetTXStopFreq();
                    RefresTXStopFreqDisplay();
                    SetTXStopFreq();
                }
                else
                {
                    MessageBox.Show("input frequency is out of range");
                }
            }
        }
        /// <summary>
        /// Wheel stepping for the stop frequency. A Delta of -360 moves three steps down, taking 18
        /// GHz to 15 GHz with the default step.
        /// </summary>
        private void TXStopFreq_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((GetTXStopFreq() + TXStopFreqValStep * (e.Delta / 120) <= 40000000000) && (GetTXStopFreq() + TXStopFreqValStep * (e.Delta / 120) >= 200000000))
            {
                TXStopFreqVal = GetTXStopFreq() + TXStopFreqValStep * (e.Delta / 120);
                RefresTXStopFreqDisplay();
                SetTXStopFreq();
            }
        }

        /// <summary>
        /// Committing the stop power only refreshes the remembered port index.
        /// </summary>
        private void Set_TXStopPowerVal()
        {
            SetTXStopFreq();
        }
        private void TXStopPower_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;
        }
        /// <summary>
        /// Parses the TX stop power, returning -100 for bad text.
        /// </summary>
        private float Get_TXStopPowerVal()
        {
            Regex PatternMatch = new Regex(@"^(-)?(\d)+(\.)?(\d)*$");
            if (!PatternMatch.IsMatch(TXStopPower.Text.Trim()))
            {
                MessageBox.Show("检测到非法输入");
                return -100;
            }
            else
                return Convert.ToSingle(TXStopPower.Text.Trim());
        }
        /// <summary>
        /// TXStopPowerVal ends each segment's power sweep: the inner calibration loop runs only
        /// while the target power is above it. With a start of -5, a stop of -50 and a step of 1,
        /// at most 45 targets, -5 down to -49, are tried per segment.
        /// </summary>
        private void TXStopPower_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Get_TXStopPowerVal() >= -70 && Get_TXStopPowerVal() <= 20)
            {
                TXStopPowerVal = Get_TXStopPowerVal();
                TXStopPower.Text = TXStopPowerVal.ToString();
                Set_TXStopPowerVal();
            }
            else
            {
                MessageBox.Show("数据范围不正确,请重新输入");
            }
        }
        /// <summary>
        /// Wheel stepping for the stop power, kept between -70 and 20.
        /// </summary>
        private void TXStopPower_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((Get_TXStopPowerVal() + TXStopPowerStepVal * (e.Delta / 120) <= 20) && (Get_TXStopPowerVal() + TXStopPowerStepVal * (e.Delta / 120) >= -70))
            {
                TXStopPowerVal = Get_TXStopPowerVal() + TXStopPowerStepVal * (e.Delta / 120);
                TXStopPower.Text = TXStopPowerVal.ToString();
                Set_TXStopPowerVal();
            }
        }
        /// <summary>
        /// Arrow keys and Enter for the stop power; -100 from the parser skips everything.
        /// </summary>
        private void TXStopPower_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Get_TXStopPowerVal() == -100)
            {
                return;
            }
            if (e.Key == Key.Up)
            {
                // From -50 with a step of 1, Up gives -49.
                if (Get_TXStopPowerVal() + TXStopPowerStepVal <= 20)
                {
                    TXStopPowerVal = TXStopPowerStepVal + Get_TXStopPowerVal();
                    TXStopPower.Text = TXStopPowerVal.ToString();
                    Set_TXStopPowerVal();
                }
                else
                {
                    MessageBox.Show("无法增加");
                }
            }
            if (e.Key == Key.Down)
            {
                // From -69.5 with a step of 1 the result -70.5 is below -70, so it is refused.
                if (Get_TXStopPowerVal() - TXStopPowerStepVal >= -70)
                {
                    TXStopPowerVal = Get_TXStopPowerVal() - TXStopPowerStepVal;
                    TXStopPower.Text = TXStopPowerVal.ToString();
                    Set_TXStopPowerVal();
                }
                else
                {
                    MessageBox.Show("无法减小");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (Get_TXStopPowerVal() >= -70 && Get_TXStopPowerVal() <= 20)
                {
                    TXStopPowerVal = Get_TXStopPowerVal();
                    TXStopPower.Text = TXStopPowerVal.ToString();
                    Set_TXStopPowerVal();
                }
                else
                {
                    MessageBox.Show("数据范围不正确,请重新输入");
                }
            }
        }
        /// <summary>
        /// Step dialog for the stop power. It accepts 0 to 70 and keeps asking until the entry is
        /// valid or the dialog returns null.
        /// </summary>
        private void TXStopPower_step_Set()
        {
            inputbox inputbox = new inputbox();
            inputbox.messageinfo = "输入功率步进";
            inputbox.defaultval = TXStopPowerStepVal.ToString();
            while (true)
            {
                inputbox.ShowDialog();
                string strstep = inputbox.val;
                if (strstep != null)
                {
                    Regex PatternMatch = new Regex(@"^(\d)+(\.)?(\d)*$");
                    if (!PatternMatch.IsMatch(strstep.Trim()))
                    {
                        MessageBox.Show("检测到非法输入,请重新输入");
                    }
                    else
                    {
                        float StepVal = 0;
                        StepVal = Convert.ToSingle(strstep.Trim());
                        if (StepVal >= 0 && StepVal <= 70)
                        {
                            TXStopPowerStepVal = StepVal;
                            break;
                        }
                        else
                        {
                            MessageBox.Show("检测到非法输入,请重新输入");
                        }
                    }
                }
                else
                {
                    break;
                }
            }
        }
        #endregion
        #region TXStep
        /// <summary>
        /// Marks the TX step frequency box as the target of the shared menu.
        /// </summary>
        private void TXStepFreq_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;
        }
        /// <summary>
        /// Sets the increment that arrow keys and the wheel apply to the TX step frequency box
        /// itself; the sweep step used by calibration is TXStepFreqVal, not this value.
        /// </summary>
        private void TXSetTXStepFreqstep()
        {
            inputbox inputbox = new inputbox();
            // Offers the current increment in the chosen unit; 1 GHz in Hz shows as 1000000000.
            switch (TXStep_FRQUnit)
            {
                case FREQUNIT.Hz:
                    inputbox.messageinfo = "请输入频率步进：HZ";
                    inputbox.defaultval = TXStepFreqValStep.ToString();
                    break;
                case FREQUNIT.KHz:
                    inputbox.messageinfo = "请输入频率步进：KHZ";
                    inputbox.defaultval = (TXStepFreqValStep / 1000).ToString();
                    break;
                case FREQUNIT.MHz:
                    inputbox.messageinfo = "请输入频率步进：MHZ";
                    inputbox.defaultval = (TXStepFreqValStep / 1000000).ToString();
                    break;
                case FREQUNIT.GHz:
                    inputbox.messageinfo = "请输入频率步进：GHZ";
                    inputbox.defaultval = (TXStepFreqValStep / 1000000000).ToString();
                    break;
            }
            while (true)
            {
                inputbox.ShowDialog();
                string strstep = inputbox.val;
                if (strstep != null)
                {
                    Regex PatternMatch = new Regex(@"^\d+\.?\d*$");
                    if (!PatternMatch.IsMatch(strstep.Trim()))
                    {
                        MessageBox.Show("Please try again", "Errol");
                    }
                    else
                    {
                        double StepVal = 0;
                        // In Hz the entry is taken as is: "250000000" stays 250,000,000.
                        switch (TXStep_FRQUnit)
                        {
                            case FREQUNIT.Hz:
                                StepVal = Convert.ToDouble(strstep.Trim());
                                break;
                            case FREQUNIT.KHz:
                                StepVal = Convert.ToDouble(strstep.Trim()) * 1000;
                                break;
                            case FREQUNIT.MHz:
                                StepVal = Convert.ToDouble(strstep.Trim()) * 1000000;
                                break;
                            case FREQUNIT.GHz:
                                StepVal = Convert.ToDouble(strstep.Trim()) * 1000000000;
                                break;
                        }
                        // The same 0.1 Hz to 40 GHz limits as the other frequency steps.
                        if (StepVal >= 0.1 && StepVal <= 40000000000)
                        {
                            TXStepFreqValStep = StepVal;
                            break;
                        }
                        else
                        {
                            MessageBox.Show("Please try again", "Errol");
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
        /// Changing the unit leaves TXStepFreqVal in Hz unchanged and only redraws it.
        /// </summary>
        private void TXStepFreqMenuItem_Hz_Click(object sender, RoutedEventArgs e)
        {
            TXStep_FRQUnit = FREQUNIT.Hz;
            TXStepFreq_Unit.Header = "Hz";
            RefresTXStepFreqDisplay();
        }
        private void TXStepFreqMenuItem_KHz_Click(object sender, RoutedEventArgs e)
        {
            TXStep_FRQUnit = FREQUNIT.KHz;
            TXStepFreq_Unit.Header = "KHz";
            RefresTXStepFreqDisplay();
        }
        private void TXStepFreqMenuItem_MHz_Click(object sender, RoutedEventArgs e)
        {
            TXStep_FRQUnit = FREQUNIT.MHz;
            TXStepFreq_Unit.Header = "MHz";
            RefresTXStepFreqDisplay();
        }
        private void TXStepFreqMenuItem_GHz_Click(object sender, RoutedEventArgs e)
        {
            TXStep_FRQUnit = FREQUNIT.GHz;
            TXStepFreq_Unit.Header = "GHz";
            RefresTXStepFreqDisplay();
        }
        /// <summary>
        /// Shows TXStepFreqVal, the width of each calibration segment, in the selected unit.
        /// </summary>
        private void RefresTXStepFreqDisplay()
        {
            switch (TXStep_FRQUnit)
            {
                case FREQUNIT.Hz:
                    TXStepFreq.Text = TXStepFreqVal.ToString();
                    break;
                case FREQUNIT.KHz:
                    TXStepFreq.Text = (TXStepFreqVal / (1000)).ToString();
                    break;
                case FREQUNIT.MHz:
                    TXStepFreq.Text = (TXStepFreqVal / (1000000)).ToString();
                    break;
                case FREQUNIT.GHz:
                    TXStepFreq.Text = (TXStepFreqVal / (1000000000)).ToString();
                    break;
            }
        }
        /// <summary>
        /// Returns the typed segment width in Hz, or 0 with a message for bad text.
        /// </summary>
        public double GetTXStepFreq()
        {
            Regex PatternMatch = new Regex(@"^(\d)+(\.)?(\d)*$");
            if (!PatternMatch.IsMatch(TXStepFreq.Text.Trim()))
            {
                MessageBox.Show("Please ensure frequency  input is correction", "Input Errol");
                return 0;
            }
            else
            {
                double input_val;
                try
                {
                    input_val = Convert.ToDouble(TXStepFreq.Text.Trim());
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.ToString(), "Input Errol");
                    return 0;
                }
                switch (TXStep_FRQUnit)
                {
                    case FREQUNIT.Hz:
                        return input_val;
                    case FREQUNIT.KHz:
                        return input_val * 1000;
                    case FREQUNIT.MHz:
                        return input_val * 1000000;
                    case FREQUNIT.GHz:
                        return input_val * 1000000000;
                }
                return 0;
            }
        }
        /// <summary>
        /// Remembers the port index when a TX step value is committed.
        /// </summary>
        private void SetTXStepFreq()
        {
            StringBuilder COM = new StringBuilder(Convert.ToString(com_chose.SelectedItem));
            lastindex = com_chose.SelectedIndex;
        }
        /// <summary>
        /// The segment width must also lie between 200 MHz and 40 GHz. CalibrationThread opens each
        /// segment from the target frequency to the target frequency plus this width, then advances
        /// by it; from 1 GHz to 18 GHz with 1 GHz widths that gives 17 segments.
        /// </summary>
        private void TXStepFreq_LostFocus(object sender, RoutedEventArgs e)
        {
            if (GetTXStepFreq() >= 200000000 && GetTXStepFreq() <= 40000000000)
            {
                TXStepFreqVal = GetTXStepFreq();
                RefresTXStepFreqDisplay();
                SetTXStepFreq();
            }
            else
            {
                MessageBox.Show("Please ensure frequency  input is correction", "Input Errol");
            }
        }
        /// <summary>
        /// Key handling for the segment width, within the same frequency limits.
        /// </summary>
        private void TXStepFreq_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (GetTXStepFreq() == 0)
            {
                return;
            }
            if (e.Key == Key.Up)
            {
                // At 39.5 GHz width, a 1 GHz increment would pass 40 GHz and is refused.
                if (GetTXStepFreq() + TXStepFreqValStep <= 40000000000)
                {
                    TXStepFreqVal = TXStepFreqValStep + GetTXStepFreq();
                    RefresTXStepFreqDisplay();
                    SetTXStepFreq();
                }
                else
                {
                    MessageBox.Show("can not Increase frequency,try change frequency step", "Warning");
                }
            }
            if (e.Key == Key.Down)
            {
                // The width cannot go below 200 MHz: at 1 GHz with a 1 GHz increment, Down is
                // refused.
                if (GetTXStepFreq() - TXStepFreqValStep >= 200000000)
                {
                    TXStepFreqVal = GetTXStepFreq() - TXStepFreqValStep;
                    RefresTXStepFreqDisplay();
                    SetTXStepFreq();
                }
                else
                {
                    MessageBox.Show("can not Decrease frequency,try change frequency step", "Warning");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (GetTXStepFreq() >= 200000000 && GetTXStepFreq() <= 40000000000)
                {
                    TXStepFreqVal = GetTXStepFreq();
                    RefresTXStepFreqDisplay();
                    SetTXStepFreq();
                }
                else
                {
                    MessageBox.Show("input frequency is out of range");
                }
            }
        }
        /// <summary>
        /// Wheel stepping for the segment width; one notch at the defaults moves 1 GHz to 2 GHz.
        /// </summary>
        private void TXStepFreq_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((GetTXStepFreq() + TXStepFreqValStep * (e.Delta / 120) <= 40000000000) && (GetTXStepFreq() + TXStepFreqValStep * (e.Delta / 120) >= 200000000))
            {
                TXStepFreqVal = GetTXStepFreq() + TXStepFreqValStep * (e.Delta / 120);
                RefresTXStepFreqDisplay();
                SetTXStepFreq();
            }
        }
        /// <summary>
        /// Committing the TX step power records the port index through SetTXStepFreq.
        /// </summary>
        private void Set_TXStepPowerVal()
        {
            SetTXStepFreq();
        }
        private void TXStepPower_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;
        }
        /// <summary>
        /// Parses the TX step power, allowing a minus sign, and returns -100 for bad text.
        /// </summary>
        private float Get_TXStepPowerVal()
        {
            Regex PatternMatch = new Regex(@"^(-)?(\d)+(\.)?(\d)*$");
            if (!PatternMatch.IsMatch(TXStepPower.Text.Trim()))
            {
                MessageBox.Show("检测到非法输入");
                return -100;
            }
            else
                return Convert.ToSingle(TXStepPower.Text.Trim());
        }
        /// <summary>
        /// TXStepPowerVal is the amount the calibration target drops after each stored or skipped
        /// point. It also sets the lower edge of each WriteATT interval.
        /// </summary>
        private void TXStepPower_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Get_TXStepPowerVal() >= -70 && Get_TXStepPowerVal() <= 20)
            {
                TXStepPowerVal = Get_TXStepPowerVal();
                TXStepPower.Text = TXStepPowerVal.ToString();
                Set_TXStepPowerVal();
            }
            else
            {
                MessageBox.Show("数据范围不正确,请重新输入");
            }
        }
        /// <summary>
        /// At 1 with an increment of 1, one notch up gives 2, so the calibration target then falls
        /// 2 per point.
        /// </summary>
        private void TXStepPower_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((Get_TXStepPowerVal() + TXStepPowerStepVal * (e.Delta / 120) <= 20) && (Get_TXStepPowerVal() + TXStepPowerStepVal * (e.Delta / 120) >= -70))
            {
                TXStepPowerVal = Get_TXStepPowerVal() + TXStepPowerStepVal * (e.Delta / 120);
                TXStepPower.Text = TXStepPowerVal.ToString();
                Set_TXStepPowerVal();
            }
        }
        /// <summary>
        /// Arrow and Enter handling for the power step value, within -70 to 20.
        /// </summary>
        private void TXStepPower_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Get_TXStepPowerVal() == -100)
            {
                return;
            }
            if (e.Key == Key.Up)
            {
                if (Get_TXStepPowerVal() + TXStepPowerStepVal <= 20)
                {
                    TXStepPowerVal = TXStepPowerStepVal + Get_TXStepPowerVal();
                    TXStepPower.Text = TXStepPowerVal.ToString();
                    Set_TXStepPowerVal();
                }
                else
                {
                    MessageBox.Show("无法增加");
                }
            }
            if (e.Key == Key.Down)
            {
                if (Get_TXStepPowerVal() - TXStepPowerStepVal >= -70)
                {
                    TXStepPowerVal = Get_TXStepPowerVal() - TXStepPowerStepVal;
                    TXStepPower.Text = TXStepPowerVal.ToString();
                    Set_TXStepPowerVal();
                }
                else
                {
                    MessageBox.Show("无法减小");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (Get_TXStepPowerVal() >= -70 && Get_TXStepPowerVal() <= 20)
                {
                    TXStepPowerVal = Get_TXStepPowerVal();
                    TXStepPower.Text = TXStepPowerVal.ToString();
                    Set_TXStepPowerVal();
                }
                else
                {
                    MessageBox.Show("数据范围不正确,请重新输入");
                }
            }
        }
        /// <summary>
        /// Dialog for the increment of the TX step power box, 0 to 70.
        /// </summary>
        private void TXStepPower_step_Set()
        {
            inputbox inputbox = new inputbox();
            inputbox.messageinfo = "输入功率步进";
            inputbox.defaultval = TXStepPowerStepVal.ToString();
            while (true)
            {
                inputbox.ShowDialog();
                string strstep = inputbox.val;
                if (strstep != null)
                {
                    Regex PatternMatch = new Regex(@"^(\d)+(\.)?(\d)*$");
                    if (!PatternMatch.IsMatch(strstep.Trim()))
                    {
                        MessageBox.Show("检测到非法输入,请重新输入");
                    }
                    else
                    {
                        float StepVal = 0;
                        StepVal = Convert.ToSingle(strstep.Trim());
                        if (StepVal >= 0 && StepVal <= 70)
                        {
                            TXStepPowerStepVal = StepVal;
                            break;
                        }
                        else
                        {
                            MessageBox.Show("检测到非法输入,请重新输入");
                        }
                    }
                }
                else
                {
                    break;
                }
            }
        }
        #endregion
        /// <summary>
        /// Clears the output window's log.
        /// </summary>
        void ClearOutInfo()
        {
            TXoutInfoWindow.ClearOutInfo();
        }
        /// <summary>
        /// Hands one log line to the output window. Unlike the Set helpers below, it does not check
        /// visibility first.
        /// </summary>
        void OutErrolInfo(string ErrStr)
        {
            TXoutInfoWindow.TXOutputInfo = ErrStr;
        }
        /// <summary>
        /// Shows a measured frequency in MHz with four decimals, so 1,000,020,000 Hz appears as
        /// 1000.0200, and only while the output window exists and is visible.
        /// </summary>
        void SetSpecFreq(double Frequency)
        {
            if (TXoutInfoWindow != null)
                if (TXoutInfoWindow.Visibility == Visibility.Visible)
                {
                    TXoutInfoWindow.TXSpec_Freq = (Frequency / 1000000).ToString("F4");
                }
        }
        /// <summary>
        /// Shows the analyser span in MHz; the 1,000,000 Hz span set at the start of calibration
        /// appears as 1.0000.
        /// </summary>
        void SetSpecSpan(double Frequency)
        {
            if (TXoutInfoWindow != null)
                if (TXoutInfoWindow.Visibility == Visibility.Visible)
                {
                    TXoutInfoWindow.TXSpec_Span = (Frequency / 1000000).ToString("F4");
                }
        }
        /// <summary>
        /// Shows the analyser reference level with two decimals while the window is visible.
        /// </summary>
        void SetSpecLevel(double Power)
        {
            if (TXoutInfoWindow != null)
                if (TXoutInfoWindow.Visibility == Visibility.Visible)
                {
                    TXoutInfoWindow.TXSpec_Level = (Power).ToString("F2");
                }
        }
        /// <summary>
        /// Shows the latest marker power with two decimals.
        /// </summary>
        void SetSpecPower(double Power)
        {
            if (TXoutInfoWindow != null)
                if (TXoutInfoWindow.Visibility == Visibility.Visible)
                {
                    TXoutInfoWindow.TXSpec_Power = (Power).ToString("F2");
                }
        }
        /// <summary>
        /// Shows the error count, passed in as text.
        /// </summary>
        void SetErrolVal(string Err)
        {
            if (TXoutInfoWindow != null)
                if (TXoutInfoWindow.Visibility == Visibility.Visible)
                {
                    TXoutInfoWindow.TXErrolCnt = Err;
                }
        }
        /// <summary>
        /// Shows the warning count, passed in as text.
        /// </summary>
        void SetWarningVal(string Warn)
        {
            if (TXoutInfoWindow != null)
                if (TXoutInfoWindow.Visibility == Visibility.Visible)
                {
                    TXoutInfoWindow.TXWarnningCnt = Warn;
                }
        }
        /// <summary>
        /// Colours the TXStateColor indicator for the calibration state. States 0 and 1 alternate
        /// on each pass of the inner loop, 2 marks a pause and 3 the end of the run; any other
        /// value leaves the colour unchanged.
        /// </summary>
        void SetStateColor(byte val)
        {
            switch (val)
            {
                case 0:
                    TXStateColor.Background = new SolidColorBrush(Color.FromArgb(153, 124, 252, 0));
                    break;
                case 1:
                    TXStateColor.Background = new SolidColorBrush(Color.FromArgb(255, 83, 83, 99));
                    break;
                case 2:
                    TXStateColor.Background = new SolidColorBrush(Color.FromArgb(255, 72, 118, 255));
                    break;
                case 3:
                    TXStateColor.Background = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Shows the current target power, so -10 appears as -10.00.
        /// </summary>
        void SetAimPower(double Power)
        {
            if (TXoutInfoWindow != null)
                if (TXoutInfoWindow.Visibility == Visibility.Visible)
                {
                    TXoutInfoWindow.TXAim_Power = (Power).ToString("F2");
                }
        }
        /// <summary>
        /// Shows the target frequency in MHz with six decimals: 1,500,000,000 Hz appears as
        /// 1500.000000.
        /// </summary>
        void SetAimFreq(double Freq)
        {
            if (TXoutInfoWindow != null)
                if (TXoutInfoWindow.Visibility == Visibility.Visible)
                {
                    TXoutInfoWindow.TXAim_Freq = (Freq / 1000000).ToString("F6");
                }
        }
        /// <summary>
        /// Shows the attenuation currently being tried, passed in as text.
        /// </summary>
        void SetAimATT( string ATT)
        {
            if (TXoutInfoWindow != null)
                if (TXoutInfoWindow.Visibility == Visibility.Visible)
                {
                    TXoutInfoWindow.TXAim_ATT = ATT;
                }
        }
        /// <summary>
        /// Reads the port name and module index from UI controls, so it has to run on the UI
        /// thread. CalibrationThread calls it through setFreq_PowerInvoke and Dispatcher.Invoke.
        /// </summary>
        void SetRFFREQ(UInt64 Freq,Int32 Power,float ATT)
        {
            StringBuilder COM = new StringBuilder(Convert.ToString(com_chose.SelectedItem));
            SetFreq_Power_M(COM, Freq,Power,ATT, (byte)PowerModuleNum.SelectedIndex);
        }
        /// <summary>
        /// Changes the analyser reference level when the new target power reaches certain values,
        /// and resets ATT to 0 when it does. The mapping is -5 to 5, -20 to -10, -35 to -20 and -50
        /// to -30; any other target leaves both the level and ATT alone. It runs on the calibration
        /// thread.
        /// </summary>
        void ChangeLevel(double Pow,ref float ATT)
        {
       
            // The cast truncates toward zero, so any target above -6 and up to -5 takes this
            // branch. With a step of 1 from a start of 0, the target -5 triggers it after the
            // first stored point.
            if(((int)Pow) ==-5)
            {
                // Retries every second until the analyser accepts the level or a stop is
                // requested, logging and counting each failure.
                while (spectrum.SetRefLevel(5) == false && isCalIsStop == false)
                {
                    SubWindowStrinvoke = new Invoke_S(OutErrolInfo);
                    Dispatcher.Invoke(SubWindowStrinvoke, DateTime.Now.ToString() + ">>错误>>>>频谱仪Levl设置失败,1s后重试");
                    TXErrolNum++;
                    SubWindowStrinvoke = new Invoke_S(SetErrolVal);
                    Dispatcher.Invoke(SubWindowStrinvoke, TXErrolNum.ToString());
                    Thread.Sleep(1000);
                }
                SubWindowCtrinvoke = new Invoke_D(SetSpecLevel);
                // The displayed level is the requested value; it is shown even when the loop ended
                // because of a stop.
                Dispatcher.Invoke(SubWindowCtrinvoke, 5);
                // Attenuation restarts at 0 at the new level. The caller then adds 0.5, so the
                // next setting sent is 0.5.
                ATT = 0;
                // One-second pause after the level change, before the caller drives the source
                // again.
                Thread.Sleep(1000);
            }
            else if (((int)Pow) == -20)
            {
                // A target of -20 maps to a -10 reference level, with the same retry scheme.
                while (spectrum.SetRefLevel(-10) == false && isCalIsStop == false)
                {
                    SubWindowStrinvoke = new Invoke_S(OutErrolInfo);
                    Dispatcher.Invoke(SubWindowStrinvoke, DateTime.Now.ToString() + ">>错误>>>>频谱仪Levl设置失败,1s后重试");
                    TXErrolNum++;
                    SubWindowStrinvoke = new Invoke_S(SetErrolVal);
                    Dispatcher.Invoke(SubWindowStrinvoke, TXErrolNum.ToString());
                    Thread.Sleep(1000);
                }
                SubWindowCtrinvoke = new Invoke_D(SetSpecLevel);
                Dispatcher.Invoke(SubWindowCtrinvoke, -10);
                ATT = 0;
                Thread.Sleep(1000);
            }
            else if (((int)Pow) == -35)
            {
                // A target of -35 maps to a -20 reference level.
                while (spectrum.SetRefLevel(-20) == false && isCalIsStop == false)
                {
                    SubWindowStrinvoke = new Invoke_S(OutErrolInfo);
                    Dispatcher.Invoke(SubWindowStrinvoke, DateTime.Now.ToString() + ">>错误>>>>频谱仪Levl设置失败,1s后重试");
                    TXErrolNum++;
                    SubWindowStrinvoke = new Invoke_S(SetErrolVal);
                    Dispatcher.Invoke(SubWindowStrinvoke, TXErrolNum.ToString());
                    Thread.Sleep(1000);
                }
                SubWindowCtrinvoke = new Invoke_D(SetSpecLevel);
                Dispatcher.Invoke(SubWindowCtrinvoke, -20);
                ATT = 0;
                Thread.Sleep(1000);
            }
            else if (((int)Pow) == -50)
            {
                // A target of -50 maps to a -30 reference level.
                while (spectrum.SetRefLevel(-30) == false && isCalIsStop == false)
                {
                    SubWindowStrinvoke = new Invoke_S(OutErrolInfo);
                    Dispatcher.Invoke(SubWindowStrinvoke, DateTime.Now.ToString() + ">>错误>>>>频谱仪Levl设置失败,1s后重试");
                    TXErrolNum++;
                    SubWindowStrinvoke = new Invoke_S(SetErrolVal);
                    Dispatcher.Invoke(SubWindowStrinvoke, TXErrolNum.ToString());
                    Thread.Sleep(1000);
                }
                SubWindowCtrinvoke = new Invoke_D(SetSpecLevel);
                Dispatcher.Invoke(SubWindowCtrinvoke, -30);
                ATT = 0;
                Thread.Sleep(1000);
            }


        }
        /// <summary>
        /// Runs on the UI thread so it can read the module index, then opens the segment from
        /// MinFreq to MaxFreq in Hz.
        /// </summary>
        void WriteFREQANDPOW(UInt64 MinFreq, UInt64 MaxFreq)
        {
            WriteFreqBegin(MinFreq, MaxFreq, (byte)PowerModuleNum.SelectedIndex);
        }
        /// <summary>
        /// Runs on the UI thread so it can read the module index, then stores the attenuation for
        /// the power interval.
        /// </summary>
        void WRITEATT(float MinPower, float MaxPower, float ATTVal)
        {
            WriteATT(MinPower, MaxPower, ATTVal, (byte)PowerModuleNum.SelectedIndex);
        }
        /// <summary>
        /// Result of the last losval call. CalibrationThread sets it to -1 before each lookup, so a
        /// value left from an earlier frequency is never taken as the new one.
        /// </summary>
        float MYLossVal = -1;
        /// <summary>
        /// Fetches the loss for Freq into MYLossVal. It runs through the dispatcher, and because
        /// Dispatcher.Invoke waits for it to finish, the field is set by the time the calibration
        /// thread reads it.
        /// </summary>
        void losval(UInt64 Freq)
        {
            MYLossVal = GetLossVal(Freq);
        }
        /// <summary>
        /// Saves module N's table to CalATTFile2-N.csv in the application's base directory; with
        /// module index 2 the file is CalATTFile2-2.csv.
        /// </summary>
        void SaveCalATTFile()
        {
            StringBuilder FilePath = new StringBuilder(AppDomain.CurrentDomain.BaseDirectory + @"CalATTFile2-" + PowerModuleNum.SelectedIndex.ToString() +@".csv");
            SaveATTFile(FilePath, (byte)PowerModuleNum.SelectedIndex);
        }
        /// <summary>
        /// Delegate shapes for the native-call wrappers dispatched from CalibrationThread.
        /// </summary>
        public delegate void SetFreq_PowerInvoke(UInt64 Freq, Int32 Power, float ATT);
        public delegate void WriteFreqBeginInvoke(UInt64 MinFreq, UInt64 MaxFreq);
        public delegate void WriteATTInvoke(float MinPower, float MaxPower, float ATT);
        public delegate void SaveATTFileInvoke();
        public delegate void GetLossInvoke(UInt64 Freq);
        /// <summary>
        /// Display units for the frequency boxes. Values are kept in Hz, and each unit up is a
        /// factor of 1000.
        /// </summary>
        enum FREQUNIT : int
        {
            Hz,
            KHz,
            MHz,
            GHz,
        };
        /// <summary>
        /// Delegate fields reassigned before each dispatched call; they are used only on the
        /// calibration thread.
        /// </summary>
        Invoke_D SubWindowCtrinvoke;
        Invoke_S SubWindowStrinvoke;
        Invoke_B Indicate;    
        /// <summary>
        /// TX sweep settings, in Hz and in dBm as the log text states. Defaults: start 1 GHz, stop
        /// 18 GHz, segment width 1 GHz, start power -5, stop power -50 and power step 1. Each box
        /// shows its frequency in MHz until its unit is changed.
        /// </summary>
        FREQUNIT TXStart_FRQUnit = FREQUNIT.MHz;
        double TXStartFreqVal = 1000000000;
        double TXStartFreqValStep = 1000000000;
        float TXStartPowerVal = -5;
        float TXStartPowerStepVal = 1;
        FREQUNIT TXStop_FRQUnit = FREQUNIT.MHz;
        double TXStopFreqVal = 18000000000;
        double TXStopFreqValStep = 1000000000;
        float TXStopPowerVal = -50;
        float TXStopPowerStepVal = 1;
        FREQUNIT TXStep_FRQUnit = FREQUNIT.MHz;
        double TXStepFreqVal = 1000000000;
        double TXStepFreqValStep = 1000000000;
        float TXStepPowerVal = 1;
        float TXStepPowerStepVal = 1;
        /// <summary>
        /// Error count for the current calibration run. TXStartCal_Click resets it, and every
        /// logged failure increments it, on both threads.
        /// </summary>
        int TXErrolNum = 0;
        /// <summary>
        /// Warning count, reset together with the error count at each start.
        /// </summary>
        int TXWarningNum = 0;
        /// <summary>
        /// RX values and their arrow and wheel increments, edited by the RX box handlers with the
        /// same ranges as the TX ones.
        /// </summary>
        FREQUNIT RXStart_FRQUnit = FREQUNIT.MHz;
        double RXStartFreqVal = 1000000000;
        double RXStartFreqValStep = 1000000000;
        float RXStartPowerVal = -5;
        float RXStartPowerStepVal = 1;
        FREQUNIT RXStop_FRQUnit = FREQUNIT.MHz;
        double RXStopFreqVal = 1000000000;
        double RXStopFreqValStep = 1000000000;
        float RXStopPowerVal = -5;
        float RXStopPowerStepVal = 1;
        FREQUNIT RXStep_FRQUnit = FREQUNIT.MHz;
        double RXStepFreqVal = 1000000000;
        double RXStepFreqValStep = 1000000000;
        float RXStepPowerVal = -5;
        float RXStepPowerStepVal = 1;
        /// <summary>
        /// TX test-panel frequency, power and attenuation. Frequency and power are what
        /// SetTXtestFreq sends to the module; TXtestATTVal holds the last committed ATT box value.
        /// </summary>
        FREQUNIT TXtest_FRQUnit = FREQUNIT.MHz;
        double TXtestFreqVal = 1000000000;
        double TXtestFreqValStep = 1000000000;
        float TXtestPowerVal = -5;
        float TXtestPowerStepVal = 1;
        float TXtestATTVal = -5;
        float TXtestATTStepVal = 1;
        /// <summary>
        /// RX test-panel frequency and power, with their increments.
        /// </summary>
        FREQUNIT RXtest_FRQUnit = FREQUNIT.MHz;
        double RXtestFreqVal = 1000000000;
        double RXtestFreqValStep = 1000000000;
        float RXtestPowerVal = -5;
        float RXtestPowerStepVal = 1;
        /// <summary>
        /// Wrappers created on the calibration thread and run through the dispatcher;
        /// saveATTFileInvoke is set at the end of a run.
        /// </summary>
        SetFreq_PowerInvoke setFreq_PowerInvoke;
        GetLossInvoke getlossInvoke;
        WriteFreqBeginInvoke writeFreqBeginInvoke;
        WriteATTInvoke writeATTInvoke;
        SaveATTFileInvoke saveATTFileInvoke;
        /// <summary>
        /// Connection to the analyser, created at each calibration start in TXStartCal_Click and,
        /// when missing or disconnected, by SetTXtestFreq. Both threads call into it.
        /// </summary>
        Spectrum spectrum;
        /// <summary>
        /// Worker running CalibrationThread. TXStartCal_Click checks it so that only one run is
        /// active at a time.
        /// </summary>
        Thread Calthread;
        /// <summary>
        /// Set by TXPauseCal_Click; while it is true, the worker spins at the top of each
        /// inner-loop pass.
        /// </summary>
        bool CalIsPause = false;
        /// <summary>
        /// Set by TXStopCal_Click and cleared by TXStartCal_Click. Every retry loop and sweep loop
        /// in the worker tests it, so once it is set the worker runs through its remaining steps
        /// without waiting.
        /// </summary>
        bool isCalIsStop = false;

        /// <summary>
        /// Runs on Calthread, started by TXStartCal_Click once the analyser is connected. It reads
        /// the TX start, stop and step fields directly, so edits committed during a run take effect
        /// at the next check that reads them. Every analyser call is retried until it succeeds or
        /// isCalIsStop is set; each failure is logged, counted in TXErrolNum and shown. UI and
        /// native-library work goes through Dispatcher.Invoke, which blocks this thread until the
        /// UI thread has run the delegate.
        /// </summary>
        private void CalibrationThread()
        {
            // Indicator state: 1 and 0 alternate to make the indicator blink, 2 marks a pause and
            // 3 the end.
            byte StateVal = 1;
            double MarkerFreq, FreqOffset, MarkerPower;
            // AimPower starts at TXStartPowerVal and drops by TXStepPowerVal each time a point is
            // stored or skipped.
            double AimPower = TXStartPowerVal;
            double AimFreq = TXStartFreqVal;
            // Bound once and reused. SetRFFREQ reads com_chose and PowerModuleNum, which belong to
            // the UI thread, so it is always dispatched.
            setFreq_PowerInvoke = new SetFreq_PowerInvoke(SetRFFREQ);
            // Span of 1,000,000 Hz, retried every 3 s. The display then shows it as 1.0000 MHz.
            while (spectrum.SetSPAN(1000000) == false && isCalIsStop == false)
            {
                SubWindowStrinvoke = new Invoke_S(OutErrolInfo);
                Dispatcher.Invoke(SubWindowStrinvoke, DateTime.Now.ToString() + ">>错误>>>>频谱仪带宽设置失败,3s后重试");
                TXErrolNum++;
                SubWindowStrinvoke = new Invoke_S(SetErrolVal);
                Dispatcher.Invoke(SubWindowStrinvoke, TXErrolNum.ToString());
                Thread.Sleep(3000);
            }
            SubWindowCtrinvoke = new Invoke_D(SetSpecSpan);
            Dispatcher.Invoke(SubWindowCtrinvoke, 1000000.0);
            // Centres the analyser on the first target frequency, retrying every second.
            while (spectrum.SetCenterFreq(AimFreq) == false && isCalIsStop == false)
            {
                SubWindowStrinvoke = new Invoke_S(OutErrolInfo);
                Dispatcher.Invoke(SubWindowStrinvoke, DateTime.Now.ToString() + ">>错误>>>>频谱仪频率设置失败,1s后重试");
                TXErrolNum++;
                SubWindowStrinvoke = new Invoke_S(SetErrolVal);
                Dispatcher.Invoke(SubWindowStrinvoke, TXErrolNum.ToString());
                Thread.Sleep(1000);
            }
            SubWindowCtrinvoke = new Invoke_D(SetAimFreq);
            Dispatcher.Invoke(SubWindowCtrinvoke, AimFreq);
            SubWindowCtrinvoke = new Invoke_D(SetAimPower);
            Dispatcher.Invoke(SubWindowCtrinvoke, AimPower);
            // The casts drop fractional Hz and truncate power toward zero, so -5.7 is sent as -5.
            // Attenuation is 0 for this first reading.
            Dispatcher.Invoke(setFreq_PowerInvoke, (UInt64)AimFreq, (Int32)AimPower, 0f);
            // Four-second wait before the first peak search.
            Thread.Sleep(4000);
            // Places the marker on the peak before reading it; both readings below depend on this.
            while (spectrum.PeakerSet() == false && isCalIsStop == false)
            {
                SubWindowStrinvoke = new Invoke_S(OutErrolInfo);
                Dispatcher.Invoke(SubWindowStrinvoke, DateTime.Now.ToString() + ">>错误>>>>频谱仪Peaker设置失败,1s后重试");
                TXErrolNum++;
                SubWindowStrinvoke = new Invoke_S(SetErrolVal);
                Dispatcher.Invoke(SubWindowStrinvoke, TXErrolNum.ToString());
                Thread.Sleep(1000);
            }
            // A negative marker frequency is treated as a failed read and retried.
            MarkerFreq = spectrum.GetMarker1Freq();
            while (MarkerFreq < 0 && isCalIsStop == false)
            {
                SubWindowStrinvoke = new Invoke_S(OutErrolInfo);
                Dispatcher.Invoke(SubWindowStrinvoke, DateTime.Now.ToString() + ">>错误>>>>获取Peaker频率失败,1s后重试");
                TXErrolNum++;
                SubWindowStrinvoke = new Invoke_S(SetErrolVal);
                Dispatcher.Invoke(SubWindowStrinvoke, TXErrolNum.ToString());
                Thread.Sleep(1000);
                MarkerFreq = spectrum.GetMarker1Freq();
            }
            SubWindowCtrinvoke = new Invoke_D(SetSpecFreq);
            Dispatcher.Invoke(SubWindowCtrinvoke, MarkerFreq);
            MarkerPower = spectrum.GetMarker1Power();
            // A marker power below -1000 is treated as a failed read and retried.
            while (MarkerPower < -1000 && isCalIsStop == false)
            {
                SubWindowStrinvoke = new Invoke_S(OutErrolInfo);
                Dispatcher.Invoke(SubWindowStrinvoke, DateTime.Now.ToString() + ">>错误>>>>获取Peaker功率失败,1s后重试");
                TXErrolNum++;
                SubWindowStrinvoke = new Invoke_S(SetErrolVal);
                Dispatcher.Invoke(SubWindowStrinvoke, TXErrolNum.ToString());
                Thread.Sleep(1000);
                MarkerPower = spectrum.GetMarker1Power();
            }
            SubWindowCtrinvoke = new Invoke_D(SetSpecPower);
            Dispatcher.Invoke(SubWindowCtrinvoke, MarkerPower);
            // Offset between the peak and the target, logged in MHz: a peak at 1,000,020,000 Hz
            // against 1,000,000,000 Hz logs 0.02.
            FreqOffset = MarkerFreq - AimFreq;
            SubWindowStrinvoke = new Invoke_S(OutErrolInfo);
            Dispatcher.Invoke(SubWindowStrinvoke, DateTime.Now.ToString() + ">>频偏：" + (FreqOffset / 1000000).ToString() + "MHz");
            // One pass per frequency segment while the target frequency is below the stop
            // frequency. With the defaults it covers segments starting at 1, 2 and so on up to 17
            // GHz.
            while (AimFreq < TXStopFreqVal && isCalIsStop == false)
            {
                float ATTVal = 0;
                // Each segment restarts the power sweep from the start power.
                AimPower = TXStartPowerVal;
                WriteFreqBeginInvoke writeFreqBegin = new WriteFreqBeginInvoke(WriteFREQANDPOW);
                // Opens the segment from the target frequency to the target frequency plus the
                // segment width, for example 3 GHz to 4 GHz.
                Dispatcher.Invoke(writeFreqBegin, (UInt64)AimFreq, (UInt64)(AimFreq + TXStepFreqVal));
                // Ends when the target reaches the stop power, when attenuation passes 30, or on a
                // stop request. Because the test comes after the 0.5 increment, the last setting
                // sent before leaving is 30.5.
                while (AimPower > TXStopPowerVal && ATTVal <= 30 && isCalIsStop == false)
                {
                    Indicate = new Invoke_B(SetStateColor);
                    // Shows the current state, then flips between 1 and 0 so the indicator blinks
                    // once per pass.
                    Dispatcher.Invoke(Indicate, StateVal);
                    if (StateVal == 1)
                    {
                        StateVal = 0;
                    }
                    else
                    {
                        StateVal = 1;
                    }
                    // Waits here while paused, yielding with Sleep(0) and showing state 2 once.
                    // After a resume, the next pass shows state 2 once more and then switches
                    // StateVal to 1.
                    while (CalIsPause == true && isCalIsStop == false)
                    {
                        if (StateVal != 2)
                        {
                            StateVal = 2;
                            Indicate = new Invoke_B(SetStateColor);
                            Dispatcher.Invoke(Indicate, StateVal);
                        }
                        Thread.Sleep(0);
                    }
                    // Preset to -1 so that a lookup that does not set a value counts as a failure.
                    MYLossVal = -1;
                    GetLossInvoke getLoss = new GetLossInvoke(losval);
                    Dispatcher.Invoke(getLoss, (UInt64)AimFreq);
                    // Corrects the raw reading by the loss, which is added once per reading
                    // because MarkerPower is read again at the end of each pass: -12.3 with a loss
                    // of 2.1 becomes -10.2.
                    if (MYLossVal > 0)
                    {
                        MarkerPower += MYLossVal;
                    }
                    else
                    {
                        SubWindowStrinvoke = new Invoke_S(OutErrolInfo);
                        Dispatcher.Invoke(SubWindowStrinvoke, DateTime.Now.ToString() + ">>错误>>" + (AimFreq / 1000000).ToString("F6") + "MHz  线路损耗失败");
                        TXErrolNum++;
                        SubWindowStrinvoke = new Invoke_S(SetErrolVal);
                        Dispatcher.Invoke(SubWindowStrinvoke, TXErrolNum.ToString());
                    }
                    // A match is a corrected reading within 0.35 either side of the target, both
                    // ends excluded. For a target of -10, -10.2 matches and -10.4 does not.
                    if (AimPower - MarkerPower < 0.35 && AimPower - MarkerPower > -0.35)
                    {
                        SubWindowStrinvoke = new Invoke_S(OutErrolInfo);
                        Dispatcher.Invoke(SubWindowStrinvoke, "数据存储点>>频率：" + (AimFreq / 1000000).ToString("F6") + "MHz 功率:" + MarkerPower.ToString("F2") + "dBm 衰减:" + ATTVal.ToString() + "dBm线损:" + MYLossVal.ToString("F2") + "dBm");
                        WriteATTInvoke writeAtt = new WriteATTInvoke(WRITEATT);
                        // Stores the current attenuation for the interval from one step below the
                        // target up to the target; with a target of -10 and a step of 1 the call
                        // is WriteATT(-11, -10, ATTVal).
                        Dispatcher.Invoke(writeAtt, (float)(AimPower - TXStepPowerVal), (float)AimPower, ATTVal);
                        AimPower -= TXStepPowerVal;
                        // Lowers the target and lets ChangeLevel switch the reference level and
                        // reset attenuation if the new target is one of its trigger values.
                        ChangeLevel(AimPower, ref ATTVal);
                    }
                    else if (MarkerPower < AimPower)
                    {
                        // The corrected reading is below the target, so this power is logged as
                        // impossible to calibrate, nothing is stored for it, and the target moves
                        // down one step.
                        SubWindowStrinvoke = new Invoke_S(OutErrolInfo);
                        Dispatcher.Invoke(SubWindowStrinvoke, DateTime.Now.ToString() + ">>错误>>" + (AimFreq / 1000000).ToString("F6") + "MHz " + AimPower.ToString("F2") + "dBm 无法校准");
                        TXErrolNum++;
                        SubWindowStrinvoke = new Invoke_S(SetErrolVal);
                        Dispatcher.Invoke(SubWindowStrinvoke, TXErrolNum.ToString());
                        AimPower -= TXStepPowerVal;
                        ChangeLevel(AimPower, ref ATTVal);
                    }
                    // Runs on every pass. When the corrected reading is more than 0.35 above the
                    // target this is the only change, so attenuation climbs by 0.5 per pass until
                    // the level comes within tolerance. After a stored or skipped point the new
                    // target starts from the previous attenuation plus 0.5, or from 0.5 if
                    // ChangeLevel reset it.
                    ATTVal += 0.5f;
                    SubWindowStrinvoke = new Invoke_S(SetAimATT);
                    Dispatcher.Invoke(SubWindowStrinvoke, ATTVal.ToString());
                    // Drives the source with the new attenuation; the target power is again
                    // truncated to an integer.
                    Dispatcher.Invoke(setFreq_PowerInvoke, (UInt64)AimFreq, (Int32)AimPower, ATTVal);
                    // Half a second for the output to settle before the next peak search.
                    Thread.Sleep(500);
                    while (spectrum.PeakerSet() == false && isCalIsStop == false)
                    {
                        SubWindowStrinvoke = new Invoke_S(OutErrolInfo);
                        Dispatcher.Invoke(SubWindowStrinvoke, DateTime.Now.ToString() + ">>错误>>>>频谱仪Peaker设置失败,1s后重试");
                        TXErrolNum++;
                        SubWindowStrinvoke = new Invoke_S(SetErrolVal);
                        Dispatcher.Invoke(SubWindowStrinvoke, TXErrolNum.ToString());
                        Thread.Sleep(1000);
                    }
                    // New raw reading, which the next pass corrects by the loss and compares with
                    // the target.
                    MarkerPower = spectrum.GetMarker1Power();
                    while (MarkerPower < -1000 && isCalIsStop == false)
                    {
                        SubWindowStrinvoke = new Invoke_S(OutErrolInfo);
                        Dispatcher.Invoke(SubWindowStrinvoke, DateTime.Now.ToString() + ">>错误>>>>获取Peaker功率失败,1s后重试");
                        TXErrolNum++;
                        SubWindowStrinvoke = new Invoke_S(SetErrolVal);
                        Dispatcher.Invoke(SubWindowStrinvoke, TXErrolNum.ToString());
                        Thread.Sleep(1000);
                        MarkerPower = spectrum.GetMarker1Power();
                    }
                    // Refreshes the measured power, target frequency and target power in the
                    // output window.
                    SubWindowCtrinvoke = new Invoke_D(SetSpecPower);
                    Dispatcher.Invoke(SubWindowCtrinvoke, MarkerPower);
                    SubWindowCtrinvoke = new Invoke_D(SetAimFreq);
                    Dispatcher.Invoke(SubWindowCtrinvoke, AimFreq);
                    SubWindowCtrinvoke = new Invoke_D(SetAimPower);
                    Dispatcher.Invoke(SubWindowCtrinvoke, AimPower);
                }
                // After each segment the reference level is set back to 10, matching the restart
                // at the start power in the next segment.
                while (spectrum.SetRefLevel(10) == false && isCalIsStop == false)
                {
                    SubWindowStrinvoke = new Invoke_S(OutErrolInfo);
                    Dispatcher.Invoke(SubWindowStrinvoke, DateTime.Now.ToString() + ">>错误>>>>频谱仪Levl设置失败,1s后重试");
                    TXErrolNum++;
                    SubWindowStrinvoke = new Invoke_S(SetErrolVal);
                    Dispatcher.Invoke(SubWindowStrinvoke, TXErrolNum.ToString());
                    Thread.Sleep(1000);
                }
                // Moves to the next segment; with a 1 GHz width, 17 GHz becomes 18 GHz, and the
                // outer loop ends there when the stop is 18 GHz.
                AimFreq += TXStepFreqVal;
                // Zero is the attenuation sent with the first reading at the new frequency.
                ATTVal = 0;
                SubWindowCtrinvoke = new Invoke_D(SetAimFreq);
                Dispatcher.Invoke(SubWindowCtrinvoke, AimFreq);
                SubWindowCtrinvoke = new Invoke_D(SetAimPower);
                Dispatcher.Invoke(SubWindowCtrinvoke, AimPower);
                // Recentres the analyser on the new frequency, retrying every half second.
                while (spectrum.SetCenterFreq(AimFreq) == false && isCalIsStop == false)
                {
                    SubWindowStrinvoke = new Invoke_S(OutErrolInfo);
                    Dispatcher.Invoke(SubWindowStrinvoke, DateTime.Now.ToString() + ">>错误>>>>频谱仪频率设置失败,1s后重试");
                    TXErrolNum++;
                    SubWindowStrinvoke = new Invoke_S(SetErrolVal);
                    Dispatcher.Invoke(SubWindowStrinvoke, TXErrolNum.ToString());
                    Thread.Sleep(500);
                }
                // Drives the source at the start power with no attenuation, so the first reading
                // of the next segment is taken from the same starting point as the first segment.
                Dispatcher.Invoke(setFreq_PowerInvoke, (UInt64)AimFreq, (Int32)TXStartPowerVal, ATTVal);
                // One-second settle before the peak search at the new frequency.
                Thread.Sleep(1000);
                while (spectrum.PeakerSet() == false && isCalIsStop == false)
                {
                    SubWindowStrinvoke = new Invoke_S(OutErrolInfo);
                    Dispatcher.Invoke(SubWindowStrinvoke, DateTime.Now.ToString() + ">>错误>>>>频谱仪Peaker设置失败,1s后重试");
                    TXErrolNum++;
                    SubWindowStrinvoke = new Invoke_S(SetErrolVal);
                    Dispatcher.Invoke(SubWindowStrinvoke, TXErrolNum.ToString());
                    Thread.Sleep(1000);
                }
                // Frequency and power readings use the same failure markers and retries as before
                // the loop.
                MarkerFreq = spectrum.GetMarker1Freq();
                while (MarkerFreq < 0 && isCalIsStop == false)
                {
                    SubWindowStrinvoke = new Invoke_S(OutErrolInfo);
                    Dispatcher.Invoke(SubWindowStrinvoke, DateTime.Now.ToString() + ">>错误>>>>获取Peaker频率失败,1s后重试");
                    TXErrolNum++;
                    SubWindowStrinvoke = new Invoke_S(SetErrolVal);
                    Dispatcher.Invoke(SubWindowStrinvoke, TXErrolNum.ToString());
                    Thread.Sleep(1000);
                    MarkerFreq = spectrum.GetMarker1Freq();
                }
                SubWindowCtrinvoke = new Invoke_D(SetSpecFreq);
                Dispatcher.Invoke(SubWindowCtrinvoke, MarkerFreq);
                MarkerPower = spectrum.GetMarker1Power();
                while (MarkerPower < -1000 && isCalIsStop == false)
                {
                    SubWindowStrinvoke = new Invoke_S(OutErrolInfo);
                    Dispatcher.Invoke(SubWindowStrinvoke, DateTime.Now.ToString() + ">>错误>>>>获取Peaker功率失败,1s后重试");
                    TXErrolNum++;
                    SubWindowStrinvoke = new Invoke_S(SetErrolVal);
                    Dispatcher.Invoke(SubWindowStrinvoke, TXErrolNum.ToString());
                    Thread.Sleep(1000);
                    MarkerPower = spectrum.GetMarker1Power();
                }
                SubWindowCtrinvoke = new Invoke_D(SetSpecPower);
                Dispatcher.Invoke(SubWindowCtrinvoke, MarkerPower);
            }
            // Reached when the sweep passes the stop frequency or when a stop request ends the
            // loops. Both paths show state 3, log completion and save the table.
            StateVal = 3;
            Indicate = new Invoke_B(SetStateColor);
            Dispatcher.Invoke(Indicate, StateVal);
            SubWindowStrinvoke = new Invoke_S(OutErrolInfo);
            Dispatcher.Invoke(SubWindowStrinvoke, DateTime.Now.ToString() + ">>校准完成");
            // The save reads the module index, so it runs on the UI thread through the dispatcher.
            saveATTFileInvoke = new SaveATTFileInvoke(SaveCalATTFile);
            Dispatcher.Invoke(saveATTFileInvoke);
        }

        /// <summary>
        /// Starts a TX calibration run. It shows the output window if requested, resets the
        /// counters and log, connects to the analyser at the address and port typed in the boxes,
        /// and starts the worker only if the connection succeeds.
        /// </summary>
        private void TXStartCal_Click(object sender, RoutedEventArgs e)
        {
            // A run already in progress makes this a no-op; TXStopCal_Click has to end it first.
            if (Calthread != null && Calthread.IsAlive)
            {
                return;//校准进行中，先停止
            }
            if (TXCalOutInfo.IsChecked == true)
            {
                // Show throws on a window that has already been closed, so the catch replaces it
                // with a new one and shows that instead.
                if (TXoutInfoWindow.IsVisible == false)
                    try
                    {
                        TXoutInfoWindow.Show();
                    }
                    catch
                    {
                        TXoutInfoWindow = new Window13();
                        TXoutInfoWindow.Show();
                    }
            }

            // Counters start from zero for each run.
            TXErrolNum = 0;
            TXWarningNum = 0;
            TXoutInfoWindow.ClearOutInfo();
            // Logs the analyser address and port before connecting.
            TXoutInfoWindow.TXOutputInfo = DateTime.Now.ToString() + ">>频谱仪IP地址" + Spectrum_IP.Text.Trim();
            TXoutInfoWindow.TXOutputInfo = DateTime.Now.ToString() + ">>频谱仪连接端口" + Spectrum_Port.Text.Trim();
            TXoutInfoWindow.TXOutputInfo = DateTime.Now.ToString() + ">>开始连接频谱仪.......";
            // A new Spectrum is created for every start; its ConnectState is checked right after
            // construction.
            spectrum = new Spectrum(Spectrum_IP.Text.Trim(), Spectrum_Port.Text.Trim());
            // On a failed connection the error is logged and counted, and no thread is started.
            if (spectrum.ConnectState == false)
            {
                TXoutInfoWindow.TXOutputInfo = DateTime.Now.ToString() + ">>错误>>>>频谱仪连接失败";
                TXErrolNum++;
                TXoutInfoWindow.TXErrolCnt = TXErrolNum.ToString();
            }
            else
            {
                // Threads created this way are foreground threads, so the process stays alive
                // until CalibrationThread returns.
                Calthread = new Thread(new ThreadStart(CalibrationThread));
                Calthread.Start();

            }
            // Clears the stop request left by an earlier TXStopCal_Click, so the new run's loops
            // keep going until the next stop.
            isCalIsStop = false;

        }

        /// <summary>
        /// Closes the serial port when the window closes.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            com.Close();
        }

        /// <summary>
        /// Toggles the pause flag read by the worker, once a run has been started. The label
        /// switches between the words for resume and pause.
        /// </summary>
        private void TXPauseCal_Click(object sender, RoutedEventArgs e)
        {
            if (Calthread!=null)
            {
                if (CalIsPause == false)
                {
                    CalIsPause = true;
                    TXPauseCal.Content = "继续";
                }
                else
                {
                    CalIsPause = false;
                    TXPauseCal.Content = "暂停";
                }
            }
        }

        /// <summary>
        /// Requests a stop. The worker then leaves its retry and sweep loops, marks state 3 and
        /// saves the table.
        /// </summary>
        private void TXStopCal_Click(object sender, RoutedEventArgs e)
        {
            isCalIsStop = true;
        }

        /// <summary>
        /// Shows or hides the output window to match the checkbox; the window is hidden rather than
        /// closed so it can be shown again.
        /// </summary>
        private void TXCalOutInfo_Click(object sender, RoutedEventArgs e)
        {
            if (TXCalOutInfo.IsChecked == true)
            {
                if (TXoutInfoWindow.Visibility != Visibility.Visible)
                {
                    TXoutInfoWindow.Show();
                }
            }
            else
            {
                if (TXoutInfoWindow.Visibility == Visibility.Visible)
                {
                    TXoutInfoWindow.Hide();
                }
            }
        }

        /// <summary>
        /// Marks the RX start frequency box as the shared menu's target.
        /// </summary>
        private void RXStartFreq_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;
        }
        /// <summary>
        /// Step dialog for the RX start frequency box in RXStart_FRQUnit. It re-prompts on invalid
        /// entries and stops when the dialog returns null.
        /// </summary>
        private void RXSetRXStartFreqstep()
        {
            inputbox inputbox = new inputbox();
            // The default 1 GHz step appears as 1 in GHz and 1000 in MHz.
            switch (RXStart_FRQUnit)
            {
                case FREQUNIT.Hz:
                    inputbox.messageinfo = "请输入频率步进：HZ";
                    inputbox.defaultval = RXStartFreqValStep.ToString();
                    break;
                case FREQUNIT.KHz:
                    inputbox.messageinfo = "请输入频率步进：KHZ";
                    inputbox.defaultval = (RXStartFreqValStep / 1000).ToString();
                    break;
                case FREQUNIT.MHz:
                    inputbox.messageinfo = "请输入频率步进：MHZ";
                    inputbox.defaultval = (RXStartFreqValStep / 1000000).ToString();
                    break;
                case FREQUNIT.GHz:
                    inputbox.messageinfo = "请输入频率步进：GHZ";
                    inputbox.defaultval = (RXStartFreqValStep / 1000000000).ToString();
                    break;
            }
            while (true)
            {
                inputbox.ShowDialog();
                string strstep = inputbox.val;
                if (strstep != null)
                {
                    Regex PatternMatch = new Regex(@"^\d+\.?\d*$");
                    if (!PatternMatch.IsMatch(strstep.Trim()))
                    {
                        MessageBox.Show("Please try again", "Errol");
                    }
                    else
                    {
                        double StepVal = 0;
                        // In MHz, "0.25" becomes 250,000 Hz.
                        switch (RXStart_FRQUnit)
                        {
                            case FREQUNIT.Hz:
                                StepVal = Convert.ToDouble(strstep.Trim());
                                break;
                            case FREQUNIT.KHz:
                                StepVal = Convert.ToDouble(strstep.Trim()) * 1000;
                                break;
                            case FREQUNIT.MHz:
                                StepVal = Convert.ToDouble(strstep.Trim()) * 1000000;
                                break;
                            case FREQUNIT.GHz:
                                StepVal = Convert.ToDouble(strstep.Trim()) * 1000000000;
                                break;
                        }
                        // Steps from 0.1 Hz to 40 GHz are accepted.
                        if (StepVal >= 0.1 && StepVal <= 40000000000)
                        {
                            RXStartFreqValStep = StepVal;
                            break;
                        }
                        else
                        {
                            MessageBox.Show("Please try again", "Errol");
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
        /// Switches the RX start display unit; the Hz value stays the same.
        /// </summary>
        private void RXStartFreqMenuItem_Hz_Click(object sender, RoutedEventArgs e)
        {
            RXStart_FRQUnit = FREQUNIT.Hz;
            RXStartFreq_Unit.Header = "Hz";
            RefresRXStartFreqDisplay();
        }
        private void RXStartFreqMenuItem_KHz_Click(object sender, RoutedEventArgs e)
        {
            RXStart_FRQUnit = FREQUNIT.KHz;
            RXStartFreq_Unit.Header = "KHz";
            RefresRXStartFreqDisplay();
        }
        private void RXStartFreqMenuItem_MHz_Click(object sender, RoutedEventArgs e)
        {
            RXStart_FRQUnit = FREQUNIT.MHz;
            RXStartFreq_Unit.Header = "MHz";
            RefresRXStartFreqDisplay();
        }
        private void RXStartFreqMenuItem_GHz_Click(object sender, RoutedEventArgs e)
        {
            RXStart_FRQUnit = FREQUNIT.GHz;
            RXStartFreq_Unit.Header = "GHz";
            RefresRXStartFreqDisplay();
        }
        /// <summary>
        /// In KHz the default 1,000,000,000 Hz reads 1000000.
        /// </summary>
        private void RefresRXStartFreqDisplay()
        {
            switch (RXStart_FRQUnit)
            {
                case FREQUNIT.Hz:
                    RXStartFreq.Text = RXStartFreqVal.ToString();
                    break;
                case FREQUNIT.KHz:
                    RXStartFreq.Text = (RXStartFreqVal / (1000)).ToString();
                    break;
                case FREQUNIT.MHz:
                    RXStartFreq.Text = (RXStartFreqVal / (1000000)).ToString();
                    break;
                case FREQUNIT.GHz:
                    RXStartFreq.Text = (RXStartFreqVal / (1000000000)).ToString();
                    break;
            }
        }
        /// <summary>
        /// Returns the RX start frequency in Hz, or 0 after a message for text that is not an
        /// unsigned decimal.
        /// </summary>
        public double GetRXStartFreq()
        {
            Regex PatternMatch = new Regex(@"^(\d)+(\.)?(\d)*$");
            if (!PatternMatch.IsMatch(RXStartFreq.Text.Trim()))
            {
                MessageBox.Show("Please ensure frequency  input is correction", "Input Errol");
                return 0;
            }
            else
            {
                double input_val;
                try
                {
                    input_val = Convert.ToDouble(RXStartFreq.Text.Trim());
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.ToString(), "Input Errol");
                    return 0;
                }
                // "3" in GHz returns 3,000,000,000.
                switch (RXStart_FRQUnit)
                {
                    case FREQUNIT.Hz:
                        return input_val;
                    case FREQUNIT.KHz:
                        return input_val * 1000;
                    case FREQUNIT.MHz:
                        return input_val * 1000000;
                    case FREQUNIT.GHz:
                        return input_val * 1000000000;
                }
                return 0;
            }
        }
        /// <summary>
        /// Records the current port index when an RX start value is committed.
        /// </summary>
        private void SetRXStartFreq()
        {
            StringBuilder COM = new StringBuilder(Convert.ToString(com_chose.SelectedItem));
            lastindex = com_chose.SelectedIndex;
        }
        /// <summary>
        /// Commits the RX start frequency only within 200 MHz to 40 GHz and redraws it in the
        /// current unit.
        /// </summary>
        private void RXStartFreq_LostFocus(object sender, RoutedEventArgs e)
        {
            if (GetRXStartFreq() >= 200000000 && GetRXStartFreq() <= 40000000000)
            {
                RXStartFreqVal = GetRXStartFreq();
                RefresRXStartFreqDisplay();
                SetRXStartFreq();
            }
            else
            {
                MessageBox.Show("Please ensure frequency  input is correction", "Input Errol");
            }
        }
        /// <summary>
        /// Arrow and Enter handling for the RX start frequency, with the same limits as the TX
        /// boxes.
        /// </summary>
        private void RXStartFreq_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (GetRXStartFreq() == 0)
            {
                return;
            }
            if (e.Key == Key.Up)
            {
                // From 2 GHz with the default step, Up gives 3 GHz.
                if (GetRXStartFreq() + RXStartFreqValStep <= 40000000000)
                {
                    RXStartFreqVal = RXStartFreqValStep + GetRXStartFreq();
                    RefresRXStartFreqDisplay();
                    SetRXStartFreq();
                }
                else
                {
                    MessageBox.Show("can not Increase frequency,try change frequency step", "Warning");
                }
            }
            if (e.Key == Key.Down)
            {
                // From 1 GHz with a 1 GHz step the result would be 0, below 200 MHz, so Down is
                // refused.
                if (GetRXStartFreq() - RXStartFreqValStep >= 200000000)
                {
                    RXStartFreqVal = GetRXStartFreq() - RXStartFreqValStep;
                    RefresRXStartFreqDisplay();
                    SetRXStartFreq();
                }
                else
                {
                    MessageBox.Show("can not Decrease frequency,try change frequency step", "Warning");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (GetRXStartFreq() >= 200000000 && GetRXStartFreq() <= 40000000000)
                {
                    RXStartFreqVal = GetRXStartFreq();
                    RefresRXStartFreqDisplay();
                    SetRXStartFreq();
                }
                else
                {
                    MessageBox.Show("input frequency is out of range");
                }
            }
        }
        /// <summary>
        /// Wheel stepping for the RX start frequency; each 120 units of Delta is one step.
        /// </summary>
        private void RXStartFreq_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((GetRXStartFreq() + RXStartFreqValStep * (e.Delta / 120) <= 40000000000) && (GetRXStartFreq() + RXStartFreqValStep * (e.Delta / 120) >= 200000000))
            {
                RXStartFreqVal = GetRXStartFreq() + RXStartFreqValStep * (e.Delta / 120);
                RefresRXStartFreqDisplay();
                SetRXStartFreq();
            }
        }

        /// <summary>
        /// Committing an RX start power records the port index.
        /// </summary>
        private void Set_RXStartPowerVal()
        {
            SetRXStartFreq();
        }
        private void RXStartPower_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;
        }
        /// <summary>
        /// Parses the RX start power with an optional minus, returning -100 for bad text.
        /// </summary>
        private float Get_RXStartPowerVal()
        {
            Regex PatternMatch = new Regex(@"^(-)?(\d)+(\.)?(\d)*$");
            if (!PatternMatch.IsMatch(RXStartPower.Text.Trim()))
            {
                MessageBox.Show("检测到非法输入");
                return -100;
            }
            else
                return Convert.ToSingle(RXStartPower.Text.Trim());
        }
        /// <summary>
        /// Stores RX start power only within -70 to 20.
        /// </summary>
        private void RXStartPower_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Get_RXStartPowerVal() >= -70 && Get_RXStartPowerVal() <= 20)
            {
                RXStartPowerVal = Get_RXStartPowerVal();
                RXStartPower.Text = RXStartPowerVal.ToString();
                Set_RXStartPowerVal();
            }
            else
            {
                MessageBox.Show("数据范围不正确,请重新输入");
            }
        }
        /// <summary>
        /// From -5 with a step of 1, one notch down gives -6.
        /// </summary>
        private void RXStartPower_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((Get_RXStartPowerVal() + RXStartPowerStepVal * (e.Delta / 120) <= 20) && (Get_RXStartPowerVal() + RXStartPowerStepVal * (e.Delta / 120) >= -70))
            {
                RXStartPowerVal = Get_RXStartPowerVal() + RXStartPowerStepVal * (e.Delta / 120);
                RXStartPower.Text = RXStartPowerVal.ToString();
                Set_RXStartPowerVal();
            }
        }
        /// <summary>
        /// Key handling for RX start power; unparsable text returns at once.
        /// </summary>
        private void RXStartPower_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Get_RXStartPowerVal() == -100)
            {
                return;
            }
            if (e.Key == Key.Up)
            {
                if (Get_RXStartPowerVal() + RXStartPowerStepVal <= 20)
                {
                    RXStartPowerVal = RXStartPowerStepVal + Get_RXStartPowerVal();
                    RXStartPower.Text = RXStartPowerVal.ToString();
                    Set_RXStartPowerVal();
                }
                else
                {
                    MessageBox.Show("无法增加");
                }
            }
            if (e.Key == Key.Down)
            {
                if (Get_RXStartPowerVal() - RXStartPowerStepVal >= -70)
                {
                    RXStartPowerVal = Get_RXStartPowerVal() - RXStartPowerStepVal;
                    RXStartPower.Text = RXStartPowerVal.ToString();
                    Set_RXStartPowerVal();
                }
                else
                {
                    MessageBox.Show("无法减小");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (Get_RXStartPowerVal() >= -70 && Get_RXStartPowerVal() <= 20)
                {
                    RXStartPowerVal = Get_RXStartPowerVal();
                    RXStartPower.Text = RXStartPowerVal.ToString();
                    Set_RXStartPowerVal();
                }
                else
                {
                    MessageBox.Show("数据范围不正确,请重新输入");
                }
            }
        }
        /// <summary>
        /// Power-step dialog for RX start, accepting 0 to 70.
        /// </summary>
        private void RXStartPower_step_Set()
        {
            inputbox inputbox = new inputbox();
            inputbox.messageinfo = "输入功率步进";
            inputbox.defaultval = RXStartPowerStepVal.ToString();
            while (true)
            {
                inputbox.ShowDialog();
                string strstep = inputbox.val;
                if (strstep != null)
                {
                    Regex PatternMatch = new Regex(@"^(\d)+(\.)?(\d)*$");
                    if (!PatternMatch.IsMatch(strstep.Trim()))
                    {
                        MessageBox.Show("检测到非法输入,请重新输入");
                    }
                    else
                    {
                        float StepVal = 0;
                        StepVal = Convert.ToSingle(strstep.Trim());
                        if (StepVal >= 0 && StepVal <= 70)
                        {
                            RXStartPowerStepVal = StepVal;
                            break;
                        }
                        else
                        {
                            MessageBox.Show("检测到非法输入,请重新输入");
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
        /// Marks the RX stop frequency box as the shared menu's target.
        /// </summary>
        private void RXStopFreq_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;
        }
        /// <summary>
        /// Step dialog for the RX stop frequency box in RXStop_FRQUnit.
        /// </summary>
        private void RXSetRXStopFreqstep()
        {
            inputbox inputbox = new inputbox();
            // In Hz the default step appears as 1000000000.
            switch (RXStop_FRQUnit)
            {
                case FREQUNIT.Hz:
                    inputbox.messageinfo = "请输入频率步进：HZ";
                    inputbox.defaultval = RXStopFreqValStep.ToString();
                    break;
                case FREQUNIT.KHz:
                    inputbox.messageinfo = "请输入频率步进：KHZ";
                    inputbox.defaultval = (RXStopFreqValStep / 1000).ToString();
                    break;
                case FREQUNIT.MHz:
                    inputbox.messageinfo = "请输入频率步进：MHZ";
                    inputbox.defaultval = (RXStopFreqValStep / 1000000).ToString();
                    break;
                case FREQUNIT.GHz:
                    inputbox.messageinfo = "请输入频率步进：GHZ";
                    inputbox.defaultval = (RXStopFreqValStep / 1000000000).ToString();
                    break;
            }
            while (true)
            {
                inputbox.ShowDialog();
                string strstep = inputbox.val;
                if (strstep != null)
                {
                    Regex PatternMatch = new Regex(@"^\d+\.?\d*$");
                    if (!PatternMatch.IsMatch(strstep.Trim()))
                    {
                        MessageBox.Show("Please try again", "Errol");
                    }
                    else
                    {
                        double StepVal = 0;
                        // In GHz, "1.25" becomes 1,250,000,000 Hz.
                        switch (RXStop_FRQUnit)
                        {
                            case FREQUNIT.Hz:
                                StepVal = Convert.ToDouble(strstep.Trim());
                                break;
                            case FREQUNIT.KHz:
                                StepVal = Convert.ToDouble(strstep.Trim()) * 1000;
                                break;
                            case FREQUNIT.MHz:
                                StepVal = Convert.ToDouble(strstep.Trim()) * 1000000;
                                break;
                            case FREQUNIT.GHz:
                                StepVal = Convert.ToDouble(strstep.Trim()) * 1000000000;
                                break;
                        }
                        // An entry of "0.05" in Hz gives 0.05, below 0.1, so the prompt repeats.
                        if (StepVal >= 0.1 && StepVal <= 40000000000)
                        {
                            RXStopFreqValStep = StepVal;
                            break;
                        }
                        else
                        {
                            MessageBox.Show("Please try again", "Errol");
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
        /// Unit change for the RX stop box only redraws the stored Hz value.
        /// </summary>
        private void RXStopFreqMenuItem_Hz_Click(object sender, RoutedEventArgs e)
        {
            RXStop_FRQUnit = FREQUNIT.Hz;
            RXStopFreq_Unit.Header = "Hz";
            RefresRXStopFreqDisplay();
        }
        private void RXStopFreqMenuItem_KHz_Click(object sender, RoutedEventArgs e)
        {
            RXStop_FRQUnit = FREQUNIT.KHz;
            RXStopFreq_Unit.Header = "KHz";
            RefresRXStopFreqDisplay();
        }
        private void RXStopFreqMenuItem_MHz_Click(object sender, RoutedEventArgs e)
        {
            RXStop_FRQUnit = FREQUNIT.MHz;
            RXStopFreq_Unit.Header = "MHz";
            RefresRXStopFreqDisplay();
        }
        private void RXStopFreqMenuItem_GHz_Click(object sender, RoutedEventArgs e)
        {
            RXStop_FRQUnit = FREQUNIT.GHz;
            RXStopFreq_Unit.Header = "GHz";
            RefresRXStopFreqDisplay();
        }
        /// <summary>
        /// The default RX stop value of 1,000,000,000 Hz shows as 1 in GHz.
        /// </summary>
        private void RefresRXStopFreqDisplay()
        {
            switch (RXStop_FRQUnit)
            {
                case FREQUNIT.Hz:
                    RXStopFreq.Text = RXStopFreqVal.ToString();
                    break;
                case FREQUNIT.KHz:
                    RXStopFreq.Text = (RXStopFreqVal / (1000)).ToString();
                    break;
                case FREQUNIT.MHz:
                    RXStopFreq.Text = (RXStopFreqVal / (1000000)).ToString();
                    break;
                case FREQUNIT.GHz:
                    RXStopFreq.Text = (RXStopFreqVal / (1000000000)).ToString();
                    break;
            }
        }
        /// <summary>
        /// Returns the RX stop frequency in Hz, or 0 with a message for bad text.
        /// </summary>
        public double GetRXStopFreq()
        {
            Regex PatternMatch = new Regex(@"^(\d)+(\.)?(\d)*$");
            if (!PatternMatch.IsMatch(RXStopFreq.Text.Trim()))
            {
                MessageBox.Show("Please ensure frequency  input is correction", "Input Errol");
                return 0;
            }
            else
            {
                double input_val;
                try
                {
                    input_val = Convert.ToDouble(RXStopFreq.Text.Trim());
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.ToString(), "Input Errol");
                    return 0;
                }
                switch (RXStop_FRQUnit)
                {
                    case FREQUNIT.Hz:
                        return input_val;
                    case FREQUNIT.KHz:
                        return input_val * 1000;
                    case FREQUNIT.MHz:
                        return input_val * 1000000;
                    case FREQUNIT.GHz:
                        return input_val * 1000000000;
                }
                return 0;
            }
        }
        /// <summary>
        /// Records the port index when an RX stop value is committed.
        /// </summary>
        private void SetRXStopFreq()
        {
            StringBuilder COM = new StringBuilder(Convert.ToString(com_chose.SelectedItem));
            lastindex = com_chose.SelectedIndex;
        }
        /// <summary>
        /// Commits the RX stop frequency within 200 MHz to 40 GHz.
        /// </summary>
        private void RXStopFreq_LostFocus(object sender, RoutedEventArgs e)
        {
            if (GetRXStopFreq() >= 200000000 && GetRXStopFreq() <= 40000000000)
            {
                RXStopFreqVal = GetRXStopFreq();
                RefresRXStopFreqDisplay();
                SetRXStopFreq();
            }
            else
            {
                MessageBox.Show("Please ensure frequency  input is correction", "Input Errol");
            }
        }
        /// <summary>
        /// Arrow and Enter handling for the RX stop frequency.
        /// </summary>
        private void RXStopFreq_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (GetRXStopFreq() == 0)
            {
                return;
            }
            if (e.Key == Key.Up)
            {
                // From 39 GHz with a 1 GHz step, Up reaches exactly 40 GHz, which is still
                // allowed.
                if (GetRXStopFreq() + RXStopFreqValStep <= 40000000000)
                {
                    RXStopFreqVal = RXStopFreqValStep + GetRXStopFreq();
                    RefresRXStopFreqDisplay();
                    SetRXStopFreq();
                }
                else
                {
                    MessageBox.Show("can not Increase frequency,try change frequency step", "Warning");
                }
            }
            if (e.Key == Key.Down)
            {
                if (GetRXStopFreq() - RXStopFreqValStep >= 200000000)
                {
                    RXStopFreqVal = GetRXStopFreq() - RXStopFreqValStep;
                    RefresRXStopFreqDisplay();
                    SetRXStopFreq();
                }
                else
                {
                    MessageBox.Show("can not Decrease frequency,try change frequency step", "Warning");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (GetRXStopFreq() >= 200000000 && GetRXStopFreq() <= 40000000000)
                {
                    RXStopFreqVal = GetRXStopFreq();
                    RefresRXStopFreqDisplay();
                    SetRXStopFreq();
                }
                else
                {
                    MessageBox.Show("input frequency is out of range");
                }
            }
        }
        /// <summary>
        /// Wheel stepping for the RX stop frequency; a Delta of 120 from 1 GHz gives 2 GHz.
        /// </summary>
        private void RXStopFreq_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((GetRXStopFreq() + RXStopFreqValStep * (e.Delta / 120) <= 40000000000) && (GetRXStopFreq() + RXStopFreqValStep * (e.Delta / 120) >= 200000000))
            {
                RXStopFreqVal = GetRXStopFreq() + RXStopFreqValStep * (e.Delta / 120);
                RefresRXStopFreqDisplay();
                SetRXStopFreq();
            }
        }

        /// <summary>
        /// Committing the RX stop power records the port index.
        /// </summary>
        private void Set_RXStopPowerVal()
        {
            SetRXStopFreq();
        }
        private void RXStopPower_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;
        }
        /// <summary>
        /// Parses the RX stop power, returning -100 for bad text.
        /// </summary>
        private float Get_RXStopPowerVal()
        {
            Regex PatternMatch = new Regex(@"^(-)?(\d)+(\.)?(\d)*$");
            if (!PatternMatch.IsMatch(RXStopPower.Text.Trim()))
            {
                MessageBox.Show("检测到非法输入");
                return -100;
            }
            else
                return Convert.ToSingle(RXStopPower.Text.Trim());
        }
        /// <summary>
        /// Stores the RX stop power within -70 to 20.
        /// </summary>
        private void RXStopPower_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Get_RXStopPowerVal() >= -70 && Get_RXStopPowerVal() <= 20)
            {
                RXStopPowerVal = Get_RXStopPowerVal();
                RXStopPower.Text = RXStopPowerVal.ToString();
                Set_RXStopPowerVal();
            }
            else
            {
                MessageBox.Show("数据范围不正确,请重新输入");
            }
        }
        /// <summary>
        /// From 20 with a step of 1, one notch up would give 21 and is dropped.
        /// </summary>
        private void RXStopPower_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((Get_RXStopPowerVal() + RXStopPowerStepVal * (e.Delta / 120) <= 20) && (Get_RXStopPowerVal() + RXStopPowerStepVal * (e.Delta / 120) >= -70))
            {
                RXStopPowerVal = Get_RXStopPowerVal() + RXStopPowerStepVal * (e.Delta / 120);
                RXStopPower.Text = RXStopPowerVal.ToString();
                Set_RXStopPowerVal();
            }
        }
        /// <summary>
        /// Key handling for RX stop power.
        /// </summary>
        private void RXStopPower_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Get_RXStopPowerVal() == -100)
            {
                return;
            }
            if (e.Key == Key.Up)
            {
                if (Get_RXStopPowerVal() + RXStopPowerStepVal <= 20)
                {
                    RXStopPowerVal = RXStopPowerStepVal + Get_RXStopPowerVal();
                    RXStopPower.Text = RXStopPowerVal.ToString();
                    Set_RXStopPowerVal();
                }
                else
                {
                    MessageBox.Show("无法增加");
                }
            }
            if (e.Key == Key.Down)
            {
                if (Get_RXStopPowerVal() - RXStopPowerStepVal >= -70)
                {
                    RXStopPowerVal = Get_RXStopPowerVal() - RXStopPowerStepVal;
                    RXStopPower.Text = RXStopPowerVal.ToString();
                    Set_RXStopPowerVal();
                }
                else
                {
                    MessageBox.Show("无法减小");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (Get_RXStopPowerVal() >= -70 && Get_RXStopPowerVal() <= 20)
                {
                    RXStopPowerVal = Get_RXStopPowerVal();
                    RXStopPower.Text = RXStopPowerVal.ToString();
                    Set_RXStopPowerVal();
                }
                else
                {
                    MessageBox.Show("数据范围不正确,请重新输入");
                }
            }
        }
        /// <summary>
        /// Power-step dialog for RX stop, accepting 0 to 70.
        /// </summary>
        private void RXStopPower_step_Set()
        {
            inputbox inputbox = new inputbox();
            inputbox.messageinfo = "输入功率步进";
            inputbox.defaultval = RXStopPowerStepVal.ToString();
            while (true)
            {
                inputbox.ShowDialog();
                string strstep = inputbox.val;
                if (strstep != null)
                {
                    Regex PatternMatch = new Regex(@"^(\d)+(\.)?(\d)*$");
                    if (!PatternMatch.IsMatch(strstep.Trim()))
                    {
                        MessageBox.Show("检测到非法输入,请重新输入");
                    }
                    else
                    {
                        float StepVal = 0;
                        StepVal = Convert.ToSingle(strstep.Trim());
                        if (StepVal >= 0 && StepVal <= 70)
                        {
                            RXStopPowerStepVal = StepVal;
                            break;
                        }
                        else
                        {
                            MessageBox.Show("检测到非法输入,请重新输入");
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
        /// Marks the RX step frequency box as the shared menu's target.
        /// </summary>
        private void RXStepFreq_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;
        }
        /// <summary>
        /// Increment dialog for the RX step frequency box in RXStep_FRQUnit.
        /// </summary>
        private void RXSetRXStepFreqstep()
        {
            inputbox inputbox = new inputbox();
            switch (RXStep_FRQUnit)
            {
                case FREQUNIT.Hz:
                    inputbox.messageinfo = "请输入频率步进：HZ";
                    inputbox.defaultval = RXStepFreqValStep.ToString();
                    break;
                case FREQUNIT.KHz:
                    inputbox.messageinfo = "请输入频率步进：KHZ";
                    inputbox.defaultval = (RXStepFreqValStep / 1000).ToString();
                    break;
                case FREQUNIT.MHz:
                    inputbox.messageinfo = "请输入频率步进：MHZ";
                    inputbox.defaultval = (RXStepFreqValStep / 1000000).ToString();
                    break;
                case FREQUNIT.GHz:
                    inputbox.messageinfo = "请输入频率步进：GHZ";
                    inputbox.defaultval = (RXStepFreqValStep / 1000000000).ToString();
                    break;
            }
            while (true)
            {
                inputbox.ShowDialog();
                string strstep = inputbox.val;
                if (strstep != null)
                {
                    Regex PatternMatch = new Regex(@"^\d+\.?\d*$");
                    if (!PatternMatch.IsMatch(strstep.Trim()))
                    {
                        MessageBox.Show("Please try again", "Errol");
                    }
                    else
                    {
                        double StepVal = 0;
                        // In KHz, "500" becomes 500,000 Hz.
                        switch (RXStep_FRQUnit)
                        {
                            case FREQUNIT.Hz:
                                StepVal = Convert.ToDouble(strstep.Trim());
                                break;
                            case FREQUNIT.KHz:
                                StepVal = Convert.ToDouble(strstep.Trim()) * 1000;
                                break;
                            case FREQUNIT.MHz:
                                StepVal = Convert.ToDouble(strstep.Trim()) * 1000000;
                                break;
                            case FREQUNIT.GHz:
                                StepVal = Convert.ToDouble(strstep.Trim()) * 1000000000;
                                break;
                        }
                        if (StepVal >= 0.1 && StepVal <= 40000000000)
                        {
                            RXStepFreqValStep = StepVal;
                            break;
                        }
                        else
                        {
                            MessageBox.Show("Please try again", "Errol");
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
        /// Unit change for the RX step box redraws only.
        /// </summary>
        private void RXStepFreqMenuItem_Hz_Click(object sender, RoutedEventArgs e)
        {
            RXStep_FRQUnit = FREQUNIT.Hz;
            RXStepFreq_Unit.Header = "Hz";
            RefresRXStepFreqDisplay();
        }
        private void RXStepFreqMenuItem_KHz_Click(object sender, RoutedEventArgs e)
        {
            RXStep_FRQUnit = FREQUNIT.KHz;
            RXStepFreq_Unit.Header = "KHz";
            RefresRXStepFreqDisplay();
        }
        private void RXStepFreqMenuItem_MHz_Click(object sender, RoutedEventArgs e)
        {
            RXStep_FRQUnit = FREQUNIT.MHz;
            RXStepFreq_Unit.Header = "MHz";
            RefresRXStepFreqDisplay();
        }
        private void RXStepFreqMenuItem_GHz_Click(object sender, RoutedEventArgs e)
        {
            RXStep_FRQUnit = FREQUNIT.GHz;
            RXStepFreq_Unit.Header = "GHz";
            RefresRXStepFreqDisplay();
        }
        /// <summary>
        /// Shows RXStepFreqVal in the chosen unit; 1 GHz in MHz reads 1000.
        /// </summary>
        private void RefresRXStepFreqDisplay()
        {
            switch (RXStep_FRQUnit)
            {
                case FREQUNIT.Hz:
                    RXStepFreq.Text = RXStepFreqVal.ToString();
                    break;
                case FREQUNIT.KHz:
                    RXStepFreq.Text = (RXStepFreqVal / (1000)).ToString();
                    break;
                case FREQUNIT.MHz:
                    RXStepFreq.Text = (RXStepFreqVal / (1000000)).ToString();
                    break;
                case FREQUNIT.GHz:
                    RXStepFreq.Text = (RXStepFreqVal / (1000000000)).ToString();
                    break;
            }
        }
        /// <summary>
        /// Returns the RX step frequency in Hz, or 0 with a message for bad text.
        /// </summary>
        public double GetRXStepFreq()
        {
            Regex PatternMatch = new Regex(@"^(\d)+(\.)?(\d)*$");
            if (!PatternMatch.IsMatch(RXStepFreq.Text.Trim()))
            {
                MessageBox.Show("Please ensure frequency  input is correction", "Input Errol");
                return 0;
            }
            else
            {
                double input_val;
                try
                {
                    input_val = Convert.ToDouble(RXStepFreq.Text.Trim());
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.ToString(), "Input Errol");
                    return 0;
                }
                switch (RXStep_FRQUnit)
                {
                    case FREQUNIT.Hz:
                        return input_val;
                    case FREQUNIT.KHz:
                        return input_val * 1000;
                    case FREQUNIT.MHz:
                        return input_val * 1000000;
                    case FREQUNIT.GHz:
                        return input_val * 1000000000;
                }
                return 0;
            }
        }
        /// <summary>
        /// Records the port index when an RX step value is committed.
        /// </summary>
        private void SetRXStepFreq()
        {
            StringBuilder COM = new StringBuilder(Convert.ToString(com_chose.SelectedItem));
            lastindex = com_chose.SelectedIndex;
        }
        /// <summary>
        /// The RX step frequency also has to lie within 200 MHz to 40 GHz.
        /// </summary>
        private void RXStepFreq_LostFocus(object sender, RoutedEventArgs e)
        {
            if (GetRXStepFreq() >= 200000000 && GetRXStepFreq() <= 40000000000)
            {
                RXStepFreqVal = GetRXStepFreq();
                RefresRXStepFreqDisplay();
                SetRXStepFreq();
            }
            else
            {
                MessageBox.Show("Please ensure frequency  input is correction", "Input Errol");
            }
        }
        /// <summary>
        /// Arrow and Enter handling for the RX step frequency.
        /// </summary>
        private void RXStepFreq_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (GetRXStepFreq() == 0)
            {
                return;
            }
            if (e.Key == Key.Up)
            {
                if (GetRXStepFreq() + RXStepFreqValStep <= 40000000000)
                {
                    RXStepFreqVal = RXStepFreqValStep + GetRXStepFreq();
                    RefresRXStepFreqDisplay();
                    SetRXStepFreq();
                }
                else
                {
                    MessageBox.Show("can not Increase frequency,try change frequency step", "Warning");
                }
            }
            if (e.Key == Key.Down)
            {
                // From 1.1 GHz with a 1 GHz increment the result would be 100 MHz, below 200 MHz,
                // so Down is refused.
                if (GetRXStepFreq() - RXStepFreqValStep >= 200000000)
                {
                    RXStepFreqVal = GetRXStepFreq() - RXStepFreqValStep;
                    RefresRXStepFreqDisplay();
                    SetRXStepFreq();
                }
                else
                {
                    MessageBox.Show("can not Decrease frequency,try change frequency step", "Warning");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (GetRXStepFreq() >= 200000000 && GetRXStepFreq() <= 40000000000)
                {
                    RXStepFreqVal = GetRXStepFreq();
                    RefresRXStepFreqDisplay();
                    SetRXStepFreq();
                }
                else
                {
                    MessageBox.Show("input frequency is out of range");
                }
            }
        }
        /// <summary>
        /// Wheel stepping for the RX step frequency.
        /// </summary>
        private void RXStepFreq_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((GetRXStepFreq() + RXStepFreqValStep * (e.Delta / 120) <= 40000000000) && (GetRXStepFreq() + RXStepFreqValStep * (e.Delta / 120) >= 200000000))
            {
                RXStepFreqVal = GetRXStepFreq() + RXStepFreqValStep * (e.Delta / 120);
                RefresRXStepFreqDisplay();
                SetRXStepFreq();
            }
        }
        /// <summary>
        /// Committing the RX step power records the port index.
        /// </summary>
        private void Set_RXStepPowerVal()
        {
            SetRXStepFreq();
        }
        private void RXStepPower_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;
        }
        /// <summary>
        /// Parses the RX step power, returning -100 for bad text.
        /// </summary>
        private float Get_RXStepPowerVal()
        {
            Regex PatternMatch = new Regex(@"^(-)?(\d)+(\.)?(\d)*$");
            if (!PatternMatch.IsMatch(RXStepPower.Text.Trim()))
            {
                MessageBox.Show("检测到非法输入");
                return -100;
            }
            else
                return Convert.ToSingle(RXStepPower.Text.Trim());
        }
        /// <summary>
        /// Stores the RX step power within -70 to 20.
        /// </summary>
        private void RXStepPower_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Get_RXStepPowerVal() >= -70 && Get_RXStepPowerVal() <= 20)
            {
                RXStepPowerVal = Get_RXStepPowerVal();
                RXStepPower.Text = RXStepPowerVal.ToString();
                Set_RXStepPowerVal();
            }
            else
            {
                MessageBox.Show("数据范围不正确,请重新输入");
            }
        }
        /// <summary>
        /// From -5 with a step of 2, one notch up gives -3.
        /// </summary>
        private void RXStepPower_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((Get_RXStepPowerVal() + RXStepPowerStepVal * (e.Delta / 120) <= 20) && (Get_RXStepPowerVal() + RXStepPowerStepVal * (e.Delta / 120) >= -70))
            {
                RXStepPowerVal = Get_RXStepPowerVal() + RXStepPowerStepVal * (e.Delta / 120);
                RXStepPower.Text = RXStepPowerVal.ToString();
                Set_RXStepPowerVal();
            }
        }
        /// <summary>
        /// Key handling for RX step power.
        /// </summary>
        private void RXStepPower_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Get_RXStepPowerVal() == -100)
            {
                return;
            }
            if (e.Key == Key.Up)
            {
                if (Get_RXStepPowerVal() + RXStepPowerStepVal <= 20)
                {
                    RXStepPowerVal = RXStepPowerStepVal + Get_RXStepPowerVal();
                    RXStepPower.Text = RXStepPowerVal.ToString();
                    Set_RXStepPowerVal();
                }
                else
                {
                    MessageBox.Show("无法增加");
                }
            }
            if (e.Key == Key.Down)
            {
                if (Get_RXStepPowerVal() - RXStepPowerStepVal >= -70)
                {
                    RXStepPowerVal = Get_RXStepPowerVal() - RXStepPowerStepVal;
                    RXStepPower.Text = RXStepPowerVal.ToString();
                    Set_RXStepPowerVal();
                }
                else
                {
                    MessageBox.Show("无法减小");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (Get_RXStepPowerVal() >= -70 && Get_RXStepPowerVal() <= 20)
                {
                    RXStepPowerVal = Get_RXStepPowerVal();
                    RXStepPower.Text = RXStepPowerVal.ToString();
                    Set_RXStepPowerVal();
                }
                else
                {
                    MessageBox.Show("数据范围不正确,请重新输入");
                }
            }
        }
        /// <summary>
        /// Increment dialog for the RX step power box, accepting 0 to 70.
        /// </summary>
        private void RXStepPower_step_Set()
        {
            inputbox inputbox = new inputbox();
            inputbox.messageinfo = "输入功率步进";
            inputbox.defaultval = RXStepPowerStepVal.ToString();
            while (true)
            {
                inputbox.ShowDialog();
                string strstep = inputbox.val;
                if (strstep != null)
                {
                    Regex PatternMatch = new Regex(@"^(\d)+(\.)?(\d)*$");
                    if (!PatternMatch.IsMatch(strstep.Trim()))
                    {
                        MessageBox.Show("检测到非法输入,请重新输入");
                    }
                    else
                    {
                        float StepVal = 0;
                        StepVal = Convert.ToSingle(strstep.Trim());
                        if (StepVal >= 0 && StepVal <= 70)
                        {
                            RXStepPowerStepVal = StepVal;
                            break;
                        }
                        else
                        {
                            MessageBox.Show("检测到非法输入,请重新输入");
                        }
                    }
                }
                else
                {
                    break;
                }
            }
        }

        private void RXStartCal_Click(object sender, RoutedEventArgs e)
        {

        }

        private void RXPauseCal_Click(object sender, RoutedEventArgs e)
        {

        }

        private void RXStopCal_Click(object sender, RoutedEventArgs e)
        {

        }

        private void RXCalOutInfo_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Marks the TX test frequency box as the shared menu's target.
        /// </summary>
        private void TXtestFreq_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;
        }
        /// <summary>
        /// Step dialog for the TX test frequency. The accepted step is what arrows and the wheel
        /// add before the module is driven to the new frequency.
        /// </summary>
        private void TXSetTXtestFreqstep()
        {
            inputbox inputbox = new inputbox();
            // With the unit in MHz, the default step is offered as 1000.
            switch (TXtest_FRQUnit)
            {
                case FREQUNIT.Hz:
                    inputbox.messageinfo = "请输入频率步进：HZ";
                    inputbox.defaultval = TXtestFreqValStep.ToString();
                    break;
                case FREQUNIT.KHz:
                    inputbox.messageinfo = "请输入频率步进：KHZ";
                    inputbox.defaultval = (TXtestFreqValStep / 1000).ToString();
                    break;
                case FREQUNIT.MHz:
                    inputbox.messageinfo = "请输入频率步进：MHZ";
                    inputbox.defaultval = (TXtestFreqValStep / 1000000).ToString();
                    break;
                case FREQUNIT.GHz:
                    inputbox.messageinfo = "请输入频率步进：GHZ";
                    inputbox.defaultval = (TXtestFreqValStep / 1000000000).ToString();
                    break;
            }
            while (true)
            {
                inputbox.ShowDialog();
                string strstep = inputbox.val;
                if (strstep != null)
                {
                    Regex PatternMatch = new Regex(@"^\d+\.?\d*$");
                    if (!PatternMatch.IsMatch(strstep.Trim()))
                    {
                        MessageBox.Show("Please try again", "Errol");
                    }
                    else
                    {
                        double StepVal = 0;
                        // In MHz, "10" becomes 10,000,000 Hz.
                        switch (TXtest_FRQUnit)
                        {
                            case FREQUNIT.Hz:
                                StepVal = Convert.ToDouble(strstep.Trim());
                                break;
                            case FREQUNIT.KHz:
                                StepVal = Convert.ToDouble(strstep.Trim()) * 1000;
                                break;
                            case FREQUNIT.MHz:
                                StepVal = Convert.ToDouble(strstep.Trim()) * 1000000;
                                break;
                            case FREQUNIT.GHz:
                                StepVal = Convert.ToDouble(strstep.Trim()) * 1000000000;
                                break;
                        }
                        if (StepVal >= 0.1 && StepVal <= 40000000000)
                        {
                            TXtestFreqValStep = StepVal;
                            break;
                        }
                        else
                        {
                            MessageBox.Show("Please try again", "Errol");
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
        /// Unit change for the test frequency box redraws only and does not drive the module.
        /// </summary>
        private void TXtestFreqMenuItem_Hz_Click(object sender, RoutedEventArgs e)
        {
            TXtest_FRQUnit = FREQUNIT.Hz;
            TXtestFreq_Unit.Header = "Hz";
            RefresTXtestFreqDisplay();
        }
        private void TXtestFreqMenuItem_KHz_Click(object sender, RoutedEventArgs e)
        {
            TXtest_FRQUnit = FREQUNIT.KHz;
            TXtestFreq_Unit.Header = "KHz";
            RefresTXtestFreqDisplay();
        }
        private void TXtestFreqMenuItem_MHz_Click(object sender, RoutedEventArgs e)
        {
            TXtest_FRQUnit = FREQUNIT.MHz;
            TXtestFreq_Unit.Header = "MHz";
            RefresTXtestFreqDisplay();
        }
        private void TXtestFreqMenuItem_GHz_Click(object sender, RoutedEventArgs e)
        {
            TXtest_FRQUnit = FREQUNIT.GHz;
            TXtestFreq_Unit.Header = "GHz";
            RefresTXtestFreqDisplay();
        }
        /// <summary>
        /// Shows TXtestFreqVal in the chosen unit.
        /// </summary>
        private void RefresTXtestFreqDisplay()
        {
            switch (TXtest_FRQUnit)
            {
                case FREQUNIT.Hz:
                    TXtestFreq.Text = TXtestFreqVal.ToString();
                    break;
                case FREQUNIT.KHz:
                    TXtestFreq.Text = (TXtestFreqVal / (1000)).ToString();
                    break;
                case FREQUNIT.MHz:
                    TXtestFreq.Text = (TXtestFreqVal / (1000000)).ToString();
                    break;
                case FREQUNIT.GHz:
                    TXtestFreq.Text = (TXtestFreqVal / (1000000000)).ToString();
                    break;
            }
        }
        /// <summary>
        /// Returns the TX test frequency in Hz, or 0 with a message for bad text.
        /// </summary>
        public double GetTXtestFreq()
        {
            Regex PatternMatch = new Regex(@"^(\d)+(\.)?(\d)*$");
            if (!PatternMatch.IsMatch(TXtestFreq.Text.Trim()))
            {
                MessageBox.Show("Please ensure frequency  input is correction", "Input Errol");
                return 0;
            }
            else
            {
                double input_val;
                try
                {
                    input_val = Convert.ToDouble(TXtestFreq.Text.Trim());
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.ToString(), "Input Errol");
                    return 0;
                }
                switch (TXtest_FRQUnit)
                {
                    case FREQUNIT.Hz:
                        return input_val;
                    case FREQUNIT.KHz:
                        return input_val * 1000;
                    case FREQUNIT.MHz:
                        return input_val * 1000000;
                    case FREQUNIT.GHz:
                        return input_val * 1000000000;
                }
                return 0;
            }
        }

        /// <summary>
        /// Set by BingSpectrum_Click. When true, SetTXtestFreq also reads the analyser after
        /// driving the module.
        /// </summary>
        bool IsAutoFresh = false;
        private void BingSpectrum_Click(object sender, RoutedEventArgs e)
        {
            if(BingSpectrum.IsChecked==true)
            {
                IsAutoFresh = true;
            }
            else
            {
                IsAutoFresh = false;
            }
        }

        /// <summary>
        /// Path of the attenuation file last loaded by LoadATTSFile_Click, or null. TXSETATT_Click
        /// saves back to it when it is set.
        /// </summary>
        String ATTFilePath = null;
        /// <summary>
        /// Loads an attenuation table for the selected module from a chosen file and reports the
        /// result on the button itself: red with the not-loaded text on failure, light blue with
        /// the loaded text otherwise.
        /// </summary>
        private void LoadATTSFile_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog open = new System.Windows.Forms.OpenFileDialog();
            open.InitialDirectory = Directory.GetCurrentDirectory();
            open.Filter = "所有文件| *.*|校准文件| *.Cal";
            open.RestoreDirectory = true;
            open.FilterIndex = 3;
            System.Windows.Forms.DialogResult val = open.ShowDialog();
            if (val == System.Windows.Forms.DialogResult.OK)
            {
                ATTFilePath = open.FileName;

                StringBuilder File = new StringBuilder(ATTFilePath);
                if (LoadATTFile(File, (byte)PowerModuleNum.SelectedIndex) < 0)
                {
                    MessageBox.Show("校准文件加载错误", "示例科技");
                    LoadATTSFile.Content = "未加载";
                    LoadATTSFile.Foreground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                }
                else
                {
                    LoadATTSFile.Content = "已加载";
                    LoadATTSFile.Foreground = new SolidColorBrush(Color.FromRgb(0, 191, 255));
                }

            }
            else
            {
                // Cancelling forgets the path, so later manual edits are saved to the default CSV
                // instead.
                ATTFilePath = null;
            }
        }

        /// <summary>
        /// Writes the ATT box value into the table for the current test frequency and power, saves
        /// the table and reads the stored value back into the box. The save goes to ATTFilePath if
        /// a file was loaded, and otherwise to CalATTFile2-N.csv in the base directory.
        /// </summary>
        private void TXSETATT_Click(object sender, RoutedEventArgs e)
        {
            float ATTVal=0;
            try
            {
                // Convert.ToSingle throws on text such as Errol; the catch below then shows a
                // generic error and nothing is written.
                ATTVal = Convert.ToSingle(TXtestATT.Text.Trim());
                ChangeFREQAndPowerATT((UInt64)TXtestFreqVal, TXtestPowerVal, ATTVal, (byte)PowerModuleNum.SelectedIndex);
                if (ATTFilePath != null)
                {
                    StringBuilder File = new StringBuilder(ATTFilePath);
                    SaveATTFile(File, (byte)PowerModuleNum.SelectedIndex);
                }
                else
                {
                    StringBuilder File = new StringBuilder(AppDomain.CurrentDomain.BaseDirectory + @"CalATTFile2-" + PowerModuleNum.SelectedIndex.ToString() + @".csv");
                    SaveATTFile(File, (byte)PowerModuleNum.SelectedIndex);
                }
                // The read-back shows the value the table now returns; a negative lookup is shown
                // as Errol.
                ATTVal = GetFREQAndPowerATT((UInt64)TXtestFreqVal, TXtestPowerVal, (byte)PowerModuleNum.SelectedIndex);
                if (ATTVal < 0)
                {
                    TXtestATT.Text = "Errol";
                }
                else
                {
                    TXtestATT.Text = ATTVal.ToString("F2");
                }
                    
            }
            catch(Exception)
            {
                MessageBox.Show("错误", "示例科技");
            }
        }

        /// <summary>
        /// Drives the module to the test frequency and power and refreshes the panel. The table
        /// attenuation goes into TXtestATT and the loss into TestSpecLoss. With auto refresh on and
        /// an analyser connected, it also shows the marker frequency, the marker power and the
        /// power plus loss. It runs on the UI thread, including its 100 ms pause.
        /// </summary>
        private void SetTXtestFreq()
        {
            float Lossval = 0;
            StringBuilder COM = new StringBuilder(Convert.ToString(com_chose.SelectedItem));
            float ATTVal = 0;
            // Shows the table attenuation for the test point, replacing whatever was typed in
            // TXtestATT.
            ATTVal = GetFREQAndPowerATT((UInt64)TXtestFreqVal, TXtestPowerVal, (byte)PowerModuleNum.SelectedIndex);
            if (ATTVal < 0)
            {
                TXtestATT.Text = "Errol";
            }
            else
            {
                TXtestATT.Text = ATTVal.ToString("F2");
            }
            Lossval = GetLossVal((UInt64)TXtestFreqVal);
            TestSpecLoss.Content = Lossval.ToString();
            // Power is sent as a float here, whereas calibration sends an integer power.
            SetFREQAndPower(COM, (UInt64)TXtestFreqVal, TXtestPowerVal, (byte)PowerModuleNum.SelectedIndex);
            if(IsAutoFresh == true)
            {

                // When no analyser is connected, this call only creates a connection; readings
                // appear on the next change.
                if (spectrum == null || spectrum.ConnectState == false)
                {
                    spectrum = new Spectrum(Spectrum_IP.Text.Trim(), Spectrum_Port.Text.Trim());
                }
                else
                {
                    spectrum.SetCenterFreq(TXtestFreqVal);
                    // Forces a reference level of 10 before measuring, the same level calibration
                    // returns to after each segment.
                    if (spectrum.GetRefLevel() != 10)
                    {
                        spectrum.SetRefLevel(10);
                    }
                    Thread.Sleep(100);
                    spectrum.PeakerSet();
                    TestSpecFreq.Content = spectrum.GetMarker1Freq().ToString("F6");
                    float SpecPower =(float)spectrum.GetMarker1Power();
                    TestSpecPower.Content = SpecPower.ToString("F2");
                    // Adds the loss to the measured power: -12.3 with a loss of 2.1 shows roughly
                    // -10.2.
                    TestSpecACTPower.Content = (SpecPower + Lossval).ToString();
                }
            }
        }
        /// <summary>
        /// Commits the test frequency within 200 MHz to 40 GHz and immediately drives the module to
        /// it.
        /// </summary>
        private void TXtestFreq_LostFocus(object sender, RoutedEventArgs e)
        {
            if (GetTXtestFreq() >= 200000000 && GetTXtestFreq() <= 40000000000)
            {
                TXtestFreqVal = GetTXtestFreq();
                RefresTXtestFreqDisplay();
                SetTXtestFreq();
            }
            else
            {
                MessageBox.Show("Please ensure frequency  input is correction", "Input Errol");
            }
        }
        /// <summary>
        /// Each accepted arrow or Enter press sends the new frequency to the module through
        /// SetTXtestFreq.
        /// </summary>
        private void TXtestFreq_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (GetTXtestFreq() == 0)
            {
                return;
            }
            if (e.Key == Key.Up)
            {
                // From 1 GHz with the default step, Up drives the module to 2 GHz.
                if (GetTXtestFreq() + TXtestFreqValStep <= 40000000000)
                {
                    TXtestFreqVal = TXtestFreqValStep + GetTXtestFreq();
                    RefresTXtestFreqDisplay();
                    SetTXtestFreq();
                }
                else
                {
                    MessageBox.Show("can not Increase frequency,try change frequency step", "Warning");
                }
            }
            if (e.Key == Key.Down)
            {
                if (GetTXtestFreq() - TXtestFreqValStep >= 200000000)
                {
                    TXtestFreqVal = GetTXtestFreq() - TXtestFreqValStep;
                    RefresTXtestFreqDisplay();
                    SetTXtestFreq();
                }
                else
                {
                    MessageBox.Show("can not Decrease frequency,try change frequency step", "Warning");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (GetTXtestFreq() >= 200000000 && GetTXtestFreq() <= 40000000000)
                {
                    TXtestFreqVal = GetTXtestFreq();
                    RefresTXtestFreqDisplay();
                    SetTXtestFreq();
                }
                else
                {
                    MessageBox.Show("input frequency is out of range");
                }
            }
        }
        /// <summary>
        /// Wheel stepping for the test frequency; every accepted notch drives the module.
        /// </summary>
        private void TXtestFreq_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((GetTXtestFreq() + TXtestFreqValStep * (e.Delta / 120) <= 40000000000) && (GetTXtestFreq() + TXtestFreqValStep * (e.Delta / 120) >= 200000000))
            {
                TXtestFreqVal = GetTXtestFreq() + TXtestFreqValStep * (e.Delta / 120);
                RefresTXtestFreqDisplay();
                SetTXtestFreq();
            }
        }

        /// <summary>
        /// A committed test power goes straight to the module through SetTXtestFreq.
        /// </summary>
        private void Set_TXtestPowerVal()
        {
            SetTXtestFreq();
        }
        private void TXtestPower_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;
        }
        /// <summary>
        /// Parses the test power with an optional minus, returning -100 for bad text.
        /// </summary>
        private float Get_TXtestPowerVal()
        {
            Regex PatternMatch = new Regex(@"^(-)?(\d)+(\.)?(\d)*$");
            if (!PatternMatch.IsMatch(TXtestPower.Text.Trim()))
            {
                MessageBox.Show("检测到非法输入");
                return -100;
            }
            else
                return Convert.ToSingle(TXtestPower.Text.Trim());
        }
        /// <summary>
        /// Accepts a test power between -70 and 20, then drives the module.
        /// </summary>
        private void TXtestPower_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Get_TXtestPowerVal() >= -70 && Get_TXtestPowerVal() <= 20)
            {
                TXtestPowerVal = Get_TXtestPowerVal();
                TXtestPower.Text = TXtestPowerVal.ToString();
                Set_TXtestPowerVal();
            }
            else
            {
                MessageBox.Show("数据范围不正确,请重新输入");
            }
        }
        /// <summary>
        /// From 0 with a step of 1, one notch up gives 1, which is sent at once.
        /// </summary>
        private void TXtestPower_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((Get_TXtestPowerVal() + TXtestPowerStepVal * (e.Delta / 120) <= 20) && (Get_TXtestPowerVal() + TXtestPowerStepVal * (e.Delta / 120) >= -70))
            {
                TXtestPowerVal = Get_TXtestPowerVal() + TXtestPowerStepVal * (e.Delta / 120);
                TXtestPower.Text = TXtestPowerVal.ToString();
                Set_TXtestPowerVal();
            }
        }
        /// <summary>
        /// Key handling for test power; each accepted change drives the module.
        /// </summary>
        private void TXtestPower_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Get_TXtestPowerVal() == -100)
            {
                return;
            }
            if (e.Key == Key.Up)
            {
                if (Get_TXtestPowerVal() + TXtestPowerStepVal <= 20)
                {
                    TXtestPowerVal = TXtestPowerStepVal + Get_TXtestPowerVal();
                    TXtestPower.Text = TXtestPowerVal.ToString();
                    Set_TXtestPowerVal();
                }
                else
                {
                    MessageBox.Show("无法增加");
                }
            }
            if (e.Key == Key.Down)
            {
                if (Get_TXtestPowerVal() - TXtestPowerStepVal >= -70)
                {
                    TXtestPowerVal = Get_TXtestPowerVal() - TXtestPowerStepVal;
                    TXtestPower.Text = TXtestPowerVal.ToString();
                    Set_TXtestPowerVal();
                }
                else
                {
                    MessageBox.Show("无法减小");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (Get_TXtestPowerVal() >= -70 && Get_TXtestPowerVal() <= 20)
                {
                    TXtestPowerVal = Get_TXtestPowerVal();
                    TXtestPower.Text = TXtestPowerVal.ToString();
                    Set_TXtestPowerVal();
                }
                else
                {
                    MessageBox.Show("数据范围不正确,请重新输入");
                }
            }
        }
        /// <summary>
        /// Increment dialog for the test power box, accepting 0 to 70.
        /// </summary>
        private void TXtestPower_step_Set()
        {
            inputbox inputbox = new inputbox();
            inputbox.messageinfo = "输入功率步进";
            inputbox.defaultval = TXtestPowerStepVal.ToString();
            while (true)
            {
                inputbox.ShowDialog();
                string strstep = inputbox.val;
                if (strstep != null)
                {
                    Regex PatternMatch = new Regex(@"^(\d)+(\.)?(\d)*$");
                    if (!PatternMatch.IsMatch(strstep.Trim()))
                    {
                        MessageBox.Show("检测到非法输入,请重新输入");
                    }
                    else
                    {
                        float StepVal = 0;
                        StepVal = Convert.ToSingle(strstep.Trim());
                        if (StepVal >= 0 && StepVal <= 70)
                        {
                            TXtestPowerStepVal = StepVal;
                            break;
                        }
                        else
                        {
                            MessageBox.Show("检测到非法输入,请重新输入");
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
        /// Committing an ATT value calls SetTXtestFreq, which rewrites TXtestATT with the table
        /// value for the current frequency and power. The typed value is written to the table only
        /// by TXSETATT_Click.
        /// </summary>
        private void Set_TXtestATTVal()
        {
            SetTXtestFreq();
        }
        private void TXtestATT_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;
        }
        /// <summary>
        /// Parses the ATT box with an optional minus; bad text such as Errol shows a message and
        /// yields -100.
        /// </summary>
        private float Get_TXtestATTVal()
        {
            Regex PatternMatch = new Regex(@"^(-)?(\d)+(\.)?(\d)*$");
            if (!PatternMatch.IsMatch(TXtestATT.Text.Trim()))
            {
                MessageBox.Show("检测到非法输入");
                return -100;
            }
            else
                return Convert.ToSingle(TXtestATT.Text.Trim());
        }
        /// <summary>
        /// The ATT box accepts -70 to 20, the same range as the power boxes.
        /// </summary>
        private void TXtestATT_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Get_TXtestATTVal() >= -70 && Get_TXtestATTVal() <= 20)
            {
                TXtestATTVal = Get_TXtestATTVal();
                TXtestATT.Text = TXtestATTVal.ToString();
                Set_TXtestATTVal();
            }
            else
            {
                MessageBox.Show("数据范围不正确,请重新输入");
            }
        }
        /// <summary>
        /// From 2 with a step of 0.5, one notch up gives 2.5, after which SetTXtestFreq replaces
        /// the text with the table value.
        /// </summary>
        private void TXtestATT_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((Get_TXtestATTVal() + TXtestATTStepVal * (e.Delta / 120) <= 20) && (Get_TXtestATTVal() + TXtestATTStepVal * (e.Delta / 120) >= -70))
            {
                TXtestATTVal = Get_TXtestATTVal() + TXtestATTStepVal * (e.Delta / 120);
                TXtestATT.Text = TXtestATTVal.ToString();
                Set_TXtestATTVal();
            }
        }
        /// <summary>
        /// Key handling for the ATT box; -100 from the parser skips everything.
        /// </summary>
        private void TXtestATT_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Get_TXtestATTVal() == -100)
            {
                return;
            }
            if (e.Key == Key.Up)
            {
                if (Get_TXtestATTVal() + TXtestATTStepVal <= 20)
                {
                    TXtestATTVal = TXtestATTStepVal + Get_TXtestATTVal();
                    TXtestATT.Text = TXtestATTVal.ToString();
                    Set_TXtestATTVal();
                }
                else
                {
                    MessageBox.Show("无法增加");
                }
            }
            if (e.Key == Key.Down)
            {
                if (Get_TXtestATTVal() - TXtestATTStepVal >= -70)
                {
                    TXtestATTVal = Get_TXtestATTVal() - TXtestATTStepVal;
                    TXtestATT.Text = TXtestATTVal.ToString();
                    Set_TXtestATTVal();
                }
                else
                {
                    MessageBox.Show("无法减小");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (Get_TXtestATTVal() >= -70 && Get_TXtestATTVal() <= 20)
                {
                    TXtestATTVal = Get_TXtestATTVal();
                    TXtestATT.Text = TXtestATTVal.ToString();
                    Set_TXtestATTVal();
                }
                else
                {
                    MessageBox.Show("数据范围不正确,请重新输入");
                }
            }
        }
        /// <summary>
        /// Increment dialog for the ATT box, accepting 0 to 70.
        /// </summary>
        private void TXtestATT_step_Set()
        {
            inputbox inputbox = new inputbox();
            inputbox.messageinfo = "输入功率步进";
            inputbox.defaultval = TXtestATTStepVal.ToString();
            while (true)
            {
                inputbox.ShowDialog();
                string strstep = inputbox.val;
                if (strstep != null)
                {
                    Regex PatternMatch = new Regex(@"^(\d)+(\.)?(\d)*$");
                    if (!PatternMatch.IsMatch(strstep.Trim()))
                    {
                        MessageBox.Show("检测到非法输入,请重新输入");
                    }
                    else
                    {
                        float StepVal = 0;
                        StepVal = Convert.ToSingle(strstep.Trim());
                        if (StepVal >= 0 && StepVal <= 70)
                        {
                            TXtestATTStepVal = StepVal;
                            break;
                        }
                        else
                        {
                            MessageBox.Show("检测到非法输入,请重新输入");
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
        /// Marks the RX test frequency box as the shared menu's target.
        /// </summary>
        private void RXtestFreq_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;
        }
        /// <summary>
        /// Step dialog for the RX test frequency in RXtest_FRQUnit.
        /// </summary>
        private void RXSetRXtestFreqstep()
        {
            inputbox inputbox = new inputbox();
            switch (RXtest_FRQUnit)
            {
                case FREQUNIT.Hz:
                    inputbox.messageinfo = "请输入频率步进：HZ";
                    inputbox.defaultval = RXtestFreqValStep.ToString();
                    break;
                case FREQUNIT.KHz:
                    inputbox.messageinfo = "请输入频率步进：KHZ";
                    inputbox.defaultval = (RXtestFreqValStep / 1000).ToString();
                    break;
                case FREQUNIT.MHz:
                    inputbox.messageinfo = "请输入频率步进：MHZ";
                    inputbox.defaultval = (RXtestFreqValStep / 1000000).ToString();
                    break;
                case FREQUNIT.GHz:
                    inputbox.messageinfo = "请输入频率步进：GHZ";
                    inputbox.defaultval = (RXtestFreqValStep / 1000000000).ToString();
                    break;
            }
            while (true)
            {
                inputbox.ShowDialog();
                string strstep = inputbox.val;
                if (strstep != null)
                {
                    Regex PatternMatch = new Regex(@"^\d+\.?\d*$");
                    if (!PatternMatch.IsMatch(strstep.Trim()))
                    {
                        MessageBox.Show("Please try again", "Errol");
                    }
                    else
                    {
                        double StepVal = 0;
                        // In GHz, "0.1" becomes 100,000,000 Hz.
                        switch (RXtest_FRQUnit)
                        {
                            case FREQUNIT.Hz:
                                StepVal = Convert.ToDouble(strstep.Trim());
                                break;
                            case FREQUNIT.KHz:
                                StepVal = Convert.ToDouble(strstep.Trim()) * 1000;
                                break;
                            case FREQUNIT.MHz:
                                StepVal = Convert.ToDouble(strstep.Trim()) * 1000000;
                                break;
                            case FREQUNIT.GHz:
                                StepVal = Convert.ToDouble(strstep.Trim()) * 1000000000;
                                break;
                        }
                        if (StepVal >= 0.1 && StepVal <= 40000000000)
                        {
                            RXtestFreqValStep = StepVal;
                            break;
                        }
                        else
                        {
                            MessageBox.Show("Please try again", "Errol");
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
        /// Unit change for the RX test box redraws only.
        /// </summary>
        private void RXtestFreqMenuItem_Hz_Click(object sender, RoutedEventArgs e)
        {
            RXtest_FRQUnit = FREQUNIT.Hz;
            RXtestFreq_Unit.Header = "Hz";
            RefresRXtestFreqDisplay();
        }
        private void RXtestFreqMenuItem_KHz_Click(object sender, RoutedEventArgs e)
        {
            RXtest_FRQUnit = FREQUNIT.KHz;
            RXtestFreq_Unit.Header = "KHz";
            RefresRXtestFreqDisplay();
        }
        private void RXtestFreqMenuItem_MHz_Click(object sender, RoutedEventArgs e)
        {
            RXtest_FRQUnit = FREQUNIT.MHz;
            RXtestFreq_Unit.Header = "MHz";
            RefresRXtestFreqDisplay();
        }
        private void RXtestFreqMenuItem_GHz_Click(object sender, RoutedEventArgs e)
        {
            RXtest_FRQUnit = FREQUNIT.GHz;
            RXtestFreq_Unit.Header = "GHz";
            RefresRXtestFreqDisplay();
        }
        /// <summary>
        /// Shows RXtestFreqVal in the chosen unit; the default reads 1000 in MHz.
        /// </summary>
        private void RefresRXtestFreqDisplay()
        {
            switch (RXtest_FRQUnit)
            {
                case FREQUNIT.Hz:
                    RXtestFreq.Text = RXtestFreqVal.ToString();
                    break;
                case FREQUNIT.KHz:
                    RXtestFreq.Text = (RXtestFreqVal / (1000)).ToString();
                    break;
                case FREQUNIT.MHz:
                    RXtestFreq.Text = (RXtestFreqVal / (1000000)).ToString();
                    break;
                case FREQUNIT.GHz:
                    RXtestFreq.Text = (RXtestFreqVal / (1000000000)).ToString();
                    break;
            }
        }
        /// <summary>
        /// Returns the RX test frequency in Hz, or 0 with a message for bad text.
        /// </summary>
        public double GetRXtestFreq()
        {
            Regex PatternMatch = new Regex(@"^(\d)+(\.)?(\d)*$");
            if (!PatternMatch.IsMatch(RXtestFreq.Text.Trim()))
            {
                MessageBox.Show("Please ensure frequency  input is correction", "Input Errol");
                return 0;
            }
            else
            {
                double input_val;
                try
                {
                    input_val = Convert.ToDouble(RXtestFreq.Text.Trim());
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.ToString(), "Input Errol");
                    return 0;
                }
                switch (RXtest_FRQUnit)
                {
                    case FREQUNIT.Hz:
                        return input_val;
                    case FREQUNIT.KHz:
                        return input_val * 1000;
                    case FREQUNIT.MHz:
                        return input_val * 1000000;
                    case FREQUNIT.GHz:
                        return input_val * 1000000000;
                }
                return 0;
            }
        }
        /// <summary>
        /// Records the port index when an RX test value is committed.
        /// </summary>
        private void SetRXtestFreq()
        {
            StringBuilder COM = new StringBuilder(Convert.ToString(com_chose.SelectedItem));
            lastindex = com_chose.SelectedIndex;
        }
        /// <summary>
        /// Commits the RX test frequency within 200 MHz to 40 GHz.
        /// </summary>
        private void RXtestFreq_LostFocus(object sender, RoutedEventArgs e)
        {
            if (GetRXtestFreq() >= 200000000 && GetRXtestFreq() <= 40000000000)
            {
                RXtestFreqVal = GetRXtestFreq();
                RefresRXtestFreqDisplay();
                SetRXtestFreq();
            }
            else
            {
                MessageBox.Show("Please ensure frequency  input is correction", "Input Errol");
            }
        }
        /// <summary>
        /// Arrow and Enter handling for the RX test frequency.
        /// </summary>
        private void RXtestFreq_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (GetRXtestFreq() == 0)
            {
                return;
            }
            if (e.Key == Key.Up)
            {
                if (GetRXtestFreq() + RXtestFreqValStep <= 40000000000)
                {
                    RXtestFreqVal = RXtestFreqValStep + GetRXtestFreq();
                    RefresRXtestFreqDisplay();
                    SetRXtestFreq();
                }
                else
                {
                    MessageBox.Show("can not Increase frequency,try change frequency step", "Warning");
                }
            }
            if (e.Key == Key.Down)
            {
                // From 500 MHz with a 1 GHz step the result would be negative, so Down is refused.
                if (GetRXtestFreq() - RXtestFreqValStep >= 200000000)
                {
                    RXtestFreqVal = GetRXtestFreq() - RXtestFreqValStep;
                    RefresRXtestFreqDisplay();
                    SetRXtestFreq();
                }
                else
                {
                    MessageBox.Show("can not Decrease frequency,try change frequency step", "Warning");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (GetRXtestFreq() >= 200000000 && GetRXtestFreq() <= 40000000000)
                {
                    RXtestFreqVal = GetRXtestFreq();
                    RefresRXtestFreqDisplay();
                    SetRXtestFreq();
                }
                else
                {
                    MessageBox.Show("input frequency is out of range");
                }
            }
        }
        /// <summary>
        /// Wheel stepping for the RX test frequency.
        /// </summary>
        private void RXtestFreq_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((GetRXtestFreq() + RXtestFreqValStep * (e.Delta / 120) <= 40000000000) && (GetRXtestFreq() + RXtestFreqValStep * (e.Delta / 120) >= 200000000))
            {
                RXtestFreqVal = GetRXtestFreq() + RXtestFreqValStep * (e.Delta / 120);
                RefresRXtestFreqDisplay();
                SetRXtestFreq();
            }
        }

        /// <summary>
        /// Committing an RX test power records the port index.
        /// </summary>
        private void Set_RXtestPowerVal()
        {
            SetRXtestFreq();
        }
        private void RXtestPower_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as TextBox;
        }
        /// <summary>
        /// Parses the RX test power, returning -100 for bad text.
        /// </summary>
        private float Get_RXtestPowerVal()
        {
            Regex PatternMatch = new Regex(@"^(-)?(\d)+(\.)?(\d)*$");
            if (!PatternMatch.IsMatch(RXtestPower.Text.Trim()))
            {
                MessageBox.Show("检测到非法输入");
                return -100;
            }
            else
                return Convert.ToSingle(RXtestPower.Text.Trim());
        }
        /// <summary>
        /// Stores the RX test power within -70 to 20.
        /// </summary>
        private void RXtestPower_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Get_RXtestPowerVal() >= -70 && Get_RXtestPowerVal() <= 20)
            {
                RXtestPowerVal = Get_RXtestPowerVal();
                RXtestPower.Text = RXtestPowerVal.ToString();
                Set_RXtestPowerVal();
            }
            else
            {
                MessageBox.Show("数据范围不正确,请重新输入");
            }
        }
        /// <summary>
        /// From -70 with a step of 1, one notch down would give -71 and is dropped.
        /// </summary>
        private void RXtestPower_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((Get_RXtestPowerVal() + RXtestPowerStepVal * (e.Delta / 120) <= 20) && (Get_RXtestPowerVal() + RXtestPowerStepVal * (e.Delta / 120) >= -70))
            {
                RXtestPowerVal = Get_RXtestPowerVal() + RXtestPowerStepVal * (e.Delta / 120);
                RXtestPower.Text = RXtestPowerVal.ToString();
                Set_RXtestPowerVal();
            }
        }
        /// <summary>
        /// Key handling for RX test power.
        /// </summary>
        private void RXtestPower_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Get_RXtestPowerVal() == -100)
            {
                return;
            }
            if (e.Key == Key.Up)
            {
                if (Get_RXtestPowerVal() + RXtestPowerStepVal <= 20)
                {
                    RXtestPowerVal = RXtestPowerStepVal + Get_RXtestPowerVal();
                    RXtestPower.Text = RXtestPowerVal.ToString();
                    Set_RXtestPowerVal();
                }
                else
                {
                    MessageBox.Show("无法增加");
                }
            }
            if (e.Key == Key.Down)
            {
                if (Get_RXtestPowerVal() - RXtestPowerStepVal >= -70)
                {
                    RXtestPowerVal = Get_RXtestPowerVal() - RXtestPowerStepVal;
                    RXtestPower.Text = RXtestPowerVal.ToString();
                    Set_RXtestPowerVal();
                }
                else
                {
                    MessageBox.Show("无法减小");
                }
            }
            if (e.Key == Key.Enter)
            {
                if (Get_RXtestPowerVal() >= -70 && Get_RXtestPowerVal() <= 20)
                {
                    RXtestPowerVal = Get_RXtestPowerVal();
                    RXtestPower.Text = RXtestPowerVal.ToString();
                    Set_RXtestPowerVal();
                }
                else
                {
                    MessageBox.Show("数据范围不正确,请重新输入");
                }
            }
        }
        /// <summary>
        /// Increment dialog for the RX test power box, accepting 0 to 70; a null dialog result
        /// leaves the increment as it was.
        /// </summary>
        private void RXtestPower_step_Set()
        {
            inputbox inputbox = new inputbox();
            inputbox.messageinfo = "输入功率步进";
            inputbox.defaultval = RXtestPowerStepVal.ToString();
            while (true)
            {
                inputbox.ShowDialog();
                string strstep = inputbox.val;
                if (strstep != null)
                {
                    Regex PatternMatch = new Regex(@"^(\d)+(\.)?(\d)*$");
                    if (!PatternMatch.IsMatch(strstep.Trim()))
                    {
                        MessageBox.Show("检测到非法输入,请重新输入");
                    }
                    else
                    {
                        float StepVal = 0;
                        StepVal = Convert.ToSingle(strstep.Trim());
                        if (StepVal >= 0 && StepVal <= 70)
                        {
                            RXtestPowerStepVal = StepVal;
                            break;
                        }
                        else
                        {
                            MessageBox.Show("检测到非法输入,请重新输入");
                        }
                    }
                }
                else
                {
                    break;
                }
            }
        }
    }
}
