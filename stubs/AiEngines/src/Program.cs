// Stand-in for the AI recognition services that vendors install on the POS (YuanMang, EvdaRen, ShiFang, AoShi, ChangShi).
// Start: mono AiEngines.exe <goods file> [yuanmang|evdaren|shifang|aoshi|changshi ...]; listens on 127.0.0.1 at each session's port.
// Data: the goods file, one line "code,score,name" per goods the camera sees; study adds lines, delete removes them.
// Tests start the same listeners in-process (new EvdaRenEngine(new Goods(file)).Start()).
using System;
using System.Collections.Generic;
using System.Linq;

namespace AiEngines
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: AiEngines.exe <goods file> [yuanmang|evdaren|shifang|aoshi|changshi ...]");
                return;
            }
            var goods = new Goods(args[0]);
            var names = args.Length > 1 ? args.Skip(1).Select(x => x.ToLowerInvariant()).ToList()
                                        : new List<string> { "yuanmang", "evdaren", "shifang", "aoshi", "changshi" };
            var engines = new List<EngineListener>();
            foreach (var name in names)
            {
                switch (name)
                {
                    case "yuanmang": engines.Add(new YuanMangEngine(goods).Start()); break;
                    case "evdaren": engines.Add(new EvdaRenEngine(goods).Start()); break;
                    case "shifang": engines.Add(new ShiFangEngine(goods).Start()); break;
                    case "aoshi": engines.Add(new AoShiEngine(goods).Start()); break;
                    case "changshi": engines.Add(new ChangShiEngine(goods).Start()); break;
                    default: Console.WriteLine("unknown engine " + name); break;
                }
            }
            Console.WriteLine("AI engine stand-ins running: " + string.Join(", ", names) + " (Enter to stop)");
            Console.ReadLine();
            engines.ForEach(e => e.Dispose());
        }
    }
}
