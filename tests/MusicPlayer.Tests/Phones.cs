using System;
using System.IO;
using System.Linq;
using WindowsPhone.Host;
using Xunit;

// The platform stand-in is static (one phone, one player, one clock): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MusicPlayer.Tests
{
    internal static class Phones
    {
        /// <summary>A new phone with an empty isolated store, the app launched on a library file (a name in the tests' folder, or a path).</summary>
        public static Phone Launch(string library = "library.txt")
        {
            Phone.ClearStore();
            Phone phone = new Phone(typeof(App), Path.Combine(AppContext.BaseDirectory, library));
            phone.Launch();
            return phone;
        }

        public static string Text(this Phone phone, string name)
        {
            return phone.Find<System.Windows.Controls.TextBlock>(name).Text;
        }

        /// <summary>The screen's line for row n of the list on screen, without its indent.</summary>
        public static string Row(this Phone phone, int n)
        {
            return phone.Screen().Split('\n').Single(l => l.StartsWith("  " + n + ". ")).Trim();
        }
    }
}
