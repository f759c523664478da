// Stand-in for the AI recognition services that vendors install on the POS (YuanMang, EvdaRen, ShiFang, AoShi, ChangShi).
// Start: mono AiEngines.exe <goods file> [yuanmang|evdaren|shifang|aoshi|changshi ...]; listens on 127.0.0.1 at each session's port.
// Data: the goods file, one line "code,score,name" per goods the camera sees; study adds lines, delete removes them.
// Tests start the same listeners in-process (new EvdaRenEngine(new Goods(file)).Start()).
// As LiuXiaoXiang's sanqingniaosdk.exe (copied to liuxiaoxiang\sdk\bin\ by that name) it is started by the session with
// "-port N -vc .. -vk ..": then it serves that engine on port N from $AI_ENGINES_GOODS (else goods.txt in its folder)
// and exits after five idle minutes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace AiEngines
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var portArg = Array.IndexOf(args, "-port");
            if (portArg >= 0 && portArg + 1 < args.Length)
            {
                var file = Environment.GetEnvironmentVariable("AI_ENGINES_GOODS");
                if (string.IsNullOrEmpty(file))
                    file = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "goods.txt");
                using (var engine = new LiuXiaoXiangEngine(int.Parse(args[portArg + 1]), new Goods(file)).Start())
                {
                    while (DateTime.Now - engine.LastRequest < TimeSpan.FromMinutes(5))
                        System.Threading.Thread.Sleep(1000);
                }
                return;
            }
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
