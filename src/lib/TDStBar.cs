namespace TDStBar
{
	public partial class TTDStatusBar : Borland.Vcl.TPanel
	{
	}
}
