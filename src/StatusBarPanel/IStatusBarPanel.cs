/*
 * Declares the dispatch-only COM interface through which script clients ask a status bar cell to
 * show its message popup or get its notification list.
 */
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace Aras.Client.Controls
{
    [ComVisible(true)]
    [Guid("8089B9DC-FA10-4CBA-A091-4D51EE534C66")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IStatusBarCellComIncoming
    {
        void ShowPopup(int timeout);

        [SuppressMessage("Microsoft.Design", "CA1024")]
        INotificationMessageCollectionComIncoming GetNotificationControl();
    }
}
