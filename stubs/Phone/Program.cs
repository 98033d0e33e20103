// Stand-in for the phone: reads one command a line and prints the app's current page after each (see Host.cs).
var phone = new Phone.Host(Console.Out);
string line;
while ((line = Console.ReadLine()) != null && line.Trim().ToLowerInvariant() != "quit")
    phone.Do(line);
