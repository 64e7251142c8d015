/*
 * Declares access to a status bar's DevExpress BarManager.
 */
using DevExpress.XtraBars;

namespace StatusBar
{
    interface IStatusBar
    {
        BarManager GetBarManager();
    }
}
