/*
 * Creates and shows the startup window named by the first command-line argument, looked up by
 * reflection as e.g. freqset.Window3; with no argument, or a name that is not a Window subclass,
 * Window5 is used.
 */
using System;
using System.Windows;

namespace freqset
{
    public partial class App : Application
    {
        /// <summary>
        /// 启动：第一个参数为窗口名（Window3、Window5、Window9 …），缺省或不认识时为主窗口 Window5
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            string name = e.Args.Length > 0 ? e.Args[0] : "Window5";
            Type type = Type.GetType("freqset." + name);
            //不是本程序的窗口名时打开主窗口
            if (type == null || !type.IsSubclassOf(typeof(Window))) type = typeof(Window5);
            Window window = (Window)Activator.CreateInstance(type);
            window.Show();
        }
    }
}
