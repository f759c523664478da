// Stand-in data: the goods an AI engine stand-in "sees" on the tray, one line "code,score,name" each.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace AiEngines
{
    /// <summary>
    /// A goods file shared by the engine stand-ins: recognition reads it, study adds to it, delete removes from it.
    /// </summary>
    public class Goods
    {
        private readonly string _file;
        private readonly object _lock = new object();

        public Goods(string file)
        {
            _file = file;
        }

        public class Item
        {
            public string Code;
            public double Score;
            public string Name;
        }

        /// <summary>The goods on the tray; none when the file is missing.</summary>
        public List<Item> Read()
        {
            lock (_lock)
            {
                if (!File.Exists(_file)) return new List<Item>();
                return File.ReadAllLines(_file, Encoding.UTF8)
                    .Select(l => l.Split(new[] { ',' }, 3))
                    .Where(p => p.Length >= 2 && p[0].Length > 0)
                    .Select(p => new Item
                    {
                        Code = p[0],
                        Score = double.TryParse(p[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var s) ? s : 0,
                        Name = p.Length > 2 ? p[2] : p[0]
                    }).ToList();
            }
        }

        /// <summary>Study: the taught goods is seen from now on.</summary>
        public void Add(string code, string name)
        {
            lock (_lock)
            {
                var lines = File.Exists(_file) ? File.ReadAllLines(_file, Encoding.UTF8).ToList() : new List<string>();
                lines.RemoveAll(l => l.Split(',')[0] == code);
                lines.Add($"{code},100,{name ?? code}");
                File.WriteAllLines(_file, lines, Encoding.UTF8);
            }
        }

        /// <summary>Delete the learned goods; a null code clears all.</summary>
        public void Remove(string code)
        {
            lock (_lock)
            {
                if (!File.Exists(_file)) return;
                var lines = File.ReadAllLines(_file, Encoding.UTF8).ToList();
                lines.RemoveAll(l => code == null || l.Split(',')[0] == code);
                File.WriteAllLines(_file, lines, Encoding.UTF8);
            }
        }
    }
}
