using System.Net;
using System.Net.Sockets;
using System.Reflection;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// The app on the phone stand-in, with the server stand-in on a free loopback port.
class App
{
    public static readonly string Server = StartServer();
    readonly StringWriter output = new StringWriter();
    readonly Phone.Host host;

    // A new user's phone, or with restart, the same phone once more.
    public App(bool restart = false)
    {
        if (!restart)
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
        host = new Phone.Host(output);
    }

    // A phone whose app has the server stand-in saved.
    public static App Saved()
    {
        var app = new App();
        app.Do("go Parámetro(s)", "type URL = " + Server, "tap Testear", "tap Guardar");
        return app;
    }

    // Runs the commands and gives what the last one printed.
    public string Do(params string[] commands)
    {
        foreach (var command in commands)
        {
            output.GetStringBuilder().Clear();
            host.Do(command);
        }
        return output.ToString();
    }

    public static string FreeAddress()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var address = "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return address;
    }

    static string StartServer()
    {
        var address = FreeAddress();
        new Thread(() => Assembly.Load("Server").EntryPoint.Invoke(null, new object[] { new[] { "--urls", "http://" + address, "--Logging:LogLevel:Default=Warning" } })) { IsBackground = true }.Start();
        using var client = new HttpClient();
        for (var i = 0; ; i++)
            try
            {
                client.GetStringAsync("http://" + address + "/api/Sucursales").Wait();
                return address;
            }
            catch when (i < 100)
            {
                Thread.Sleep(100);
            }
    }
}
