// The phone as a console: launches the app's MainLauncher activity on the stand-in host, prints
// the screen, then takes one command a line and prints the host's new log lines and the screen.
// tap NAME [N] | type NAME TEXT | drag NAME DY | back | wait MS | network on|off | allow | deny | screen | quit
using StandIn;

var device = new Device();
device.OnEnded += how =>
{
    Console.WriteLine("app ended: " + how);
    Environment.Exit(0);
};
device.Launch();
device.RunFor(2000);
Show();

string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    try
    {
        switch (words[0])
        {
            case "tap": device.Tap(words[1], words.Length > 2 ? int.Parse(words[2]) : 0); break;
            case "type": device.Type(words[1], words.Length > 2 ? words[2] : ""); break;
            case "drag": device.Drag(words[1], float.Parse(words[2])); break;
            case "back": device.Back(); break;
            case "wait": device.RunFor(int.Parse(words[1])); break;
            case "network": device.SetNetwork(words[1] == "on"); break;
            case "allow": device.AnswerPermissions(true); break;
            case "deny": device.AnswerPermissions(false); break;
            case "screen": break;
            case "quit": return;
            default: Console.WriteLine("unknown command: " + words[0]); continue;
        }
    }
    catch (Exception e) when (e is InvalidOperationException or IndexOutOfRangeException or FormatException)
    {
        Console.WriteLine("! " + e.Message);
    }
    device.RunFor(300);
    Show();
}

void Show()
{
    foreach (var entry in device.NewLog())
        Console.WriteLine("log: " + entry);
    Console.Write(device.Screen());
}
