// Stand-in for the companion cleaner program, which is another product and not part of this
// repository. It only records each start: one line per launch, the arguments separated by tabs,
// appended to CleanMyPC.log beside the executable.
using System;
using System.IO;
using System.Reflection;

namespace CleanMyPC
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string log = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "CleanMyPC.log");
            File.AppendAllText(log, string.Join("\t", args) + Environment.NewLine);
        }
    }
}
