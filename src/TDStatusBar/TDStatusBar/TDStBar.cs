using Borland.Delphi;
using Borland.Delphi.System;
using Borland.Vcl;
using Borland.Vcl.Units;

namespace TDStBar.Units {
	public sealed class TDStBar
	{
		public static void Register()
		{
			Borland.Delphi.__na21253d601aa31a4612b438b[] unnamed0 = new Borland.Delphi.__na21253d601aa31a4612b438b[1];

			unnamed0[0] = TTDStatusBar.TTDStatusBarClass.Instance;

			Classes.RegisterComponents("TestDirector", unnamed0);
		}

	}
}
