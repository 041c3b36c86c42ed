// Stand-in for the RMS server, the remote management server that players and their displays register with. It answers
// the REST calls of the RMS client (RMSClient) under /api/v1/ and keeps what clients register: gateways, assets, metadata,
// parameters and their values, control methods. A user queues a message for the clients with POST /queue (a <message>
// with <command> and <data>); GET /state shows everything kept, with the ids of the messages the clients carried out.
// It answers location and date/time calls in its location's time zone (an IANA id, default UTC).
// Usage: mono RmsServer.exe [prefix] [zone], default prefix http://127.0.0.1:8090/
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using RMSClient.XMLStructs;

namespace RmsServer
{
    public static class Program
    {
        static int nextId = 1;
        static readonly Dictionary<string, ClientGateway> clients = new Dictionary<string, ClientGateway>();
        static readonly Dictionary<string, Asset> assets = new Dictionary<string, Asset>();
        static readonly Dictionary<string, Dictionary<string, Parameter>> parameters = new Dictionary<string, Dictionary<string, Parameter>>();
        static readonly Dictionary<string, List<MetadataValue>> metadata = new Dictionary<string, List<MetadataValue>>();
        static readonly Dictionary<string, List<Method>> methods = new Dictionary<string, List<Method>>();
        static readonly List<ClientMessage> queue = new List<ClientMessage>();
        static readonly List<string> carriedOut = new List<string>();
        static string zone = "UTC";

