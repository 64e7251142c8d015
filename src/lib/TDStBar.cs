namespace TDStBar
{
	public class TTDStatusBar : Borland.Vcl.TPanel
	{
	}
}
