/*
 * Holds process-wide values for the status bar: the folder of state icons beside the program, this
 * machine's IPv4 address, the culture for interface text, and a lookup of localized strings. The
 * static readonly fields are computed once, when their class is first used, so c_LocalIP reflects
 * the network interfaces that are up at that moment. If none of them has an IPv4 address, it falls
 * back to the loopback address.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Resources;

namespace Global
{
    /// <summary>
    /// 系统常量
    /// </summary>
    public static class SystemConst
    {
        /// <summary>
        /// 状态图标目录(程序目录下的 ICO)
        /// </summary>
        public static readonly string ICOImagePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ICO") + Path.DirectorySeparatorChar;

        /// <summary>
        /// 本机 IPv4 地址,找不到时为回环地址
        /// </summary>
        public static readonly string c_LocalIP = NetworkInterface.GetAllNetworkInterfaces()
            .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            .SelectMany(n => n.GetIPProperties().UnicastAddresses)
            .Select(a => a.Address)
            .Where(a => a.AddressFamily == AddressFamily.InterNetwork)
            .DefaultIfEmpty(System.Net.IPAddress.Loopback)
            .First().ToString();
    }

    /// <summary>
    /// 界面文字所用的文化
    /// </summary>
    public static class GlobalCulture
    {
        /// <summary>
        /// Settable so the interface language can be switched at run time; it starts as the UI
        /// culture of the thread that first touches the class.
        /// </summary>
        public static CultureInfo CurrentCulture { get; set; } = CultureInfo.CurrentUICulture;
    }

    /// <summary>
    /// 界面文字资源
    /// </summary>
    public static class GlobalResource
    {
        /// <summary>
        /// Builds a new ResourceManager on every call, with className as the base name of a
        /// resource embedded in this assembly. GetString falls back through parent cultures, gives
        /// null for an unknown key, and throws when no resource with that base name exists.
        /// </summary>
        public static string GetResourceValue(CultureInfo culture, string className, string key)
        {
            return new ResourceManager(className, typeof(GlobalResource).Assembly).GetString(key, culture);
        }
    }
}
