// The stand-in for the outside mail server that MailManager sends its test mail to: a fake SMTP
// server (the netDumbster package) on this machine that prints each mail it receives, from, to,
// subject and body. It runs beside the game until Ctrl+C:
//
//   dotnet run --project stubs/MailServer -- [port]
//
// The port is 2525 unless given, the one the boot scene (example/Scenes.cs) gives MailManager.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using netDumbster.smtp;

public static class Program
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 2525;
        using SimpleSmtpServer server = SimpleSmtpServer.Start(port);
        server.MessageReceived += (sender, e) =>
        {
            SmtpMessage mail = e.Message;
            Console.WriteLine("Mail from " + mail.FromAddress + " to " + string.Join(", ", mail.ToAddresses.Select(a => a.ToString())));
            Console.WriteLine("  Subject: " + mail.Subject);
            Console.WriteLine("  Body: " + mail.MessageParts[0].BodyData);
        };
        Console.WriteLine("Mail server listening on port " + port);
        Thread.Sleep(Timeout.Infinite);
    }
}
