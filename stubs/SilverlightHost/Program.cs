// Example: the short program that does the Silverlight plug-in's part and no more. It starts the
// App at the address given, prints the screen, then takes a line at a time from standard input:
// "/Module/View/..." is typed into the browser's address, "click NAME" clicks that element.
using System;
using PrismNavigation.App;
using SilverlightStandIn;

namespace SilverlightHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var host = new PluginHost(Console.Out);
            host.Start(() => new App(), args.Length > 0 ? args[0] : string.Empty);
            host.Run();
            Console.Write(host.Screen());

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                Console.WriteLine();
                Console.WriteLine("> " + line);
                if (line.StartsWith("/"))
                {
                    host.Type(line);
                }
                else if (line.StartsWith("click "))
                {
                    host.Click(line.Substring("click ".Length).Trim());
                }
                else
                {
                    Console.WriteLine("Type an address that starts with /, or click NAME.");
                    continue;
                }

                host.Run();
                Console.Write(host.Screen());
            }
        }
    }
}
