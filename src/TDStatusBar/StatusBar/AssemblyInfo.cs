using Borland.Delphi.System;

namespace StatusBar.Units {
    public sealed class AssemblyInfo
    {
        public const string KEY_FILE_NAME = "..\\..\\..\\..\\include\\LrAnalysis.snk";
    }

} // Units
