// Stand-in for the AI recognition services that vendors install on the POS (YuanMang, EvdaRen, ShiFang, AoShi, ChangShi), all reporting not activated.
// No licence is behind the stand-ins: each refuses every activation code and trial.
// Start: mono AiEngines.exe [yuanmang|evdaren|shifang|aoshi|changshi ...]; listens on 127.0.0.1 at each session's port.
// Tests start the same listeners in-process (new EvdaRenEngine().Start()).
// As LiuXiaoXiang's sanqingniaosdk.exe (copied to liuxiaoxiang\sdk\bin\ by that name) it is started by the session with
// "-port N -vc .. -vk ..": then it serves that engine on port N and exits after five idle minutes.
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
                using (var engine = new LiuXiaoXiangEngine(int.Parse(args[portArg + 1])).Start())
                {
                    while (DateTime.Now - engine.LastRequest < TimeSpan.FromMinutes(5))
                        System.Threading.Thread.Sleep(1000);
                }
                return;
            }
            var names = args.Length > 0 ? args.Select(x => x.ToLowerInvariant()).ToList()
                                        : new List<string> { "yuanmang", "evdaren", "shifang", "aoshi", "changshi" };
            var engines = new List<EngineListener>();
            foreach (var name in names)
            {
                switch (name)
                {
                    case "yuanmang": engines.Add(new YuanMangEngine().Start()); break;
                    case "evdaren": engines.Add(new EvdaRenEngine().Start()); break;
                    case "shifang": engines.Add(new ShiFangEngine().Start()); break;
                    case "aoshi": engines.Add(new AoShiEngine().Start()); break;
                    case "changshi": engines.Add(new ChangShiEngine().Start()); break;
                    default: Console.WriteLine("unknown engine " + name); break;
                }
            }
            Console.WriteLine("AI engine stand-ins running: " + string.Join(", ", names) + " (Enter to stop)");
            Console.ReadLine();
            engines.ForEach(e => e.Dispose());
        }
    }
}
