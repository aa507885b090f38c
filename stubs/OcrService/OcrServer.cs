// Stand-in for the OCR web service: takes a POSTed picture on 127.0.0.1 and reads it with Debian's tesseract (Danish and English).
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace OcrService
{
    public class OcrServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();

        public OcrServer(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(serve);
        }

        async Task serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => handle(context));
            }
        }

        void handle(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                if (context.Request.HttpMethod != "POST" || context.Request.Url.AbsolutePath != "/restservices/processDocument")
                {
                    response.StatusCode = 404;
                    return;
                }
                var picture = Path.GetTempFileName();
                using (var file = File.Create(picture)) context.Request.InputStream.CopyTo(file);
                var text = Read(picture);
                File.Delete(picture);
                var pages = text.Length == 0 ? new string[0][] : new[] { new[] { text } };
                var body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(new { OCRText = pages }));
                response.ContentType = "application/json";
                response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("OCR failed: " + e.Message);
                response.StatusCode = 500;
            }
            finally
            {
                response.Close();
            }
        }

        public static string Read(string picture)
        {
            var start = new ProcessStartInfo("tesseract", "\"" + picture + "\" stdout -l dan+eng")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (var process = Process.Start(start))
            {
                var errors = process.StandardError.ReadToEndAsync();
                var text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0) throw new InvalidOperationException("tesseract: " + errors.Result);
                return text.Trim();
            }
        }

        public void Dispose()
        {
            if (!listener.IsListening) return;
            listener.Stop();
            listener.Close();
        }

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            using (new OcrServer(port))
            {
                Console.WriteLine("OCR stand-in on http://127.0.0.1:" + port + "/restservices/processDocument");
                Console.WriteLine("Press Ctrl+C to stop.");
                var stopped = new System.Threading.ManualResetEvent(false);
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopped.Set(); };
                stopped.WaitOne();
            }
        }
    }
}
