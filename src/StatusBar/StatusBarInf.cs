/*
 * Builds a DevExpress status bar for a host window and keeps its two text items updated.
 * Initialize calls ShowStatusBar, which first gets a BarManager through SetBarManager: the host's
 * own manager when IForm is set, otherwise a new manager attached to the control passed to
 * SetContainer. It then adds a user submenu holding login name, display name, local IP and version
 * entries, followed by a stretching dynamic text item and a content-sized time item. User names
 * and version are read once while the bar is built, while the two status strings are pushed into
 * their items by their setters, which therefore need Initialize to have run first.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using ClassDefine;
using System.IO;
using Global;

namespace StatusBar
{
    /// <summary>
    /// Plugs into the host through IComponent, where most geometry and handle members are fixed
    /// stubs, and exposes its manager through IStatusBar.
    /// </summary>
    public class StatusBarInf:IComponent,IStatusBar
    {
        /// <summary>
        /// IC PC系统窗体接口
        /// </summary>
        private object _iForm = null;
        /// <summary>
        /// 用户
        /// </summary>
        private string _UserName = "";
        /// <summary>
        /// 操作员中文名
        /// </summary>
        private string _UserNameZH = "";
        /// <summary>
        /// 系统版本
        /// </summary>
        private string _Version = "";
        /// <summary>
        /// 动态状态栏显示字符串
        /// </summary>
        private string _DynamicStatteStr = "";
        /// <summary>
        /// 时间状态栏显示字符串
        /// </summary>
        private string _TimeStatteStr = "";
        /// <summary>
        /// 状态栏管理类
        /// </summary>
        private BarManager barManager;
        /// <summary>
        /// 状态栏托管控件
        /// </summary>
        private Control container;
        /// <summary>
        /// 动态状态条子项
        /// </summary>
        private BarStaticItem vDynamicStatteItem;
        /// <summary>
        /// 时间状态条子项
        /// </summary>
        private BarStaticItem vTimeStatteItem;
        /// <summary>
        /// 状态条右键菜单
        /// </summary>
        private PopupMenu popupMenu1;

        /// <summary>
        /// Host form object; SetBarManager casts it with as to IMainForm, so a non-IMainForm value
        /// makes the GetBarManager call throw, which is caught and shown, leaving barManager unset.
        /// </summary>
        public object IForm
        {
            get { return _iForm; }
            set { _iForm = value; }
        }
        /// <summary>
        /// Read only when ShowStatusBar builds the submenu, so a change after Initialize does not
        /// update any caption.
        /// </summary>
        public string UserName
        {
            get { return _UserName; }
            set
            {
                _UserName = value;
            }
        }

        /// <summary>
        /// Preferred as the submenu caption when not blank; SetPropertyValue has no key for it, so
        /// only direct property access sets it.
        /// </summary>
        public string UserNameZH
        {
            get { return _UserNameZH; }
            set { _UserNameZH = value; }
        }

        /// <summary>
        /// Appended to the localized version label, and like the user names read only once while
        /// the bar is built.
        /// </summary>
        public string Version
        {
            get { return _Version; }
            set { _Version = value; }
        }


        /// <summary>
        /// Writes the field first and then the item caption; vDynamicStatteItem is null until
        /// ShowStatusBar creates it, so this setter needs Initialize to have run.
        /// </summary>
        public string DynamicStatteStr
        {
            get { return _DynamicStatteStr; }
            set 
            {
                _DynamicStatteStr = value;
                vDynamicStatteItem.Caption = _DynamicStatteStr;
            }
        }

        /// <summary>
        /// Same precondition as DynamicStatteStr: vTimeStatteItem exists only after ShowStatusBar
        /// has built the bar.
        /// </summary>
        public string TimeStatteStr
        {
            get { return _TimeStatteStr; }
            set 
            {
                _TimeStatteStr = value; 
                vTimeStatteItem.Caption = _TimeStatteStr;
            }
        }

        /// <summary>
        /// Every call adds a fresh set of items to the manager, and any exception while building is
        /// caught here and shown in a message box.
        /// </summary>
        private void ShowStatusBar()
        {
            try
            {
                SetBarManager(); //设置状态条管理
                // A manager taken from the host may already own a status bar, which is then
                // reused; if SetBarManager left barManager null, this line throws into the catch
                // below.
                if (barManager.StatusBar == null)
                    barManager.StatusBar = new Bar(barManager, "Status");
                BarSubItem subItem = new BarSubItem();//用户信息子菜单
                // Whitespace-only display names count as missing, so a name of " " makes the
                // submenu show the login name instead.
                if (_UserNameZH != null && _UserNameZH.Trim() != "")
                    subItem.Caption = _UserNameZH;
                else
                    subItem.Caption = _UserName;
                // Ids come from the manager so each item is unique within it, and the name is the
                // id as text, e.g. id 7 gives name "7".
                subItem.Id = barManager.GetNewItemId();
                subItem.Name = subItem.Id.ToString();

                //加载图像
                if (File.Exists(SystemConst.ICOImagePath + "Status1.png"))
                {
                    System.Drawing.Image img = System.Drawing.Image.FromFile(SystemConst.ICOImagePath + "Status1.png");
                    //这里为了调整图片大小使用了托管的图像缩放功能
                    subItem.Glyph = img.GetThumbnailImage(16, 16, null, System.IntPtr.Zero);
                    // CaptionGlyph shows both text and icon; it is set only when Status1.png
                    // exists, so without the file the submenu shows text alone.
                    subItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                }

                // BeginGroup places a separator before the submenu on the status bar.
                barManager.StatusBar.ItemLinks.Add(subItem).BeginGroup = true;
                barManager.Items.Add(subItem);

                // img1 stays null when Status2.png is absent, and each submenu entry below is then
                // left without an icon.
                System.Drawing.Image img1 = null;
                if (File.Exists(SystemConst.ICOImagePath + "Status2.png"))
                {
                    img1 = System.Drawing.Image.FromFile(SystemConst.ICOImagePath + "Status2.png");
                }

                BarItem buttItem;
                //用户民
                buttItem = new BarButtonItem();
                // Caption is the localized label followed directly by the value, with no separator
                // added between them.
                buttItem.Caption = GlobalResource.GetResourceValue(GlobalCulture.CurrentCulture, "StatusBar.StatusBarInf", "UserName") + _UserName;
                buttItem.Id = barManager.GetNewItemId();
                buttItem.Name = buttItem.Id.ToString();
                if (img1 != null)
                     buttItem.Glyph = img1.GetThumbnailImage(16, 16, null, System.IntPtr.Zero); 
                // The false argument adds the entry to the submenu without starting a new group,
                // so the four entries run without separators.
                subItem.LinksPersistInfo.Add(new LinkPersistInfo(buttItem, false));
                barManager.Items.Add(buttItem); 
                //操作员汉字名
                buttItem = new BarButtonItem();
                buttItem.Caption = GlobalResource.GetResourceValue(GlobalCulture.CurrentCulture, "StatusBar.StatusBarInf", "RealUserName") +  _UserNameZH;
                buttItem.Id = barManager.GetNewItemId();
                buttItem.Name = buttItem.Id.ToString();
                if (img1 != null)
                    buttItem.Glyph = img1.GetThumbnailImage(16, 16, null, System.IntPtr.Zero); 
                subItem.LinksPersistInfo.Add(new LinkPersistInfo(buttItem, false));
                barManager.Items.Add(buttItem);

                //本机IP 
                buttItem = new BarButtonItem();
                // The address comes from SystemConst rather than from this object, so it cannot be
                // set through SetPropertyValue.
                buttItem.Caption = GlobalResource.GetResourceValue(GlobalCulture.CurrentCulture, "StatusBar.StatusBarInf", "Address") + SystemConst.c_LocalIP;
                buttItem.Id = barManager.GetNewItemId();
                buttItem.Name = buttItem.Id.ToString();
                if (img1 != null)
                    buttItem.Glyph = img1.GetThumbnailImage(16, 16, null, System.IntPtr.Zero); 
                subItem.LinksPersistInfo.Add(new LinkPersistInfo(buttItem, false));
                barManager.Items.Add(buttItem);

                //系统版本
                buttItem = new BarButtonItem();
                buttItem.Caption = GlobalResource.GetResourceValue(GlobalCulture.CurrentCulture, "StatusBar.StatusBarInf", "Version") + _Version;
                buttItem.Id = barManager.GetNewItemId();
                buttItem.Name = buttItem.Id.ToString();
                if (img1 != null)
                    buttItem.Glyph = img1.GetThumbnailImage(16, 16, null, System.IntPtr.Zero); 
                subItem.LinksPersistInfo.Add(new LinkPersistInfo(buttItem, false));
                barManager.Items.Add(buttItem);


                //动态状态栏
                vDynamicStatteItem = new BarStaticItem();
                vDynamicStatteItem.Border = BorderStyles.NoBorder;//边框显示形式
                // Added after the submenu and given spring sizing below, so it takes the remaining
                // width and leaves the time item at the right end.
                barManager.StatusBar.ItemLinks.Add(vDynamicStatteItem).BeginGroup = true;
                vDynamicStatteItem.Caption = _DynamicStatteStr;
                //子元素自动填充整个空间
                vDynamicStatteItem.AutoSize = BarStaticItemSize.Spring;

                //时间状态栏
                vTimeStatteItem = new BarStaticItem();
                vTimeStatteItem.Border = BorderStyles.NoBorder;//边框显示形式
                barManager.StatusBar.ItemLinks.Add(vTimeStatteItem).BeginGroup = true;
                vTimeStatteItem.Caption = _TimeStatteStr;
                //子元素按内容调整大小
                vTimeStatteItem.AutoSize = BarStaticItemSize.Content;

                //创建状态条右键菜单 
                popupMenu1 = new DevExpress.XtraBars.PopupMenu(barManager);  
            }
            catch (Exception ex)
            {
                // Reports the error but does not rethrow, so Initialize still returns its success
                // text.
                MessageBox.Show(ex.Message, GlobalResource.GetResourceValue(GlobalCulture.CurrentCulture, "StatusBar.StatusBarInf", "FailToLoadStatusBar"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 设置状态条管理对象
        /// </summary>
        private void SetBarManager()
        {
            // Two sources for the manager: the host form's own when IForm is set, otherwise a new
            // one hosted in the container.
            if (IForm != null)
            {
                try
                {
                    IMainForm form = IForm as IMainForm;
                    // as yields null for hosts that are not IMainForm, and the call then throws;
                    // the catch shows it and barManager keeps its previous value.
                    barManager = form.GetBarManager() as BarManager;//获取状态条
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, GlobalResource.GetResourceValue(GlobalCulture.CurrentCulture, "StatusBar.StatusBarInf", "FailToGetBarManager"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                try
                {
                    // The manager is created before the container check, so with no container it
                    // stays assigned but attached to no form; the return only leaves this method
                    // and ShowStatusBar continues with it.
                    barManager = new BarManager();
                    if (container != null)
                        barManager.Form = container;
                    else
                    {
                        MessageBox.Show(GlobalResource.GetResourceValue(GlobalCulture.CurrentCulture, "StatusBar.StatusBarInf", "UnspecifiedContainer"), GlobalResource.GetResourceValue(GlobalCulture.CurrentCulture, "StatusBar.StatusBarInf", "Error"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, GlobalResource.GetResourceValue(GlobalCulture.CurrentCulture, "StatusBar.StatusBarInf", "FailToCreateStatusBarContainer"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

        }




        #region IComponent 成员

        public string GetEventParameter()
        {

            return "";
        }

        /// <summary>
        /// Always 0; no handle is stored and SetHandle ignores its argument.
        /// </summary>
        public int GetHandle()
        {

            return 0;
        }

        public int GetHeight()
        {

            return 0;
        }

        public string GetIdentifier()
        {

            return "";
        }

        public int GetLeft()
        {
            return 0;
        }

        public int GetTop()
        {

            return 0;
        }

        public bool GetVisible()
        {
            // Reads the built bar, so barManager and its StatusBar must have been set up by
            // Initialize.
            return barManager.StatusBar.Visible;
        }

        public int GetWidth()
        {
            return 0;
        }

        /// <summary>
        /// Parameter is not used; the success text is returned in every case, since failures are
        /// only reported through message boxes.
        /// </summary>
        public string Initialize(string Parameter)
        {
            try
            {
                ShowStatusBar();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, GlobalResource.GetResourceValue(GlobalCulture.CurrentCulture, "StatusBar.StatusBarInf", "ErrorOfInitStatusBar"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return GlobalResource.GetResourceValue(GlobalCulture.CurrentCulture, "StatusBar.StatusBarInf", "SuccessToCreateStatusBar");
        }

        /// <summary>
        /// No method names are dispatched; every call returns an empty string.
        /// </summary>
        public string Invoke(string MethodName, string Parameter)
        {

            return "";
        }

        public void Position(int Left, int Top)
        {
        }

        public void Redraw()
        {
        }

        public void Resize(int Width, int Height)
        {
        }

        /// <summary>
        /// Must be called before Initialize when IForm is null, or SetBarManager reports an
        /// unspecified container.
        /// </summary>
        public void SetContainer(Control Container)
        {
            container = Container;
        }

        public void SetHandle(int Handle)
        {
        }

        /// <summary>
        /// Returns "True" when a known name is set, otherwise localized text; names are matched
        /// case-sensitively and a null value never reaches the switch.
        /// </summary>
        public string SetPropertyValue(string PropertyName, object PropertyValue)
        {
            if (PropertyValue != null)
            {
                switch (PropertyName)
                {
                    // Only these four names are handled; Version and UserNameZH fall to the
                    // default branch.
                    case "IForm":
                        IForm = PropertyValue;
                        break;
                    case "UserName":
                        UserName = PropertyValue.ToString();
                        break;
                    case "DynamicStatteStr":
                        DynamicStatteStr = PropertyValue.ToString();
                        break;
                    case "TimeStatteStr":
                        TimeStatteStr = PropertyValue.ToString();
                        break;
                    default:
                        return GlobalResource.GetResourceValue(GlobalCulture.CurrentCulture, "StatusBar.StatusBarInf", "UnassignedValue");
                }
            }
            else
            {
                return GlobalResource.GetResourceValue(GlobalCulture.CurrentCulture, "StatusBar.StatusBarInf", "NullValue");
            }

            return "True";
        }
        

        /// <summary>
        /// Same precondition as GetVisible: the status bar must already exist.
        /// </summary>
        public void SetVisible(bool Visible)
        {
            barManager.StatusBar.Visible = Visible;
        }



        #endregion




        #region IStatusBar 成员

        /// <summary>
        /// Null until SetBarManager succeeds during Initialize.
        /// </summary>
        public BarManager GetBarManager()
        {
            return barManager;
        }

        #endregion
    }
}
