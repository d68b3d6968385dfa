// The start command: plays the phone's part for MusicPlayer. Launches the app on the library file
// given, then reads one command a line from standard input and prints the screen after each, until
// input ends. A message box is printed and the next input line answers it (ok or cancel).
using System;
using System.Windows;
using Microsoft.Xna.Framework.Media;
using WindowsPhone.Host;

namespace PhoneShell
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: dotnet run --project stubs/PhoneShell -- LIBRARY_FILE");
                return 2;
            }
            Phone phone = new Phone(typeof(MusicPlayer.App), args[0]);
            phone.Answer = (text, caption, button) =>
            {
                Console.WriteLine("== message box: " + caption);
                Console.WriteLine(text);
                Console.WriteLine(button == MessageBoxButton.OKCancel ? "[ok] [cancel]" : "[ok]");
                string answer = Console.ReadLine();
                Console.WriteLine("> " + answer);
                return answer != null && answer.Trim().ToLowerInvariant() == "cancel" ? MessageBoxResult.Cancel : MessageBoxResult.OK;
            };
            phone.Launch();
            Console.Write(phone.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0)
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                try
                {
                    Run(phone, w);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
                Console.Write(phone.Screen());
            }
            return 0;
        }

        private static void Run(Phone phone, string[] w)
        {
            if (phone.Page == null && w[0] != "launch" && w[0] != "wait" && w[0] != "battery" && w[0] != "system")
            {
                throw new InvalidOperationException("the app is closed: launch it first");
            }
            switch (w[0])
            {
                case "click": phone.Click(w[1]); break;
                case "tap": phone.Tap(w[1], int.Parse(w[2])); break;
                case "scroll": phone.Scroll(w[1], int.Parse(w[2])); break;
                case "switch": phone.Switch(w[1]); break;
                case "slide": phone.Slide(w[1], double.Parse(w[2])); break;
                case "pivot": phone.Swipe(int.Parse(w[1])); break;
                case "wait": phone.Wait(double.Parse(w[1])); break;
                case "backkey": phone.BackKey(); break;
                case "launch": phone.Launch(); break;
                case "battery": phone.SetBattery(int.Parse(w[1])); break;
                case "system":
                    switch (w[1])
                    {
                        case "pause": MediaPlayer.Pause(); break;
                        case "resume": MediaPlayer.Resume(); break;
                        case "stop": MediaPlayer.Stop(); break;
                        case "play": MediaPlayer.Play(new MediaLibrary().Songs[int.Parse(w[2])]); break;
                        case "game": phone.Game(w[2] == "on"); break;
                        default: throw new ArgumentException("system pause|resume|stop|play SONG_INDEX|game on|game off");
                    }
                    break;
                default:
                    throw new ArgumentException("commands: click, tap, scroll, switch, slide, pivot, wait, backkey, launch, battery, system");
            }
        }
    }
}
