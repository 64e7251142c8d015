/*
 * Declares the contract between a host program and the components it loads, and the host's main
 * form. Through it the host places, sizes, shows and hides a component, drives it with string
 * parameters and string results, and hands it a WinForms container; the main form exposes its bar
 * manager as a plain object.
 */
using System.Windows.Forms;

namespace ClassDefine
{
    /// <summary>
    /// 宿主程序加载的组件接口
    /// </summary>
    public interface IComponent
    {
        string GetEventParameter();
        int GetHandle();
        int GetHeight();
        string GetIdentifier();
        int GetLeft();
        int GetTop();
        bool GetVisible();
        int GetWidth();
        string Initialize(string Parameter);
        string Invoke(string MethodName, string Parameter);
        void Position(int Left, int Top);
        void Redraw();
        void Resize(int Width, int Height);
        void SetContainer(Control Container);
        void SetHandle(int Handle);
        string SetPropertyValue(string PropertyName, object PropertyValue);
        void SetVisible(bool Visible);
    }

    /// <summary>
    /// 宿主程序主窗体接口
    /// </summary>
    public interface IMainForm
    {
        object GetBarManager();
    }
}
