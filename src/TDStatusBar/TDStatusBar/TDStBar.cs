/*
 * Registers TTDStatusBar with the component palette under the "TestDirector" page, using its
 * shared class reference.
 */
using Borland.Delphi;
using Borland.Delphi.System;
using Borland.Vcl;
using Borland.Vcl.Units;

namespace TDStBar.Units {
	public sealed class TDStBar
	{
		public static void Register()
		{
			Borland.Delphi.TClass[] componentClasses = new Borland.Delphi.TClass[1];

			componentClasses[0] = TTDStatusBar.TTDStatusBarClass.Instance;

			Classes.RegisterComponents("TestDirector", componentClasses);
		}

	}
}
