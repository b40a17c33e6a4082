// Stand-in for the vendor's licence server, which can't be had here. It listens at the program's LicenseServer
// address (http://localhost:8087/ unless an argument names another) and always refuses: an activation request gets
// a licence with status REFUSED and no signature, a deactivation request a line saying the serial is not registered.
using System;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace LicenseServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(args.Length > 0 ? args[0] : "http://localhost:8087/");
            listener.Start();
            Console.WriteLine("Licence server stand-in listening; every request is refused.");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                var query = context.Request.QueryString;
                string answer;
                if (context.Request.Url.AbsolutePath.EndsWith("/deactivate"))
                {
                    answer = "Serial " + query["serial"] + " is not registered for product " + query["product"] + ".";
                }
                else if (context.Request.Url.AbsolutePath.EndsWith("/activate"))
                {
                    answer = new XElement("licenses", new XElement("license",
                        new XElement("product", query["product"]),
                        new XElement("plan", ""),
                        new XElement("email_id", query["email"]),
                        new XElement("machine_id", query["machine"]),
                        new XElement("serial_no", query["serial"]),
                        new XElement("start_date", ""),
                        new XElement("expire_date", ""),
                        new XElement("signature", ""),
                        new XElement("status", "REFUSED"))).ToString();
                }
                else
                {
                    context.Response.StatusCode = 404;
                    answer = "Not found";
                }
                byte[] body = Encoding.UTF8.GetBytes(answer);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
