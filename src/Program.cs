/*
 * Reports whether Windows considers the computer connected, by calling InternetGetConnectedState
 * from wininet.dll and discarding the returned connection flags.
 * Main, also here, registers the message filter and runs the main window.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

static class Program
{
    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Application.AddMessageFilter(new 防盗编程器.MyMessager());
        Application.Run(new 防盗编程器.MainForm());
    }
}

public class CheckNetwork
{

    [DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState")]
    public static extern bool InternetGetConnectedState(ref int conState, int reader);
    /// <summary>
    /// 检测计算机网络是否已连接
    /// </summary>
    public static bool IsNetworkConnected()
    {
        int iConState = 0;
        return InternetGetConnectedState(ref iConState, 0);

    }

}