        public static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(args.Length > 0 ? args[0] : "http://127.0.0.1:8090/");
            if (args.Length > 1)
            {
                zone = args[1];
            }
            listener.Start();
            Console.WriteLine("RMS server stand-in listening on " + listener.Prefixes.First());
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                string reply;
                try
                {
                    lock (queue)
                    {
                        reply = Answer(context.Request.HttpMethod, context.Request.Url.AbsolutePath.TrimEnd('/'), body);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    context.Response.StatusCode = 500;
                    reply = string.Empty;
                }
                if (reply == null)
                {
                    context.Response.StatusCode = 404;
                    reply = string.Empty;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = "application/xml";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        static T Load<T>(string xml)
        {
            return (T)RmsXmlLoader.Load(xml, typeof(T));
        }

        static string NewId()
        {
            return (nextId++).ToString();
        }

        static string Answer(string method, string path, string body)
        {
            string[] p = path.Split('/').Skip(1).Select(Uri.UnescapeDataString).ToArray();
            string call = method + " " + string.Join("/", p.Select((part, i) => i > 2 && part != "key" && (p[i - 1] == "clients" || p[i - 1] == "assets" || p[i - 1] == "key" || p[i - 1] == "messages") ? "*" : part));
            switch (call)
            {
                case "POST queue":
                    var message = Load<ClientMessage>(body);
                    message.Id = NewId();
                    queue.Add(message);
                    return message.ToString();
                case "GET state":
                    return State().ToString();
                case "GET api/server":
                case "GET api/v1/server":
                    return new RmsServerInfo { ApplicationVersion = "4.2.0", DatabaseVersion = "4.2.0", RfidEnabled = "false", SmtpEnabled = "false", TimesyncEnabled = "false", MinPollTime = "30", MaxPollTime = "300" }.ToString();
                case "PUT api/v1/clients/*":
                    var gateway = Load<ClientGateway>(body);
                    gateway.Id = clients.ContainsKey(p[3]) ? clients[p[3]].Id : NewId();
                    clients[p[3]] = gateway;
                    return gateway.ToString();
                case "GET api/v1/clients/*/location":
                    return clients.ContainsKey(p[3])
                        ? new RmsLocation { Id = "1", Version = "1", Name = "Lobby", Timezone = zone, Occupancy = "0", AssetLicensed = "true" }.ToString()
                        : null;
                case "GET api/v1/clients/*/messages":
                    return new RmsMessages { HotlistCounts = new List<Location>(), Messages = queue.ToList() }.ToString();
                case "DELETE api/v1/clients/*/messages/*":
                    string[] ids = p[5].Split(',');
                    carriedOut.AddRange(ids);
                    queue.RemoveAll(m => ids.Contains(m.Id));
                    return string.Empty;
                case "GET api/v1/clients/*/datetime":
                    TimeZoneInfo info = TimeZoneInfo.FindSystemTimeZoneById(zone);
                    DateTime local = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, info);
                    return new RmsDateTime { Value = local.ToString("s"), DstOffset = (info.GetUtcOffset(local) - info.BaseUtcOffset).TotalMinutes.ToString(),
                        InDst = info.IsDaylightSavingTime(local).ToString().ToLowerInvariant(), Timezone = zone, Utc = DateTime.UtcNow.ToString("s") }.ToString();
                case "PUT api/v1/assets/key/*":
                    var asset = Load<Asset>(body);
                    Asset known = assets.Values.FirstOrDefault(a => a.GlobalKey == p[4]);
                    asset.Id = known != null ? known.Id : NewId();
                    asset.GlobalKey = p[4];
                    asset.Location = "1";
                    assets[asset.Id] = asset;
                    return asset.ToString();
                case "POST api/v1/assets/*/metadata":
                    metadata[p[3]] = Load<MetadataValues>(body).Metadatavalues;
                    return body;
                case "POST api/v1/assets/*/params":
                    var registered = Load<Parameters>(body);
                    if (!parameters.ContainsKey(p[3]))
                    {
                        parameters[p[3]] = new Dictionary<string, Parameter>();
                    }
                    foreach (Parameter parameter in registered.ParameterList)
                    {
                        parameters[p[3]][parameter.Key ?? parameter.Name] = parameter;
                    }
                    return registered.ToString();
                case "POST api/v1/assets/*/params/values":
                    var values = Load<ParameterValues>(body);
                    var results = new ParamUpdateResultValues { ParameterResults = values.Parametervalues.Select(v => SetValue(p[3], v)).ToList() };
                    var text = new StringWriter();
                    var noNamespaces = new System.Xml.Serialization.XmlSerializerNamespaces();
                    noNamespaces.Add(string.Empty, string.Empty);
                    new System.Xml.Serialization.XmlSerializer(typeof(ParamUpdateResultValues)).Serialize(text, results, noNamespaces);
                    return text.ToString();
                case "PUT api/v1/assets/*/params/key/*/value":
                    var value = Load<ParameterValue>(body);
                    value.Key = p[6];
                    return SetValue(p[3], value).ToString();
                case "POST api/v1/assets/*/methods":
                    if (!methods.ContainsKey(p[3]))
                    {
                        methods[p[3]] = new List<Method>();
                    }
                    foreach (Method added in Load<Methods>(body).AssetMethods)
                    {
                        methods[p[3]].RemoveAll(m => m.Key == added.Key);
                        methods[p[3]].Add(added);
                    }
                    return body;
                default:
                    return null;
            }
        }

        static ParameterUpdateResult SetValue(string assetId, ParameterValue value)
        {
            Parameter parameter = parameters.ContainsKey(assetId) && parameters[assetId].ContainsKey(value.Key) ? parameters[assetId][value.Key] : null;
            if (parameter != null)
            {
                parameter.Value = value.Value;
            }
            return new ParameterUpdateResult();
        }

        static XElement State()
        {
            return new XElement("state",
                new XElement("clients", clients.Select(c => new XElement("client", new XAttribute("uid", c.Key), new XAttribute("id", c.Value.Id), new XAttribute("name", c.Value.Name ?? string.Empty)))),
                new XElement("assets", assets.Values.Select(a => new XElement("asset",
                    new XAttribute("id", a.Id), new XAttribute("globalKey", a.GlobalKey), new XAttribute("name", a.Name ?? string.Empty),
                    (metadata.ContainsKey(a.Id) ? metadata[a.Id] : new List<MetadataValue>()).Select(m => new XElement("metadata", new XAttribute("key", m.Key ?? string.Empty), m.Value)),
                    (parameters.ContainsKey(a.Id) ? parameters[a.Id].Values : Enumerable.Empty<Parameter>()).Select(x => new XElement("parameter", new XAttribute("key", x.Key ?? x.Name), x.Value)),
                    (methods.ContainsKey(a.Id) ? methods[a.Id] : new List<Method>()).Select(m => new XElement("method", new XAttribute("key", m.Key ?? string.Empty)))))),
                new XElement("queued", queue.Select(m => new XElement("message", new XAttribute("id", m.Id), m.Command))),
                new XElement("carriedOut", carriedOut.Select(id => new XElement("message", new XAttribute("id", id)))));
        }
    }
}
