// Stand-in for the phone platform's start: runs the app, then reads one command a line from standard input.
using System;
using System.Globalization;

namespace Host
{
    static class Program
    {
        static void Main()
        {
            // A phone set up in Brazil: the app's texts, money placeholders ("250,00") and totals assume it.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("pt-BR");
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
