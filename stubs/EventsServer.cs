// Stand-in for the game's events server (it cannot be had here): on 127.0.0.1, at the port that
// the EVENTS_SERVER_PORT setting gives, it takes the events POSTed over HTTP and the SQS
// SendMessage calls, and keeps what it received.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

public class EventsServer : IDisposable
{
    /// <summary>
    /// Path is the request's path for an HTTP POST, the queue URL for an SQS message.
    /// </summary>
    public record Message(string Path, string Body);

    private readonly HttpListener _listener = new HttpListener();
    private readonly List<Message> _received = new List<Message>();

    public EventsServer()
    {
        Url = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("EVENTS_SERVER_PORT") ?? "8642") + "/";
        _listener.Prefixes.Add(Url);
        _listener.Start();
        _listener.BeginGetContext(OnRequest, null);
    }

    public string Url { get; }

    public List<Message> Received
    {
        get { lock (_received) return new List<Message>(_received); }
    }

    private void OnRequest(IAsyncResult result)
    {
        HttpListenerContext context;
        try
        {
            context = _listener.EndGetContext(result);
            _listener.BeginGetContext(OnRequest, null);
        }
        catch (ObjectDisposedException)
        {
            return;
        }
        catch (HttpListenerException)
        {
            return;
        }
        string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
        string answer = "";
        if (context.Request.Headers["X-Amz-Target"] == "AmazonSQS.SendMessage")
        {
            JsonElement request = JsonDocument.Parse(body).RootElement;
            body = request.GetProperty("MessageBody").GetString();
            Keep(new Message(request.GetProperty("QueueUrl").GetString(), body));
            string md5 = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(body))).ToLowerInvariant();
            answer = JsonSerializer.Serialize(new { MD5OfMessageBody = md5, MessageId = Guid.NewGuid().ToString() });
            context.Response.ContentType = "application/x-amz-json-1.0";
        }
        else
        {
            Keep(new Message(context.Request.Url.AbsolutePath, body));
        }
        byte[] bytes = Encoding.UTF8.GetBytes(answer);
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    private void Keep(Message message)
    {
        lock (_received) _received.Add(message);
    }

    public void Dispose()
    {
        _listener.Close();
    }
}
