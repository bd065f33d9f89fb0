// Stand-in for the phone platform's start: runs the app, then reads one command a line from standard input.
using System;

namespace Host
{
    static class Program
    {
        static void Main()
        {
            var phone = Phone.Start();
            Console.Write(phone.Take());
            Console.WriteLine("commands: show | tap X | type X TEXT | done X | pick X VALUE | answer TEXT | back");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                if (line.Trim() == "quit") break;
                if (Console.IsInputRedirected) Console.WriteLine("> " + line.Trim());
                Console.Write(phone.Run(line));
            }
        }
    }
}
