using System.Drawing;

namespace SearchHelper.Uninstaller
{
    /// <summary>
    /// One installed program, as its uninstall entry describes it.
    /// </summary>
    public class ProgramInfo
    {
        public string DisplayName { get; set; }

        /// <summary>
        /// The entry's icon location, such as "C:\app.exe,0", possibly in quotes.
        /// </summary>
        public string DisplayIcon { get; set; }

        public Icon Icon { get; set; }
    }
}
