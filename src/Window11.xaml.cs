/*
 * Drives a transmit chain and a receive chain through native calls in SMInterface.dll. Each call
 * names the serial port picked in com_chose. Transmit frequency, power and three attenuators, and
 * receive frequency, power and one attenuator, are edited in text boxes by typing, arrow keys,
 * Enter, focus loss or the mouse wheel. Each accepted value is range-checked, stored in its field,
 * written back to its box, and then the whole transmit or receive setting is resent in one native
 * call. Frequencies are held in Hz and shown in a chosen unit. A switch byte from check boxes, a
 * receive span and a calibration file go out through other native calls, and ErrHandle turns
 * negative return codes into lines in Info.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;
using System.IO.Ports;
using System.Windows.Threading;
using System.Management;

namespace freqset
{
    public partial class Window11 : Window
    {
        //功能
        [DllImport("SMInterface.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern SByte SourceCtr(StringBuilder COM, Byte SWData);
        /// <summary>
        /// The _N variant takes an extra module number, which callers take from
        /// PowerModuleNum.SelectedIndex. The switch byte is sent whole each time, so the native
        /// side receives every switch state at once rather than the one that changed. Like every
        /// import here, it returns a signed byte where the negative codes listed in ErrHandle
        /// report failure.
        /// </summary>
        [DllImport("SMInterface.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern SByte SourceCtr_N(StringBuilder COM, Byte SWData, Byte Num);

        /// <summary>
        /// Receive settings: frequency in whole Hz, power as an integer, one attenuator value, and
        /// for the _N form a module number. RXCHsetCenterFreq_FREQATTL fills these from the RX
        /// fields.
        /// </summary>
        [DllImport("SMInterface.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern SByte SetRXFreq_Power(StringBuilder COM, UInt64 FREQ, Int32 Power, float ATT);
        [DllImport("SMInterface.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern SByte SetRXFreq_Power_N(StringBuilder COM, UInt64 FREQ, Int32 Power, float ATT, Byte Num);


        /// <summary>
        /// Transmit settings: frequency in whole Hz, integer power and three attenuator values,
        /// plus a module number for the _N form. CHsetCenterFreq_FREQATTL fills these from the CH,
        /// MYPower and ATT1–ATT3 fields.
        /// </summary>
        [DllImport("SMInterface.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern SByte SetFreq_Power(StringBuilder COM, UInt64 Freq, Int32 Power, float ATT1, float ATT2, float ATT3);
        [DllImport("SMInterface.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern SByte SetFreq_Power_N(StringBuilder COM, UInt64 Freq, Int32 Power, float ATT1, float ATT2, float ATT3, Byte Num);


        /// <summary>
        /// Power on/off entry points taking a port name and, for some forms, a module number; no
        /// handler in this window calls them.
        /// </summary>
        [DllImport("SMInterface.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern SByte SETPOWEROFF(StringBuilder COM);
        [DllImport("SMInterface.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern SByte SETPOWEROFF_N(StringBuilder COM,Byte Num);
        [DllImport("SMInterface.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern SByte SETPOWERON_N(StringBuilder COM);

        /// <summary>
        /// Takes the full path of a calibration file chosen in OpenFile_Click; a negative result is
        /// shown as a load failure.
        /// </summary>
        [DllImport("SMInterface.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern SByte CalibrationTCB_Init(StringBuilder path);

        /// <summary>
        /// Called from Window_Closing with the selected port name before the managed SerialPort is
        /// closed.
        /// </summary>
        [DllImport("SMInterface.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern SByte CloseCOM(StringBuilder COM);

        /// <summary>
        /// Span takes a 1-based value: callers pass the SpanSet index plus one.
        /// SpanSet_SelectionChanged uses the plain form, while the receive setter uses the _N form
        /// with the RX module number.
        /// </summary>
        [DllImport("SMInterface.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern SByte SETRXSPAN(StringBuilder COM, Byte Span);
        [DllImport("SMInterface.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern SByte SETRXSPAN_N(StringBuilder COM, Byte Span, Byte Num);

        private String DLLPath = System.Environment.CurrentDirectory;
        /// <summary>
        /// One menu instance is shared by all eight editable boxes. The box it acts on is whatever
        /// the textBox field holds, and each box's PreviewMouseRightButtonDown handler sets that
        /// field.
        /// </summary>
        private ContextMenu contextMenu = new ContextMenu();
        private ContextMenu contextMenusp1 = new ContextMenu();
        private MenuItem menuItemcopy = new MenuItem();
        private MenuItem menuItemCut = new MenuItem();
        private MenuItem menuItemPaste = new MenuItem();
        private MenuItem menuItemStep = new MenuItem();

        //和此交互相关的输入框
        private TextBox textBox;

        //*****                      ************
        //***** Common variable init ************
        //*****                      ************
        private SerialPort com = new SerialPort();
        /// <summary>
        /// Index in com_chose of the port last used or selected. com_init and com_chose_MouseLeave
        /// restore it, so a rebuilt or changed list falls back to this port.
        /// </summary>
        private int lastindex = 0;
        /// <summary>
        /// Holds the calibration file path after a dialog OK and is reset to null on cancel,
        /// whether or not the native load succeeded.
        /// </summary>
        private String FilePath = null;

        /// <summary>
        /// Order matters: InitializeComponent must run first because InitMenuContext looks up a
        /// XAML style and assigns menus to named boxes, and com_init fills the com_chose combo box.
        /// </summary>
        public Window11()
        {
            InitializeComponent();
            InitMenuContext();
            com_init();
            // Attaching here, after InitializeComponent, means a selection set while the XAML
            // loads does not send a span command.
            SpanSet.SelectionChanged += SpanSet_SelectionChanged;
        }
        //设置右键菜单
        private void InitMenuContext()
        {
            // The style is looked up once and applied to all four items. Each item gets the same
            // white-on-dark brushes, zero margins and a 20-point font.
            Style style = this.FindResource("MenuItemControlTemplate1") as Style;
            contextMenu.Margin = new Thickness(0);
            contextMenu.BorderThickness = new Thickness(0);
            contextMenu.Padding = new Thickness(0);

            menuItemCut.Margin = new Thickness(0);
            menuItemCut.BorderThickness = new Thickness(0);
            menuItemCut.Padding = new Thickness(0);
            menuItemCut.IsCheckable = false;
            menuItemCut.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            menuItemCut.Background = new SolidColorBrush(Color.FromRgb(51, 51, 51));
            menuItemCut.FontSize = 20;

            menuItemCut.Style = style;
            menuItemCut.Header = "剪切       CTRL+X";
            contextMenu.Items.Add(menuItemCut);
            menuItemCut.Click += MenuItemCut_Click;

            menuItemcopy.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            menuItemcopy.Background = new SolidColorBrush(Color.FromRgb(51, 51, 51));
            menuItemcopy.FontSize = 20;
            menuItemcopy.Margin = new Thickness(0);
            menuItemcopy.BorderThickness = new Thickness(0);
            menuItemcopy.Padding = new Thickness(0);
            menuItemcopy.IsCheckable = false;

            menuItemcopy.Style = style;
            menuItemcopy.Header = "复制     CTRL+C";
            contextMenu.Items.Add(menuItemcopy);
            menuItemcopy.Click += MenuItemcopy_Click;

            menuItemPaste.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            menuItemPaste.Background = new SolidColorBrush(Color.FromRgb(51, 51, 51));
            menuItemPaste.FontSize = 20;
            menuItemPaste.Margin = new Thickness(0);
            menuItemPaste.BorderThickness = new Thickness(0);
            menuItemPaste.Padding = new Thickness(0);
            menuItemPaste.IsCheckable = false;

            menuItemPaste.Style = style;
            menuItemPaste.Header = "粘贴    CTRL+V";
            contextMenu.Items.Add(menuItemPaste);
            menuItemPaste.Click += MenuItemPaste_Click;

            menuItemStep.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            menuItemStep.Background = new SolidColorBrush(Color.FromRgb(51, 51, 51));
            menuItemStep.FontSize = 20;
            menuItemStep.Margin = new Thickness(0);
            menuItemStep.BorderThickness = new Thickness(0);
            menuItemStep.Padding = new Thickness(0);
            menuItemStep.IsCheckable = false;

            menuItemStep.Style = style;
            menuItemStep.Header = "步进设置";
            contextMenu.Items.Add(menuItemStep);
            menuItemStep.Click += MenuItemStep_Click;

            // Eight boxes share this menu. Its items read the textBox field, so it works on the
            // box most recently right-clicked.
            MYPower_Ctr.ContextMenu = contextMenu;
            CHfrequency.ContextMenu = contextMenu;
            ATT1.ContextMenu = contextMenu;
            ATT2.ContextMenu = contextMenu;
            ATT3.ContextMenu = contextMenu;
            RXfrequency.ContextMenu = contextMenu;
            RXPower_Ctr.ContextMenu = contextMenu;
            ATT.ContextMenu = contextMenu;
        }
        /// <summary>
        /// Maps the Tag of the last right-clicked box to its step dialog. Tag 1 is transmit
        /// frequency, 2 transmit power, 3–5 the three transmit attenuators, 6 receive frequency, 7
        /// receive power and 8 the receive attenuator. Tag 0 or any other number gives the "step
        /// not supported" message.
        /// </summary>
        private void MenuItemStep_Click(object sender, RoutedEventArgs e)
        {
            // Tag is parsed as a 16-bit integer, so it must be set to numeric text such as "3" on
            // each box.
            switch (Convert.ToInt16(textBox.Tag.ToString()))
            {
                case 0:
                    MessageBox.Show("这个框框不支持改变步进哦！");
                    break;
                case 1:
                    CHsetfrequencystep();
                    break;
                case 2:
                    MYPower_Ctr_step_Set();
                    break;
                case 3:
                    ATT1_Ctr_step_Set();
                    break;
                case 4:
                    ATT2_Ctr_step_Set();
                    break;

                case 5:
                    ATT3_Ctr_step_Set();
                    break;

                case 6:
                    RXCHsetfrequencystep();
                    break;

                case 7:
                    RXMYPower_Ctr_step_Set();
                    break;
                case 8:
                    ATT_Ctr_step_Set();
                    break;
                default:
                    MessageBox.Show("这个框框不支持改变步进哦！");
                    break;

            }
        }
        /// <summary>
        /// Pastes at the caret without replacing any selection. For example, with text "100", caret
        /// at 1 and clipboard "5", the result is "1500" and the caret moves to 2, just after the
        /// inserted text.
        /// </summary>
        private void MenuItemPaste_Click(object sender, RoutedEventArgs e)
        {

            String strTmp = textBox.Text;
            int iIndex = textBox.SelectionStart;
            String strCurrten = System.Windows.Clipboard.GetText();
            // Replacing Text resets the caret, which is why the position is saved beforehand and
            // set again on the next line.
            textBox.Text = strTmp.Insert(iIndex, strCurrten);
            textBox.SelectionStart = iIndex + strCurrten.Length;
        }
        /// <summary>
        /// Copies only when something is selected; an empty selection leaves the clipboard as it
        /// was.
        /// </summary>
        private void MenuItemcopy_Click(object sender, RoutedEventArgs e)
        {
            if (textBox.SelectedText.Length != 0)
            {
                Clipboard.SetDataObject(textBox.SelectedText);
            }
        }
        /// <summary>
        /// Cut is copy followed by removal of the selected range. The caret is put back where the
        /// selection began.
        /// </summary>
        private void MenuItemCut_Click(object sender, RoutedEventArgs e)
        {
            if (textBox.SelectedText.Length != 0)
            {
                Clipboard.SetDataObject(textBox.SelectedText);
                int iStart = textBox.SelectionStart;
                // For example, "12345" with "34" selected (start 2) becomes "125", and the caret
                // is set to 2.
                textBox.Text = textBox.Text.Remove(iStart, textBox.SelectedText.Length);
                textBox.SelectionStart = iStart;
            }
        }
        //*****                   ************
        //***** 串口相关函数的实现 ************
        //*****                   ************
        private bool com_init()
        {
            // Rebuilds the port list from the system each time. It returns false and leaves the
            // list empty when no ports exist.
            String[] list = System.IO.Ports.SerialPort.GetPortNames();

            com_chose.Items.Clear();
            // Clearing the items makes SelectedIndex -1. Com_chose_SelectionChanged ignores -1, so
            // lastindex keeps the previous choice through this rebuild.
            if (list.Length != 0)
            {
                foreach (String x in list)
                {
                    com_chose.Items.Add(x);
                }
                // The saved index is reselected only if it still exists. For example, with
                // lastindex 2 and only two ports now present, nothing is selected.
                if (list.Length > lastindex)
                {
                    com_chose.SelectedIndex = lastindex;
                }
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// The list is rebuilt on hover only while the managed port is closed, so ports do not
        /// change under an open connection.
        /// </summary>
        private void com_chose_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!com.IsOpen)
            {
                com_init();
            }
        }

        /// <summary>
        /// Forces the combo box back to lastindex. Because every real selection updates lastindex,
        /// this keeps the user's pick after a list rebuild, then shows whether any port is selected
        /// in ConInfo.
        /// </summary>
        private void com_chose_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            com_chose.SelectedIndex = lastindex;
            if (com_chose.SelectedIndex >= 0)
            {
                ConInfo.Content = "已选择端口";
                ConInfo.Foreground = new SolidColorBrush(Color.FromRgb(0, 191, 255));
            }
            else
            {
                ConInfo.Content = "未选择端口";
                ConInfo.Foreground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            }
        }

        /// <summary>
        /// Toggles the managed SerialPort. Connected opens it at 115200 baud, 8 data bits, no
        /// parity and one stop bit. The button text and colour show the state.
        /// </summary>
        private void com_conect_Click(object sender, RoutedEventArgs e)
        {
            if (com.IsOpen)
            {
                com.Close();
                com_conect.Content = "Connect";
                com_conect.Background = new SolidColorBrush(Color.FromRgb(51, 51, 51));

            }
            else
            {
                try
                {
                    //配置端口
                    com.PortName = com_chose.SelectedItem.ToString();
                    // If no port is selected, the SelectedItem.ToString() above throws. The catch
                    // below reports it and the port stays closed.
                    com.StopBits = StopBits.One;
                    com.BaudRate = 115200;
                    com.Parity = Parity.None;
                    com.DataBits = 8;
                    com.Open();
                    lastindex = com_chose.SelectedIndex;
                }
                catch (Exception error)
                {
                    MessageBox.Show("Errol:\r\n" + error.ToString(), "Errol");
                }
                // The port is checked again, so the button changes to "Connected" only when Open
                // really succeeded, not when the catch above ran.
                if (com.IsOpen)
                {
                    lastindex = com_chose.SelectedIndex;
                    com_conect.Content = "Connected";
                    com_conect.Background = new SolidColorBrush(Color.FromRgb(72, 118, 255));
                }
            }
        }
        //*****
        //***** 功能相关函数的实现
        //*****

        //*****
        //***** CAL 校准文件
        //*****

        private void OpenFile_Click(object sender, RoutedEventArgs e)
        {
            // Uses the Windows Forms file dialog, starting in the current directory. The chosen
            // path is handed to CalibrationTCB_Init, and CalInfo shows whether loading succeeded.
            System.Windows.Forms.OpenFileDialog Opendialog = new System.Windows.Forms.OpenFileDialog();
            Opendialog.InitialDirectory = Directory.GetCurrentDirectory();
            Opendialog.Filter = "所有文件| *.*|校准文件| *.Cal";
            Opendialog.RestoreDirectory = true;
            Opendialog.FilterIndex = 3;
            
            System.Windows.Forms.DialogResult judge = Opendialog.ShowDialog();
            if (judge == System.Windows.Forms.DialogResult.OK)
            {
                FilePath=Opendialog.FileName;
                StringBuilder str1 = new StringBuilder(FilePath);
                // Any negative return from the native loader is treated as a failed load; zero or
                // positive counts as success.
                if (CalibrationTCB_Init(str1) < 0)
                {
                    System.Windows.MessageBox.Show("校准文件加载错误", "Example Instruments Co.");
                    CalInfo.Content = "未加载校准文件";
                    CalInfo.Foreground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                }
                else
                {
                    CalInfo.Content = "已加载校准文件";
                    CalInfo.Foreground = new SolidColorBrush(Color.FromRgb(0, 191, 255));
                }
              
            }
            else
            {
                // On cancel the path is cleared, but CalInfo and any calibration already loaded on
                // the native side are left as they were.
                FilePath = null;
            }
        }
        //*****
        //*****   CHFREQUENCY
        //*****   
        private enum FREQUNIT
        {
            /// <summary>
            /// Display and input units for the frequency boxes. Stored frequencies and steps are
            /// always in Hz, and the unit only scales text: Hz ×1, KHz ×1000, MHz ×1e6, GHz ×1e9.
            /// </summary>
            Hz,
            KHz,
            MHz,
            GHz
        }
        /// <summary>
        /// Unit the CHfrequency box is read and written in; it starts at MHz, so the default 1e9 Hz
        /// shows as "1000".
        /// </summary>
        private FREQUNIT CHcurrten_FRQUnit = FREQUNIT.MHz;
        private double CHFrequency = 1e9;
        /// <summary>
        /// Step for arrow keys and the wheel, in Hz; the default moves by 1 GHz.
        /// </summary>
        private double CHFrequencyStep = 1e9;
        //菜单框点击右键响应
        private void CHfrequency_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Records which box the shared context menu will act on. The same handler pattern
            // appears for every editable box.
            textBox = sender as System.Windows.Controls.TextBox;
        }
        //设置菜单栏频率单位
        private void CHMenuItem_Click_4(object sender, RoutedEventArgs e)
        {
            // Unlike CHMenuItem_Hz_Click, these four handlers change only the unit field. They
            // leave the unit header and the shown text as they are, so later reads scale the
            // existing text by the new unit.
            CHcurrten_FRQUnit = FREQUNIT.Hz;
        }

        private void CHMenuItem_Click_5(object sender, RoutedEventArgs e)
        {
            CHcurrten_FRQUnit = FREQUNIT.KHz;
        }

        private void CHMenuItem_Click_6(object sender, RoutedEventArgs e)
        {
            CHcurrten_FRQUnit = FREQUNIT.MHz;
        }

        private void CHMenuItem_Click_7(object sender, RoutedEventArgs e)
        {
            CHcurrten_FRQUnit = FREQUNIT.GHz;
        }
        //设置频率步进
        private void CHsetfrequencystep()
        {
            // The prompt and default are given in the current display unit. For example, a 1e9 Hz
            // step shows as "1000" in MHz or "1" in GHz.
            inputbox window = new inputbox();
            switch (CHcurrten_FRQUnit)
            { 
                case FREQUNIT.Hz:
                    window.messageinfo = "请输入频率步进：HZ";
                    window.defaultval = CHFrequencyStep.ToString();
                    break;
                case FREQUNIT.KHz:
                    window.messageinfo = "请输入频率步进：KHZ";
                    window.defaultval = (CHFrequencyStep / 1000).ToString();
                    break;
                case FREQUNIT.MHz:
                    window.messageinfo = "请输入频率步进：MHZ";
                    window.defaultval = (CHFrequencyStep / 1e6).ToString();
                    break;
                case FREQUNIT.GHz:
                    window.messageinfo = "请输入频率步进：GHZ";
                    window.defaultval = (CHFrequencyStep / 1e9).ToString();
                    break;
            }
            // Repeats the dialog until a valid step is accepted or the dialog gives a null val,
            // which leaves the step unchanged.
            while (true)
            {
                window.ShowDialog();
                string chinput = window.val;

                if (chinput == null)
                {
                    break;
                }
                // Accepts unsigned decimals only: "12", "12." and "12.5" pass, while "-1", ".5"
                // and "1e3" are rejected before conversion.
                System.Text.RegularExpressions.Regex pra = new System.Text.RegularExpressions.Regex(@"^\d+\.?\d*$");
                if (!pra.IsMatch(chinput.Trim()))
                {
                    System.Windows.MessageBox.Show("Please try again", "Errol");
                }
                else
                {
                    double data = 0;

                    switch (CHcurrten_FRQUnit)
                    {
                        case FREQUNIT.Hz:
                            data = Convert.ToDouble(chinput.Trim());
                            break;
                        case FREQUNIT.KHz:
                            data = Convert.ToDouble(chinput.Trim()) * 1000;
                            break;
                        case FREQUNIT.MHz:
                            data = Convert.ToDouble(chinput.Trim()) * 1e6;
                            break;
                        case FREQUNIT.GHz:
                            data = Convert.ToDouble(chinput.Trim()) * 1e9;
                            break;
                    }
                    // The step must lie between 0.1 Hz and 40 GHz after scaling. For example,
                    // "2.5" in MHz becomes 2.5e6 Hz and is accepted, while "50" in GHz is 5e10 Hz
                    // and is refused.
                    if (data >= 0.1 && data <= 40e9)
                    {
                        CHFrequencyStep = data;
                        break;
                    }
                    else
                        System.Windows.MessageBox.Show("Please try again", "Errol");
                }
            }
        }
        //设置频率单位
        private void CHMenuItem_Hz_Click(object sender, RoutedEventArgs e)
        {
            // Each of these four handlers sets the unit, updates the header and redraws the stored
            // Hz value in the new unit, so the text always matches the unit.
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
        //刷新频率显示
        private void CHRefresFreqDisplay()
        {
            // Formats CHFrequency in the current unit with default ToString. For example, 1.5e9 Hz
            // shows "1.5" in GHz and "1500" in MHz.
            switch (CHcurrten_FRQUnit)
            {
                case FREQUNIT.Hz:
                    CHfrequency.Text = CHFrequency.ToString();
                    break;
                case FREQUNIT.KHz:
                    CHfrequency.Text = (CHFrequency / 1000).ToString();
                    break;
                case FREQUNIT.MHz:
                    CHfrequency.Text = (CHFrequency / 1e6).ToString();
                    break;
                case FREQUNIT.GHz:
                    CHfrequency.Text = (CHFrequency / 1e9).ToString();
                    break;
            }
        }
        /// <summary>
        /// Parses CHfrequency in the current unit and returns Hz. It returns 0 after showing a
        /// message when the text fails the pattern or conversion. Callers treat 0 as invalid,
        /// because 0 is below the 200 MHz lower bound.
        /// </summary>
        public double CHGetFrequency()
        {
            // Same unsigned-decimal rule as the step dialog, so negative or exponent forms never
            // reach conversion.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"^(\d)+(\.)?(\d)*$");
            if (!reg.IsMatch(CHfrequency.Text.Trim()))
            {
                MessageBox.Show("Please ensure frequency  input is correction", "Input Errol");
                return 0;
            }

            double num;
            try
            {
                num = Convert.ToDouble(CHfrequency.Text.Trim());
            }
            catch (Exception error)
            {
                MessageBox.Show(error.ToString(), "Input Errol");
                return 0;
            }

            // For example, "2.4" in GHz returns 2.4e9 and "750" in MHz returns 7.5e8.
            switch (CHcurrten_FRQUnit)
            {
                case FREQUNIT.Hz:
                    return num;
                case FREQUNIT.KHz:
                    return num * 1000;
                case FREQUNIT.MHz:
                    return num * 1e6;
                case FREQUNIT.GHz:
                    return num * 1e9;
            }
            return 0;
        }
        //设置本振参数
        private void CHsetCenterFreq_FREQATTL()
        {
            // Sends the full transmit state: frequency, power and all three attenuators go out
            // together. Every transmit edit, including a power or attenuator change, resends the
            // current frequency with it.
            StringBuilder Com = new StringBuilder(Convert.ToString(com_chose.SelectedItem));
            // The frequency is cast to UInt64, dropping any fraction of a Hz. Power is cast to
            // int, truncating toward zero: -5.5 becomes -5. The module number is the TXModuleNum
            // index.
            ErrHandle(SetFreq_Power_N(Com, (UInt64)CHFrequency, (int)MYPower_CtrVal, (float)ATT1_CtrVal, (float)ATT2_CtrVal, (float)ATT3_CtrVal,(byte)TXModuleNum.SelectedIndex));
            lastindex = com_chose.SelectedIndex;
        }
        //*****                    ************
        //***** CHFrequency 相关响应 ************
        //*****                    ************
        //失去焦点
        private void CHfrequency_LostFocus(object sender, RoutedEventArgs e)
        {

            // A new frequency is committed only within 200 MHz to 40 GHz. Committing means storing
            // it, redisplaying it in the unit's format and sending it.
            if (CHGetFrequency() >= 200e6 && CHGetFrequency() <= 40e9)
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
        //文本框按键响应
        private void CHfrequency_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //只处理上下键和回车，其余按键照常输入
            if (e.Key != Key.Up && e.Key != Key.Down && e.Key != Key.Return)
            {
                return;
            }
            // Up, Down and Return all start from the value now in the box rather than the stored
            // field, so a typed but uncommitted value is stepped from. A parse failure returns 0
            // and stops here.
            double fre_num = CHGetFrequency();
            if (fre_num == 0)
            {
                return;
            }
            if (e.Key == Key.Up)
            {

                // Up is refused if it would pass 40 GHz. For example, 39.5 GHz with a 1 GHz step
                // shows the warning and changes nothing.
                if (fre_num + CHFrequencyStep <= 40e9)
                {
                    CHFrequency = CHFrequencyStep + fre_num;
                    CHRefresFreqDisplay();
                    CHsetCenterFreq_FREQATTL();
                }
                else
                {
                    System.Windows.MessageBox.Show("can not Increase frequency,try change frequency step", "Warning");
                }
            }
            if (e.Key == Key.Down)
            {
                // Down is refused below 200 MHz. For example, 1 GHz minus the default 1 GHz step
                // is 0 Hz, so nothing changes.
                if (fre_num - CHFrequencyStep >= 200e6)
                {
                    CHFrequency = fre_num - CHFrequencyStep;
                    CHRefresFreqDisplay();
                    CHsetCenterFreq_FREQATTL();
                }
                else
                {
                    System.Windows.MessageBox.Show("can not Decrease frequency,try change frequency step", "Warning");
                }

            }
            // Return applies the typed value with the same range check as losing focus.
            if (e.Key == Key.Return)
            {
                if (CHGetFrequency() >= 200e6 && CHGetFrequency() <= 40e9)
                {
                    CHFrequency = CHGetFrequency();
                    CHRefresFreqDisplay();
                    CHsetCenterFreq_FREQATTL();
                }
                else
                {
                    System.Windows.MessageBox.Show("input frequency is out of range");
                }
            }
        }
        //鼠标滚轮响应
        private void CHfrequency_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Delta/120 is integer division, so one notch (±120) moves one step and ±240 moves
            // two. A delta under 120 moves nothing. For example, at 3 GHz with a 1 GHz step, Delta
            // -240 gives 1 GHz. Results outside 200 MHz–40 GHz are ignored without a message.
            if (CHGetFrequency() + CHFrequencyStep * (e.Delta / 120) <= 40e9 && CHGetFrequency() + CHFrequencyStep * (e.Delta / 120) >= 200e6)
            {
                CHFrequency = CHGetFrequency() + CHFrequencyStep * (e.Delta / 120);
                CHRefresFreqDisplay();
                CHsetCenterFreq_FREQATTL();
            }
        }
        //*****
        //*****   MYPower
        //*****

        //设置MYPower
        void Set_MYPowerVal()
        {
            // Power has no native call of its own; the whole transmit setting is resent with the
            // new power.
            CHsetCenterFreq_FREQATTL();
        }

        //菜单框点击右键响应
        private void MYPower_Ctr_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as System.Windows.Controls.TextBox;
        }

        //*****               ****************
        //***** MYPower响应函数 ****************
        //*****               ****************
        //获取目前功率值
        private float MYPower_CtrVal = -5;
        /// <summary>
        /// Step in the same units as power; it is changed through MYPower_Ctr_step_Set within 0 to
        /// 70.
        /// </summary>
        private float MYPower_CtrStep = 1;
        /// <summary>
        /// Returns -100 after a message when the text is not a signed decimal. A typed "-100"
        /// parses to the same value; both are outside the -70 to 20 range, so callers reject
        /// either.
        /// </summary>
        private float Get_MYPower_CtrVal()
        {
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"^(-)?(\d)+(\.)?(\d)*$");

            if (!reg.IsMatch(MYPower_Ctr.Text.Trim()))
            {
                MessageBox.Show("检测到非法输入");
                return -100;
            }
            return Convert.ToSingle(MYPower_Ctr.Text.Trim());
        }
        //失去焦点
        private void MYPower_Ctr_LostFocus(object sender, RoutedEventArgs e)
        {
            // Accepts -70 to 20, the same limits that the wheel and arrow keys enforce.
            if (Get_MYPower_CtrVal() >= -70 && Get_MYPower_CtrVal() <= 20)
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
        //鼠标滚轮响应
        private void MYPower_Ctr_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Same notch arithmetic as the frequency wheel. For example, at 19 with step 1, one
            // notch up gives 20 and a second notch is ignored because 21 exceeds 20.
            if ((Get_MYPower_CtrVal() + MYPower_CtrStep * (e.Delta / 120)) <= 20 && Get_MYPower_CtrVal() + MYPower_CtrStep * (e.Delta / 120) >= -70)
            {
                MYPower_CtrVal = Get_MYPower_CtrVal() + MYPower_CtrStep * (e.Delta / 120);

                MYPower_Ctr.Text = MYPower_CtrVal.ToString();
                Set_MYPowerVal();
            }
        }
        //文本框按键响应
        private void MYPower_Ctr_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //只处理上下键和回车，其余按键照常输入
            if (e.Key != Key.Up && e.Key != Key.Down && e.Key != Key.Return)
            {
                return;
            }
            // Stops on rejected text, so the arrow and Return branches below always work on a
            // parsed value.
            if (Get_MYPower_CtrVal() == -100)
            {
                return;
            }
            if (e.Key == Key.Up)
            {

                if (Get_MYPower_CtrVal() + MYPower_CtrStep <= 20)
                {
                    MYPower_CtrVal = MYPower_CtrStep + Get_MYPower_CtrVal();

                    MYPower_Ctr.Text = MYPower_CtrVal.ToString();
                    Set_MYPowerVal();
                }
                else
                {
                    System.Windows.MessageBox.Show("无法增加");
                }
            }
            if (e.Key == Key.Down)
            {
                if (Get_MYPower_CtrVal() - MYPower_CtrStep >= -70)
                {
                    MYPower_CtrVal = Get_MYPower_CtrVal() - MYPower_CtrStep;

                    MYPower_Ctr.Text = MYPower_CtrVal.ToString();
                    Set_MYPowerVal();
                }
                else
                {
                    System.Windows.MessageBox.Show("无法减小");
                }
            }
            if (e.Key == Key.Return)
            {
                if (Get_MYPower_CtrVal() >= -70 && Get_MYPower_CtrVal() <= 20)
                {
                    MYPower_CtrVal = Get_MYPower_CtrVal();

                    MYPower_Ctr.Text = MYPower_CtrVal.ToString();
                    Set_MYPowerVal();
                }
                else
                {
                    System.Windows.MessageBox.Show("数据范围不正确,请重新输入");
                }
            }
        }
        //设置功率控制步进
        private void MYPower_Ctr_step_Set()
        {
            // Power steps are entered without a unit. The pattern admits no minus sign, and the
            // range 0 to 70 allows a zero step, which makes the arrow keys and wheel resend the
            // same value.
            inputbox window = new inputbox();
            window.messageinfo = "输入功率步进";
            window.defaultval = MYPower_CtrStep.ToString();
            while (true)
            {
                window.ShowDialog();
                string chinput = window.val;
                if (chinput == null)
                {
                    break;
                }
                System.Text.RegularExpressions.Regex pra = new System.Text.RegularExpressions.Regex(@"^(\d)+(\.)?(\d)*$");
                if (!pra.IsMatch(chinput.Trim()))
                {
                    System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                }
                else
                {
                    float data = 0;

                    data = Convert.ToSingle(chinput.Trim());
                    if (data >= 0 && data <= 70)
                    {
                        MYPower_CtrStep = data;
                        break;
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                    }
                }
            }
        }
        //*****
        //***** W0 SourCe控制
        //*****
        private byte SourceData = 0x00;
        /// <summary>
        /// Bit 0x01 of the switch byte follows this box. Each switch handler sets or clears only
        /// its own bit and then sends the whole byte, so the other boxes' states are kept.
        /// </summary>
        private void Generater_Checked(object sender, RoutedEventArgs e)
        {
            if (Generater.IsChecked == true)
            {
                SourceData = (byte)(SourceData | 0x01);
            }
            else
            {
                // The mask clears only bit 0. For example, 0x05 becomes 0x04.
                SourceData = (byte)(SourceData & 0xFE);
            }
            try
            {
                // Any exception in this block, including a missing port selection, is shown as a
                // message box rather than passed to ErrHandle.
                StringBuilder Com = new StringBuilder(com_chose.SelectedItem.ToString());
                lastindex = com_chose.SelectedIndex;
                ErrHandle(SourceCtr_N(Com, SourceData,(byte)PowerModuleNum.SelectedIndex));
            }
            catch (Exception error)
            {
                MessageBox.Show(error.ToString());
            }
        }
        /// <summary>
        /// Controls bit 0x02 of the switch byte; 0xFD clears just that bit.
        /// </summary>
        private void Mixer1_Click(object sender, RoutedEventArgs e)
        {
            if (Mixer1.IsChecked == true)
            {
                SourceData = (byte)(SourceData | 0x02);
            }
            else
            {
                SourceData = (byte)(SourceData & 0xFD);
            }
            try
            {
                StringBuilder Com = new StringBuilder(com_chose.SelectedItem.ToString());
                lastindex = com_chose.SelectedIndex;
                ErrHandle(SourceCtr_N(Com, SourceData, (byte)PowerModuleNum.SelectedIndex));
            }
            catch (Exception error)
            {
                MessageBox.Show(error.ToString());
            }
        }

        /// <summary>
        /// Controls bit 0x04. For example, 0x05 with this box unchecked becomes 0x05 &amp; 0xFB =
        /// 0x01.
        /// </summary>
        private void Filter_Click(object sender, RoutedEventArgs e)
        {
            int err = 0;
            if (Filter.IsChecked == true)
            {
                SourceData = (byte)(SourceData | 0x04);
            }
            else
            {
                SourceData = (byte)(SourceData & 0xFB);
            }
            try
            {
                StringBuilder Com = new StringBuilder(com_chose.SelectedItem.ToString());
                lastindex = com_chose.SelectedIndex;
                ErrHandle(SourceCtr_N(Com, SourceData, (byte)PowerModuleNum.SelectedIndex));
            }
            catch (Exception error)
            {
                MessageBox.Show(error.ToString());
            }
            ErrHandle(err);
        }

        /// <summary>
        /// Maps the native return codes to messages appended to Info. -1 means the port could not
        /// be opened, -2 a bad port name, and -3 and -4 mean calibration data for the power or
        /// frequency band was not found. Zero, positive or other codes add nothing.
        /// </summary>
        private void ErrHandle(int err)
        {
            switch (err)
            {
                case -1:
                    Info.AppendText("\r\n" + "COM口打开失失败（可能被占用）");
                    break;
                case -2:
                    Info.AppendText("\r\n" + "COM口名称错误");
                    break;
                case -3:
                    Info.AppendText("\r\n" + "未找到该功率段开关校准数据");
                    break;
                case -4:
                    Info.AppendText("\r\n" + "未找到该频率段开关校准数据");
                    break;
            }
        }
        /// <summary>
        /// Controls bit 0x08; 0xF7 clears just that bit.
        /// </summary>
        private void MiXer2_Click(object sender, RoutedEventArgs e)
        {
            int err = 0;
            if (MiXer2.IsChecked == true)
            {
                SourceData = (byte)(SourceData | 0x08);
            }
            else
            {
                SourceData = (byte)(SourceData & 0xF7);
            }
            try
            {
                StringBuilder Com = new StringBuilder(com_chose.SelectedItem.ToString());
                lastindex = com_chose.SelectedIndex;
                ErrHandle(SourceCtr_N(Com, SourceData, (byte)PowerModuleNum.SelectedIndex));
            }
            catch (Exception error)
            {
                MessageBox.Show(error.ToString());
            }
            ErrHandle(err);
        }

        /// <summary>
        /// Controls bit 0x10; 0xEF clears just that bit.
        /// </summary>
        private void Receive1_Click(object sender, RoutedEventArgs e)
        {
            int err = 0;
            if (Receive1.IsChecked == true)
            {
                SourceData = (byte)(SourceData | 0x10);
            }
            else
            {
                SourceData = (byte)(SourceData & 0xEF);
            }
            try
            {
                StringBuilder Com = new StringBuilder(com_chose.SelectedItem.ToString());
                lastindex = com_chose.SelectedIndex;
                ErrHandle(SourceCtr_N(Com, SourceData, (byte)PowerModuleNum.SelectedIndex));
            }
            catch (Exception error)
            {
                MessageBox.Show(error.ToString());
            }
            ErrHandle(err);
        }

        /// <summary>
        /// Controls bit 0x20; 0xDF clears just that bit.
        /// </summary>
        private void Receive2_Click(object sender, RoutedEventArgs e)
        {
            int err = 0;
            if (Receive2.IsChecked == true)
            {
                SourceData = (byte)(SourceData | 0x20);
            }
            else
            {
                SourceData = (byte)(SourceData & 0xDF);
            }
            try
            {
                StringBuilder Com = new StringBuilder(com_chose.SelectedItem.ToString());
                lastindex = com_chose.SelectedIndex;
                ErrHandle(SourceCtr_N(Com, SourceData, (byte)PowerModuleNum.SelectedIndex));
            }
            catch (Exception error)
            {
                MessageBox.Show(error.ToString());
            }
            ErrHandle(err);
        }

        /// <summary>
        /// Sets or clears every switch at once and ticks or unticks the six boxes to match. The
        /// byte sent is the one computed here.
        /// </summary>
        private void ALL_Click(object sender, RoutedEventArgs e)
        {
            int err = 0;
            if (ALL.IsChecked == true)
            {
                // 0xFF sets all eight bits, including 0x40 and 0x80, which no single check box
                // controls. After this, clearing one box leaves those two bits set until ALL is
                // unchecked.
                SourceData = (byte)0xff;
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
                // ANDing with 0x00 always yields zero, so every bit, including 0x40 and 0x80, is
                // cleared.
                SourceData = (byte)(SourceData & 0x00);
            }
            try
            {
                StringBuilder Com = new StringBuilder(com_chose.SelectedItem.ToString());
                lastindex = com_chose.SelectedIndex;
                lastindex = com_chose.SelectedIndex;
                ErrHandle(SourceCtr_N(Com, SourceData, (byte)PowerModuleNum.SelectedIndex));
            }
            catch (Exception error)
            {
                MessageBox.Show(error.ToString());
            }
            ErrHandle(err);          
        }

        //*****              ***************
        //***** ATT1         ***************
        //*****              ***************

        private float ATT1_CtrVal = 0;
        /// <summary>
        /// Step for transmit attenuator 1; its value range is 0 to 31.75 and the default step moves
        /// 0.25.
        /// </summary>
        private float ATT1_CtrStep = 0.25F;
        //设置ATT1
        void Set_ATT1Val()
        {
            CHsetCenterFreq_FREQATTL();
        }
        //获取ATT1目前数控值
        private float Get_ATT1_CtrVal()
        {
            // The pattern rejects any minus sign, so the -1 returned on rejected text can never
            // come from a valid entry.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"^(\d)+(\.)?(\d)*$");

            if (!reg.IsMatch(ATT1.Text.Trim()))
            {
                MessageBox.Show("检测到非法输入");
                return -1;
            }
            return Convert.ToSingle(ATT1.Text.Trim());
        }
        //设置数控步进
        private void ATT1_Ctr_step_Set()
        {
            // The step range matches the value range 0 to 31.75. As with the other dialogs, a null
            // val leaves the step unchanged.
            inputbox window = new inputbox();
            window.messageinfo = "数控1:步进";
            window.defaultval = ATT1_CtrStep.ToString();
            while (true)
            {
                window.ShowDialog();
                string chinput = window.val;
                if (chinput == null)
                {
                    break;
                }
                System.Text.RegularExpressions.Regex pra = new System.Text.RegularExpressions.Regex(@"^(\d)+(\.)?(\d)*$");
                if (!pra.IsMatch(chinput.Trim()))
                {
                    System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                }
                else
                {
                    float data = 0;
                    data = Convert.ToSingle(chinput.Trim());
                    if (data >= 0 && data <= 31.75)
                    {
                        ATT1_CtrStep = data;
                        break;
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                    }
                }
            }
        }



        //菜单框点击右键响应
        private void ATT1_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as System.Windows.Controls.TextBox;
        }

        //文本框按键响应
        private void ATT1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //只处理上下键和回车，其余按键照常输入
            if (e.Key != Key.Up && e.Key != Key.Down && e.Key != Key.Return)
            {
                return;
            }
            // Stops on rejected text before any arrow or Return handling, mirroring the power box.
            if (Get_ATT1_CtrVal() == -1)
            {
                return;
            }
            if (e.Key == Key.Up)
            {

                // For example, at 31.5 with step 0.25, Up gives 31.75, and a further Up is refused
                // because 32 exceeds 31.75.
                if (Get_ATT1_CtrVal() + ATT1_CtrStep <= 31.75)
                {
                    ATT1_CtrVal = ATT1_CtrStep + Get_ATT1_CtrVal();

                    ATT1.Text = ATT1_CtrVal.ToString();
                    Set_ATT1Val();
                }
                else
                {
                    System.Windows.MessageBox.Show("无法增加");
                }
            }
            if (e.Key == Key.Down)
            {
                if (Get_ATT1_CtrVal() - ATT1_CtrStep >= 0)
                {
                    ATT1_CtrVal = Get_ATT1_CtrVal() - ATT1_CtrStep;

                    ATT1.Text = ATT1_CtrVal.ToString();
                    Set_ATT1Val();
                }
                else
                {
                    System.Windows.MessageBox.Show("无法减小");
                }
            }
            if (e.Key == Key.Return)
            {
                if (Get_ATT1_CtrVal() >= 0 && Get_ATT1_CtrVal() <= 31.75)
                {
                    ATT1_CtrVal = Get_ATT1_CtrVal();

                    ATT1.Text = ATT1_CtrVal.ToString();
                    Set_ATT1Val();
                }
                else
                {
                    System.Windows.MessageBox.Show("数据范围不正确,请重新输入");
                }
            }
        }
        private void ATT1_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Same notch arithmetic as the other wheels. For example, at 1.0 with step 0.25, Delta
            // -240 gives 0.5; results outside 0 to 31.75 are ignored.
            if (Get_ATT1_CtrVal() + ATT1_CtrStep * (e.Delta / 120) <= 31.75 && Get_ATT1_CtrVal() + ATT1_CtrStep * (e.Delta / 120) >= 0)
            {
                ATT1_CtrVal = Get_ATT1_CtrVal() + ATT1_CtrStep * (e.Delta / 120);

                ATT1.Text = ATT1_CtrVal.ToString();
                Set_ATT1Val();
            }
        }
        /// <summary>
        /// Commits the typed value within 0 to 31.75; the -1 from rejected text falls outside and
        /// gets the range message.
        /// </summary>
        private void ATT1_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Get_ATT1_CtrVal() >= 0 && Get_ATT1_CtrVal() <= 31.75)
            {
                ATT1_CtrVal = Get_ATT1_CtrVal();

                ATT1.Text = ATT1_CtrVal.ToString();
                Set_ATT1Val();
            }
            else
            {
                MessageBox.Show("数据范围不正确,请重新输入");
            }
        }
        //*****              ***************
        //***** ATT2         ***************
        //*****              ***************

        private float ATT2_CtrVal = 0;
        /// <summary>
        /// Attenuators 2 and 3 use a range of 0 to 31.50 and a default step of 0.5. Their handlers
        /// mirror ATT1's with that upper limit.
        /// </summary>
        private float ATT2_CtrStep = 0.5F;
        //设置ATT2
        void Set_ATT2Val()
        {
            CHsetCenterFreq_FREQATTL();
        }
        //获取ATT2目前数控值
        private float Get_ATT2_CtrVal()
        {
            // Same sentinel scheme as ATT1: -1 marks rejected text, and all ATT2 callers check for
            // it.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"^(\d)+(\.)?(\d)*$");
            if (!reg.IsMatch(ATT2.Text.Trim()))
            {
                MessageBox.Show("检测到非法输入");
                return -1;
            }
            return Convert.ToSingle(ATT2.Text.Trim());
        }
        //设置数控步进
        private void ATT2_Ctr_step_Set()
        {
            inputbox window = new inputbox();
            window.messageinfo = "数控1步进";
            window.defaultval = ATT2_CtrStep.ToString();
            while (true)
            {
                window.ShowDialog();
                string chinput = window.val;
                if (chinput == null)
                {
                    break;
                }
              
                System.Text.RegularExpressions.Regex pra = new System.Text.RegularExpressions.Regex(@"^(\d)+(\.)?(\d)*$");
                if (!pra.IsMatch(chinput.Trim()))
                {
                    System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                }
                else
                {
                    float data = 0;
                    data = Convert.ToSingle(chinput.Trim());
                    if (data >= 0 && data <= 31.50)
                    {
                        ATT2_CtrStep = data;
                        break;
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                    }
                }
            }
        }



        //菜单框点击右键响应
        private void ATT2_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as System.Windows.Controls.TextBox;
        }

        //文本框按键响应
        private void ATT2_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //只处理上下键和回车，其余按键照常输入
            if (e.Key != Key.Up && e.Key != Key.Down && e.Key != Key.Return)
            {
                return;
            }
            if (Get_ATT2_CtrVal() == -1)
            {
                return;
            }
            if (e.Key == Key.Up)
            {

                // For example, at 31.0 with step 0.5, Up gives 31.5 and the next Up is refused.
                if (Get_ATT2_CtrVal() + ATT2_CtrStep <= 31.50)
                {
                    ATT2_CtrVal = ATT2_CtrStep + Get_ATT2_CtrVal();

                    ATT2.Text = ATT2_CtrVal.ToString();
                    Set_ATT2Val();
                }
                else
                {
                    System.Windows.MessageBox.Show("无法增加");
                }
            }
            if (e.Key == Key.Down)
            {
                if (Get_ATT2_CtrVal() - ATT2_CtrStep >= 0)
                {
                    ATT2_CtrVal = Get_ATT2_CtrVal() - ATT2_CtrStep;

                    ATT2.Text = ATT2_CtrVal.ToString();
                    Set_ATT2Val();
                }
                else
                {
                    System.Windows.MessageBox.Show("无法减小");
                }
            }
            if (e.Key == Key.Return)
            {
                if (Get_ATT2_CtrVal() >= 0 && Get_ATT2_CtrVal() <= 31.50)
                {
                    ATT2_CtrVal = Get_ATT2_CtrVal();

                    ATT2.Text = ATT2_CtrVal.ToString();
                    Set_ATT2Val();
                }
                else
                {
                    System.Windows.MessageBox.Show("数据范围不正确,请重新输入");
                }
            }
        }
        private void ATT2_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (Get_ATT2_CtrVal() + ATT2_CtrStep * (e.Delta / 120) <= 31.50 && Get_ATT2_CtrVal() + ATT2_CtrStep * (e.Delta / 120) >= 0)
            {
                ATT2_CtrVal = Get_ATT2_CtrVal() + ATT2_CtrStep * (e.Delta / 120);

                ATT2.Text = ATT2_CtrVal.ToString();
                Set_ATT2Val();
            }
        }
        private void ATT2_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Get_ATT2_CtrVal() >= 0 && Get_ATT2_CtrVal() <= 31.50)
            {
                ATT2_CtrVal = Get_ATT2_CtrVal();

                ATT2.Text = ATT2_CtrVal.ToString();
                Set_ATT2Val();
            }
            else
            {
                MessageBox.Show("数据范围不正确,请重新输入");
            }
        }
        //*****              ***************
        //***** ATT3         ***************
        //*****              ***************

        private float ATT3_CtrVal = 0;
        /// <summary>
        /// Attenuator 3 has the same 0 to 31.50 limits and 0.5 default step as attenuator 2.
        /// </summary>
        private float ATT3_CtrStep = 0.5F;
        //设置ATT3
        void Set_ATT3Val()
        {
            CHsetCenterFreq_FREQATTL();
        }
        //获取ATT3目前数控值
        private float Get_ATT3_CtrVal()
        {
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"^(\d)+(\.)?(\d)*$");
            if (!reg.IsMatch(ATT3.Text.Trim()))
            {
                MessageBox.Show("检测到非法输入");
                return -1;
            }
            return Convert.ToSingle(ATT3.Text.Trim());
        }
        //设置数控步进
        private void ATT3_Ctr_step_Set()
        {
            inputbox window = new inputbox();
            window.messageinfo = "数控1步进";
            window.defaultval = ATT3_CtrStep.ToString();
            while (true)
            {
                window.ShowDialog();
                string chinput = window.val;
                if (chinput == null)
                {
                    break;
                }

                System.Text.RegularExpressions.Regex pra = new System.Text.RegularExpressions.Regex(@"^(\d)+(\.)?(\d)*$");
                if (!pra.IsMatch(chinput.Trim()))
                {
                    System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                }
                else
                {
                    float data = 0;
                    data = Convert.ToSingle(chinput.Trim());
                    // The step may be anything from 0 up to the full 31.50 range, so one step can
                    // span the whole range.
                    if (data >= 0 && data <= 31.50)
                    {
                        ATT3_CtrStep = data;
                        break;
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                    }
                }
            }
        }



        //菜单框点击右键响应
        private void ATT3_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as System.Windows.Controls.TextBox;
        }
        //文本框按键响应
        private void ATT3_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //只处理上下键和回车，其余按键照常输入
            if (e.Key != Key.Up && e.Key != Key.Down && e.Key != Key.Return)
            {
                return;
            }
            if (Get_ATT3_CtrVal() == -1)
            {
                return;
            }
            if (e.Key == Key.Up)
            {

                if (Get_ATT3_CtrVal() + ATT3_CtrStep <= 31.50)
                {
                    ATT3_CtrVal = ATT3_CtrStep + Get_ATT3_CtrVal();

                    ATT3.Text = ATT3_CtrVal.ToString();
                    Set_ATT3Val();
                }
                else
                {
                    System.Windows.MessageBox.Show("无法增加");
                }
            }
            if (e.Key == Key.Down)
            {
                if (Get_ATT3_CtrVal() - ATT3_CtrStep >= 0)
                {
                    ATT3_CtrVal = Get_ATT3_CtrVal() - ATT3_CtrStep;

                    ATT3.Text = ATT3_CtrVal.ToString();
                    Set_ATT3Val();
                }
                else
                {
                    System.Windows.MessageBox.Show("无法减小");
                }
            }
            if (e.Key == Key.Return)
            {
                if (Get_ATT3_CtrVal() >= 0 && Get_ATT3_CtrVal() <= 31.50)
                {
                    ATT3_CtrVal = Get_ATT3_CtrVal();

                    ATT3.Text = ATT3_CtrVal.ToString();
                    Set_ATT3Val();
                }
                else
                {
                    System.Windows.MessageBox.Show("数据范围不正确,请重新输入");
                }
            }
        }
        private void ATT3_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (Get_ATT3_CtrVal() + ATT3_CtrStep * (e.Delta / 120) <= 31.50 && Get_ATT3_CtrVal() + ATT3_CtrStep * (e.Delta / 120) >= 0)
            {
                ATT3_CtrVal = Get_ATT3_CtrVal() + ATT3_CtrStep * (e.Delta / 120);

                ATT3.Text = ATT3_CtrVal.ToString();
                Set_ATT3Val();
            }
        }
        private void ATT3_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Get_ATT3_CtrVal() >= 0 && Get_ATT3_CtrVal() <= 31.50)
            {
                ATT3_CtrVal = Get_ATT3_CtrVal();
                ATT3.Text = ATT3_CtrVal.ToString();
                Set_ATT3Val();
            }
            else
            {
                MessageBox.Show("数据范围不正确,请重新输入");
            }
        }

        //*****              ***************
        //***** RXATT        ***************
        //*****              ***************

        private float ATT_CtrVal = 0;
        /// <summary>
        /// The receive attenuator is limited to 0 to 31.75 with a default step of 0.25, like ATT1.
        /// Its changes go out through the receive setter instead of the transmit one.
        /// </summary>
        private float ATT_CtrStep = 0.25F;
        //设置ATT

        void Set_ATTVal()
        {
            // The receive attenuator, power and frequency are sent together, so any of them
            // resends all three plus the span.
            RXCHsetCenterFreq_FREQATTL();
        }
        //获取ATT目前数控值
        private float Get_ATT_CtrVal()
        {
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"^(\d)+(\.)?(\d)*$");
            if (!reg.IsMatch(ATT.Text.Trim()))
            {
                MessageBox.Show("检测到非法输入");
                return -1;
            }
            return Convert.ToSingle(ATT.Text.Trim());
        }
        //设置数控步进
        private void ATT_Ctr_step_Set()
        {
            inputbox window = new inputbox();
            window.messageinfo = "数控1步进";
            window.defaultval = ATT_CtrStep.ToString();
            while (true)
            {
                window.ShowDialog();
                string chinput = window.val;
                if (chinput == null)
                {
                    break;
                }
                System.Text.RegularExpressions.Regex pra = new System.Text.RegularExpressions.Regex(@"^(\d)+(\.)?(\d)*$");
                if (!pra.IsMatch(chinput.Trim()))
                {
                    System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                }
                else
                {
                    float data = 0;
                    data = Convert.ToSingle(chinput.Trim());
                    // The receive attenuator step accepts 0 to 31.75, matching its value range.
                    if (data >= 0 && data <= 31.75)
                    {
                        ATT_CtrStep = data;
                        break;
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                    }
                }
            }
        }



        //菜单框点击右键响应
        private void ATT_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as System.Windows.Controls.TextBox;
        }
        //文本框按键响应
        private void ATT_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //只处理上下键和回车，其余按键照常输入
            if (e.Key != Key.Up && e.Key != Key.Down && e.Key != Key.Return)
            {
                return;
            }
            if (Get_ATT_CtrVal() == -1)
            {
                return;
            }
            if (e.Key == Key.Up)
            {

                if (Get_ATT_CtrVal() + ATT_CtrStep <= 31.75)
                {
                    ATT_CtrVal = ATT_CtrStep + Get_ATT_CtrVal();

                    ATT.Text = ATT_CtrVal.ToString();
                    Set_ATTVal();
                }
                else
                {
                    System.Windows.MessageBox.Show("无法增加");
                }
            }
            if (e.Key == Key.Down)
            {
                if (Get_ATT_CtrVal() - ATT_CtrStep >= 0)
                {
                    ATT_CtrVal = Get_ATT_CtrVal() - ATT_CtrStep;

                    ATT.Text = ATT_CtrVal.ToString();
                    Set_ATTVal();
                }
                else
                {
                    System.Windows.MessageBox.Show("无法减小");
                }
            }
            if (e.Key == Key.Return)
            {
                if (Get_ATT_CtrVal() >= 0 && Get_ATT_CtrVal() <= 31.75)
                {
                    ATT_CtrVal = Get_ATT_CtrVal();

                    ATT.Text = ATT_CtrVal.ToString();
                    Set_ATTVal();
                }
                else
                {
                    System.Windows.MessageBox.Show("数据范围不正确,请重新输入");
                }
            }
        }
        private void ATT_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (Get_ATT_CtrVal() + ATT_CtrStep * (e.Delta / 120) <= 31.75 && Get_ATT_CtrVal() + ATT_CtrStep * (e.Delta / 120) >= 0)
            {
                ATT_CtrVal = Get_ATT_CtrVal() + ATT_CtrStep * (e.Delta / 120);

                ATT.Text = ATT_CtrVal.ToString();
                Set_ATTVal();
            }
        }
        private void ATT_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Get_ATT_CtrVal() >= 0 && Get_ATT_CtrVal() <= 31.75)
            {
                ATT_CtrVal = Get_ATT_CtrVal();

                ATT.Text = ATT_CtrVal.ToString();
                Set_ATTVal();
            }
            else
            {
                MessageBox.Show("数据范围不正确,请重新输入");
            }
        }
        //*****
        //***** RXMYPower
        //*****

        //设置RXMYPower
        void Set_RXMYPowerVal()
        {
            // Receive power is resent together with the receive frequency, attenuator and span.
            RXCHsetCenterFreq_FREQATTL();
        }

        //菜单框点击右键响应
        private void RXPower_Ctr_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as System.Windows.Controls.TextBox;
        }

        //*****               ****************
        //***** RXMYPower响应函数 ****************
        //*****               ****************
        //获取目前功率值
        private float RXMYPower_CtrVal = 0;
        /// <summary>
        /// The receive power range is -70 to 20, the same as transmit, but its initial value is 0
        /// rather than -5.
        /// </summary>
        private float RXMYPower_CtrStep = 1;
        /// <summary>
        /// Returns -100 for rejected text; a typed -100 gives the same result, and callers reject
        /// both by range.
        /// </summary>
        private float Get_RXMYPower_CtrVal()
        {
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"^(-)?(\d)+(\.)?(\d)*$");

            if (!reg.IsMatch(RXPower_Ctr.Text.Trim()))
            {
                MessageBox.Show("检测到非法输入");
                return -100;
            }
            return Convert.ToSingle(RXPower_Ctr.Text.Trim());
        }
        //失去焦点
        private void RXPower_Ctr_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Get_RXMYPower_CtrVal() >= -70 && Get_RXMYPower_CtrVal() <= 20)
            {
                RXMYPower_CtrVal = Get_RXMYPower_CtrVal();

                RXPower_Ctr.Text = RXMYPower_CtrVal.ToString();
                Set_RXMYPowerVal();
            }
            else
            {
                MessageBox.Show("数据范围不正确,请重新输入");
            }
        }
        //鼠标滚轮响应
        private void RXPower_Ctr_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (Get_RXMYPower_CtrVal() + RXMYPower_CtrStep * (e.Delta / 120) <= 20 && Get_RXMYPower_CtrVal() + RXMYPower_CtrStep * (e.Delta / 120) >= -70)
            {
                RXMYPower_CtrVal = Get_RXMYPower_CtrVal() + RXMYPower_CtrStep * (e.Delta / 120);

                RXPower_Ctr.Text = RXMYPower_CtrVal.ToString();
                Set_RXMYPowerVal();
            }
        }
        //文本框按键响应
        private void RXPower_Ctr_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //只处理上下键和回车，其余按键照常输入
            if (e.Key != Key.Up && e.Key != Key.Down && e.Key != Key.Return)
            {
                return;
            }
            if (Get_RXMYPower_CtrVal() == -100)
            {
                return;
            }
            if (e.Key == Key.Up)
            {

                if (Get_RXMYPower_CtrVal() + RXMYPower_CtrStep <= 20)
                {
                    RXMYPower_CtrVal = RXMYPower_CtrStep + Get_RXMYPower_CtrVal();

                    RXPower_Ctr.Text = RXMYPower_CtrVal.ToString();
                    Set_RXMYPowerVal();
                }
                else
                {
                    System.Windows.MessageBox.Show("无法增加");
                }
            }
            if (e.Key == Key.Down)
            {
                if (Get_RXMYPower_CtrVal() - RXMYPower_CtrStep >= -70)
                {
                    RXMYPower_CtrVal = Get_RXMYPower_CtrVal() - RXMYPower_CtrStep;

                    RXPower_Ctr.Text = RXMYPower_CtrVal.ToString();
                    Set_RXMYPowerVal();
                }
                else
                {
                    System.Windows.MessageBox.Show("无法减小");
                }
            }
            if (e.Key == Key.Return)
            {
                if (Get_RXMYPower_CtrVal() >= -70 && Get_RXMYPower_CtrVal() <= 20)
                {
                    RXMYPower_CtrVal = Get_RXMYPower_CtrVal();

                    RXPower_Ctr.Text = RXMYPower_CtrVal.ToString();
                    Set_RXMYPowerVal();
                }
                else
                {
                    System.Windows.MessageBox.Show("数据范围不正确,请重新输入");
                }
            }
        }
        //设置RXMYPower功率控制步进
        private void RXMYPower_Ctr_step_Set()
        {
            inputbox window = new inputbox();
            window.messageinfo = "输入功率步进";
            window.defaultval = RXMYPower_CtrStep.ToString();
            while (true)
            {
                window.ShowDialog();
                string chinput = window.val;
                if (chinput == null)
                {
                    break;
                }
                System.Text.RegularExpressions.Regex pra = new System.Text.RegularExpressions.Regex(@"^(\d)+(\.)?(\d)*$");
                if (!pra.IsMatch(chinput.Trim()))
                {
                    System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                }
                else
                {
                    float data = 0;

                    data = Convert.ToSingle(chinput.Trim());
                    if (data >= 0 && data <= 70)
                    {
                        RXMYPower_CtrStep = data;
                        break;
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("检测到非法输入,请重新输入");
                    }
                }
            }
        }
        //*****                    ************
        //***** RXCHFrequency 相关响应 ************
        //*****                    ************
        private FREQUNIT RXCHcurrten_FRQUnit = FREQUNIT.MHz;
        /// <summary>
        /// The receive frequency is stored in Hz with the same 1 GHz default and step as transmit,
        /// and is checked against the same 200 MHz to 40 GHz window.
        /// </summary>
        private double RXCHFrequency = 1e9;
        private double RXCHFrequencyStep = 1e9;
        //菜单框点击右键响应
        private void RXCHfrequency_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            textBox = sender as System.Windows.Controls.TextBox;
        }
        //设置菜单栏频率单位
        private void RXCHMenuItem_Click_4(object sender, RoutedEventArgs e)
        {
            // As with the transmit unit items, these four handlers change only the unit field and
            // leave the header and text unchanged.
            RXCHcurrten_FRQUnit = FREQUNIT.Hz;
        }

        private void RXCHMenuItem_Click_5(object sender, RoutedEventArgs e)
        {
            RXCHcurrten_FRQUnit = FREQUNIT.KHz;
        }

        private void RXCHMenuItem_Click_6(object sender, RoutedEventArgs e)
        {
            RXCHcurrten_FRQUnit = FREQUNIT.MHz;
        }

        private void RXCHMenuItem_Click_7(object sender, RoutedEventArgs e)
        {
            RXCHcurrten_FRQUnit = FREQUNIT.GHz;
        }
        //设置频率步进
        private void RXCHsetfrequencystep()
        {
            // The prompt is in English but otherwise works like CHsetfrequencystep: prefilled in
            // the current unit, repeated until valid or null, with an accepted range of 0.1 Hz to
            // 40 GHz.
            inputbox window = new inputbox();
            switch (RXCHcurrten_FRQUnit)
            {
                case FREQUNIT.Hz:
                    window.messageinfo = "Please input frequency step：HZ";
                    window.defaultval = RXCHFrequencyStep.ToString();
                    break;
                case FREQUNIT.KHz:
                    window.messageinfo = "Please input frequency step：KHZ";
                    window.defaultval = (RXCHFrequencyStep / 1000).ToString();
                    break;
                case FREQUNIT.MHz:
                    window.messageinfo = "Please input frequency step：MHZ";
                    window.defaultval = (RXCHFrequencyStep / 1e6).ToString();
                    break;
                case FREQUNIT.GHz:
                    window.messageinfo = "Please input frequency step：GHZ";
                    window.defaultval = (RXCHFrequencyStep / 1e9).ToString();
                    break;
            }
            while (true)
            {
                window.ShowDialog();
                string chinput = window.val;

                if (chinput == null)
                {
                    break;
                }
                System.Text.RegularExpressions.Regex pra = new System.Text.RegularExpressions.Regex(@"^\d+\.?\d*$");
                if (!pra.IsMatch(chinput.Trim()))
                {
                    System.Windows.MessageBox.Show("Please try again", "Errol");
                }
                else
                {
                    double data = 0;

                    switch (RXCHcurrten_FRQUnit)
                    {
                        case FREQUNIT.Hz:
                            data = Convert.ToDouble(chinput.Trim());
                            break;
                        case FREQUNIT.KHz:
                            data = Convert.ToDouble(chinput.Trim()) * 1000;
                            break;
                        case FREQUNIT.MHz:
                            data = Convert.ToDouble(chinput.Trim()) * 1e6;
                            break;
                        case FREQUNIT.GHz:
                            data = Convert.ToDouble(chinput.Trim()) * 1e9;
                            break;
                    }
                    if (data >= 0.1 && data <= 40e9)
                    {
                      RXCHFrequencyStep = data;
                      break;
                    }
                    else
                        System.Windows.MessageBox.Show("Please try again", "Errol");
                }
            }
        }
        //设置频率单位
        private void RXCHMenuItem_Hz_Click(object sender, RoutedEventArgs e)
        {
            RXCHcurrten_FRQUnit = FREQUNIT.Hz;
            RXFrequency_Unit.Header = "Hz";
            RXCHRefresFreqDisplay();
        }

        private void RXCHMenuItem_KHz_Click(object sender, RoutedEventArgs e)
        {
            RXCHcurrten_FRQUnit = FREQUNIT.KHz;
            RXFrequency_Unit.Header = "KHz";
            RXCHRefresFreqDisplay();

        }
        private void RXCHMenuItem_MHz_Click(object sender, RoutedEventArgs e)
        {
            RXCHcurrten_FRQUnit = FREQUNIT.MHz;
            RXFrequency_Unit.Header = "MHz";
            RXCHRefresFreqDisplay();

        }
        private void RXCHMenuItem_GHz_Click(object sender, RoutedEventArgs e)
        {
            RXCHcurrten_FRQUnit = FREQUNIT.GHz;
            RXFrequency_Unit.Header = "GHz";
            RXCHRefresFreqDisplay();
        }
        //刷新频率显示
        private void RXCHRefresFreqDisplay()
        {
            switch (RXCHcurrten_FRQUnit)
            {
                case FREQUNIT.Hz:
                    RXfrequency.Text = RXCHFrequency.ToString();
                    break;
                case FREQUNIT.KHz:
                    RXfrequency.Text = (RXCHFrequency / 1000).ToString();
                    break;
                case FREQUNIT.MHz:
                    RXfrequency.Text = (RXCHFrequency / 1e6).ToString();
                    break;
                case FREQUNIT.GHz:
                    RXfrequency.Text = (RXCHFrequency / 1e9).ToString();
                    break;
            }
        }
        /// <summary>
        /// Reads RXfrequency in the receive unit and returns Hz. It returns 0 after a message on
        /// bad text, which callers reject because 0 is below 200 MHz.
        /// </summary>
        public double RXCHGetFrequency()
        {
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"^(\d)+(\.)?(\d)*$");
            if (!reg.IsMatch(RXfrequency.Text.Trim()))
            {
                MessageBox.Show("Please ensure frequency  input is correction", "Input Errol");
                return 0;
            }

            double num;
            try
            {
                num = Convert.ToDouble(RXfrequency.Text.Trim());
            }
            catch (Exception error)
            {
                MessageBox.Show(error.ToString(), "Input Errol");
                return 0;
            }

            switch (RXCHcurrten_FRQUnit)
            {
                case FREQUNIT.Hz:
                    return num;
                case FREQUNIT.KHz:
                    return num * 1000;
                case FREQUNIT.MHz:
                    return num * 1e6;
                case FREQUNIT.GHz:
                    return num * 1e9;
            }
            return 0;
        }
        //设置本振参数
        private void RXCHsetCenterFreq_FREQATTL()
        {
            // Sends the receive settings and then the span to the module at RXModuleNum's index.
            // The span is sent after the frequency on every receive change, so the module ends
            // with the span shown in SpanSet.
            StringBuilder Com = new StringBuilder(Convert.ToString(com_chose.SelectedItem));
            lastindex = com_chose.SelectedIndex;
            // Only the frequency call's result goes through ErrHandle, so frequency or calibration
            // errors appear in Info.
            ErrHandle(SetRXFreq_Power_N(Com, (UInt64)RXCHFrequency, (int)RXMYPower_CtrVal, ATT_CtrVal,(byte)RXModuleNum.SelectedIndex));
            lastindex = com_chose.SelectedIndex;
            // SpanSet index 0 is sent as span 1.
            SETRXSPAN_N(Com, (Byte)(SpanSet.SelectedIndex + 1),(byte)RXModuleNum.SelectedIndex);
        }
        //*****                    ************
        //***** RXCHFrequency 相关响应 ************
        //*****                    ************
        //失去焦点
        private void RXCHfrequency_LostFocus(object sender, RoutedEventArgs e)
        {

            // Commits the typed receive frequency only within 200 MHz to 40 GHz, then redisplays
            // it and sends it.
            if (RXCHGetFrequency() >= 200e6 && RXCHGetFrequency() <= 40e9)
            {
                RXCHFrequency = RXCHGetFrequency();
                RXCHRefresFreqDisplay();
                RXCHsetCenterFreq_FREQATTL();
            }
            else
            {
                MessageBox.Show("Please ensure frequency  input is correction", "Input Errol");
            }

        }
        //文本框按键响应
        private void RXCHfrequency_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //只处理上下键和回车，其余按键照常输入
            if (e.Key != Key.Up && e.Key != Key.Down && e.Key != Key.Return)
            {
                return;
            }
            // Steps start from the text now in the box; a 0 result means rejected text and ends
            // handling.
            double fre_num = RXCHGetFrequency();
            if (fre_num == 0)
            {
                return;
            }
            if (e.Key == Key.Up)
            {

                if (fre_num + RXCHFrequencyStep <= 40e9)
                {
                    RXCHFrequency = RXCHFrequencyStep + fre_num;
                    RXCHRefresFreqDisplay();
                    RXCHsetCenterFreq_FREQATTL();
                }
                else
                {
                    System.Windows.MessageBox.Show("can not Increase frequency,try RXCHange frequency step", "Warning");
                }
            }
            if (e.Key == Key.Down)
            {
                if (fre_num - RXCHFrequencyStep >= 200e6)
                {
                    RXCHFrequency = fre_num - RXCHFrequencyStep;
                    RXCHRefresFreqDisplay();
                    RXCHsetCenterFreq_FREQATTL();
                }
                else
                {
                    System.Windows.MessageBox.Show("can not Decrease frequency,try RXCHange frequency step", "Warning");
                }

            }
            if (e.Key == Key.Return)
            {
                if (RXCHGetFrequency() >= 200e6 && RXCHGetFrequency() <= 40e9)
                {
                    RXCHFrequency = RXCHGetFrequency();
                    RXCHRefresFreqDisplay();
                    RXCHsetCenterFreq_FREQATTL();
                }
                else
                {
                    System.Windows.MessageBox.Show("input frequency is out of range");
                }
            }
        }
        //鼠标滚轮响应
        private void RXCHfrequency_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Delta/120 counts whole notches. For example, at 500 MHz with a 100 MHz step, Delta
            // 120 gives 600 MHz; a move below 200 MHz or above 40 GHz is silently skipped.
            if (RXCHGetFrequency() + RXCHFrequencyStep * (e.Delta / 120) <= 40e9 && RXCHGetFrequency() + RXCHFrequencyStep * (e.Delta / 120) >= 200e6)
            {
                RXCHFrequency = RXCHGetFrequency() + RXCHFrequencyStep * (e.Delta / 120);
                RXCHRefresFreqDisplay();
                RXCHsetCenterFreq_FREQATTL();
            }
        }

        /// <summary>
        /// Replaces the whole message log with a fixed banner line.
        /// </summary>
        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            Info.Text = "Example Instruments Co.";
        }

        /// <summary>
        /// Scrolls on each change, keeping the newest message visible.
        /// </summary>
        private void Info_TextChanged(object sender, TextChangedEventArgs e)
        {
            Info.ScrollToEnd();
        }

        /// <summary>
        /// Sends only the span to the selected port, using the plain form without a module number.
        /// -3 means the span value was not accepted. Messages here are appended without a leading
        /// line break.
        /// </summary>
        private void SpanSet_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            sbyte json;
            StringBuilder Com = new StringBuilder(Convert.ToString(com_chose.SelectedItem));
            // For example, the second entry (index 1) is sent as span 2.
            json = SETRXSPAN(Com, (Byte)(SpanSet.SelectedIndex + 1));
            if (json == -1)
            {
                Info.AppendText("串口打开失败（可能被占用）");
            }
            else if (json == -2)
            {
                Info.AppendText("串口名称错误");
            }
            else if (json == -3)
            {
                Info.AppendText("设置带宽不合法");
            }
     
        }

        /// <summary>
        /// Ignores -1, which occurs while com_init clears the items, so lastindex still holds the
        /// earlier port.
        /// </summary>
        private void Com_chose_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (com_chose.SelectedIndex != -1)
            {
                lastindex = com_chose.SelectedIndex;
            }
        }

        /// <summary>
        /// Tells the native layer to close the selected port name, then closes the managed
        /// SerialPort, so both paths release the port when the window goes.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            StringBuilder Com = new StringBuilder(Convert.ToString(com_chose.SelectedItem));
            CloseCOM(Com);
            com.Close();
        }

        private void RXPower_Ctr_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
    }

}
