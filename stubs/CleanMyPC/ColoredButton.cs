// Stand-in for the companion program's button (see Program.cs): a plain WPF Button.
using System.Windows.Controls;

namespace CleanMyPC.Controls.Buttons
{
    public class ColoredButton : Button
    {
    }
}
