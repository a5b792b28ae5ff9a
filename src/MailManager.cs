/*
 * Sends a fixed test email whenever Space is pressed. SendMail builds an HTML message and
 * configures an SmtpClient from the server and port fields with explicit credentials. It then
 * sends synchronously from inside Update.
 */
using UnityEngine;
using System.Net.Mail;
using System.Net;
public class MailManager : MonoBehaviour 
{
    // The mail server (SMTP) and its port.
    public string server = "smtp.gmail.com";
    public int port = 587;

    MailMessage message;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
            SendMail();
    }

    void SendMail()
    {
        message = new MailMessage();
        //收件人邮箱，多收件人中间用逗号隔开
        message.To.Add("player@mail.example, player@mail.example");
        message.Subject = "Test message from Unity";
        message.Body = "Message test:<br>Second line";
        //这值必须为true，否则乱码
        message.IsBodyHtml = true;
        //这是你的邮箱，Display Name可以随便填，但在某些email服务器上会被伪装
        message.From = new MailAddress("player@mail.example", "Im the guy");

        //邮件服务器，可以替换成QQ邮箱或者火狐邮箱，但这里要选择用哪一家公司的邮件服务器
        var smtpserver = new SmtpClient(server, port);
        smtpserver.DeliveryMethod = SmtpDeliveryMethod.Network;//指定电子邮件发送方式
        smtpserver.EnableSsl = false; //SMTP服务器是否要求SSL连接
        smtpserver.UseDefaultCredentials = false; //是否与请求一起发送默认凭据
        smtpserver.Credentials = new NetworkCredential("player@mail.example", "YOUR_PASSWORD");//很重要，这里是你邮箱登录用的密码
        // The timeout is in milliseconds, so 20000 means Send can block the frame for up to 20
        // seconds. A failure throws out of Update before the log line.
        smtpserver.Timeout = 20000;
        smtpserver.Send(message);
        Debug.Log("Mail sent");
    }
}
