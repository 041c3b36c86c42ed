/*
 * Builds XML requests to the server's /api/v1/ endpoints and turns each reply into an
 * RmsCommandResult. Every public command calls GetRequest and, for commands that send an object,
 * SetBody with that object's ToString XML. It then calls Execute, which either converts the
 * response or records the failure. On a 2xx status with body text, RmsXmlLoader loads the XML into
 * a typed object. Depending on the command, that object is stored on the RmsClient passed in or
 * returned in ResponseObject.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using RMSClient.XMLStructs;

namespace RMSClient
{
	public class RmsCommands
	{
		private const string Get = "GET";
		private const string Put = "PUT";
		private const string Post = "POST";
		private const string Delete = "DELETE";

		/// <summary>
		/// Computed once, when the type is initialized, and shared by all requests: it is sent as
		/// the RMS-Client-UID header and used as the path segment after clients/.
		/// </summary>
		private static readonly string Id = RmsUtils.MacAddress("-");

		private static string GetServerUrl(RmsConfiguration config, string url)
		{
			// The relative path is appended after ServerUrl plus "/api/v1/" and the whole string
			// is path-encoded, so callers pass raw segments such as keys and ids.
			return HttpUtility.UrlPathEncode(config.ServerUrl + "/api/v1/" + url);
		}

		private static void AddHeaders(HttpWebRequest request, RmsConfiguration config)
		{
			request.Headers.Add("RMS-Client-UID", Id);
			request.Headers.Add("RMS-Client-Name", config.ClientName);
			request.Headers.Add("RMS-Client-Version", RmsConsts.CLIENT_PROTOCOL_VERSION);
			request.Headers.Add("RMS-Client-Protocol", RmsConsts.CLIENT_PROTOCOL);
		}

		private static HttpWebRequest GetRequest(RmsConfiguration config, string method, string path)
		{
			var req = (HttpWebRequest) WebRequest.Create(GetServerUrl(config, path));
			req.Method = method;
			req.Credentials = new NetworkCredential(config.UserName, config.Password);
			AddHeaders(req, config);
			req.ContentType = "application/xml";
			req.Accept = "application/xml";
			return req;
		}

		private static void SetBody(WebRequest request, string requestBody)
		{
			// An empty body leaves the request stream unopened, so the request goes out with no
			// body. RmsSerializable.ToString also returns an empty string when serialization
			// throws.
			if (requestBody.Length <= 0) return;

			using (Stream stream = request.GetRequestStream())
			{
				using (var sw = new StreamWriter(stream))
				{
					sw.Write(requestBody);
				}
			}
		}

		private static RmsCommandResult Execute(HttpWebRequest request)
		{
			HttpWebResponse httpWebResponse = null;
			try
			{
				// The 5000 ms timeout applies to every command. A timeout raises a WebException
				// with no response, so HTTPResult stays 0.
				request.Timeout = 5000;

				httpWebResponse = (HttpWebResponse) request.GetResponse();
			}
			catch (WebException we)
			{
				if (httpWebResponse != null)
					httpWebResponse.Close();

				// HTTP error statuses and transport failures land here with ResponseFailure false.
				// When a response exists, its status code is copied, so callers can still test
				// NotFound.
				var result = new RmsCommandResult
				             {
				             	ResponseFailure = false,
								BodyResult =  we.Message
				             };

				var response = (HttpWebResponse)we.Response;
			    if (response != null)
			    {
			        result.HTTPResult = (int)response.StatusCode;
			        response.Close();
			    }

                // WebException is still empty at this point, so ErrorSummary becomes just the URI
                // and status, e.g. "URI: <uri>; Http: 404; ", or "Http: 0" when there was no
                // response.
                result.WebException = "URI: " + request.RequestUri.AbsoluteUri + "; Http: " + result.HTTPResult + "; " + result.WebException;

				return result;

			}
			catch (Exception ex)
			{
			    if (httpWebResponse != null)
			        httpWebResponse.Close();

				// Any other exception sets ResponseFailure with HTTPResult left at 0 and the
				// message in both text fields.
				return new RmsCommandResult
				       {
				       	ResponseFailure = true,
						BodyResult = ex.Message,
						WebException = ex.Message
				       };
			}

			return ConvertResponse(httpWebResponse);
		}

		private static RmsCommandResult ConvertResponse(HttpWebResponse response)
		{
			var result = new RmsCommandResult
			             	{
								HTTPResult = (int) response.StatusCode
							};

			Stream body = response.GetResponseStream();
			if(body != null)
				result.BodyResult = new StreamReader(body).ReadToEnd();

			response.Close();
			
			return result;
		}

		public static RmsCommandResult GetServerInfo(RmsClient client)
		{
			RmsCommandResult cmdResult = Execute(GetRequest(client.Configuration, Get, "server"));
			// The body is parsed only for a 200–206 status with non-empty text, so a 204 with no
			// content counts as success without updating the client. A load that returns null sets
			// ResponseFailure.
			if (cmdResult.Success() && !cmdResult.EmptyBody())
			{
				var serverInfo = (RmsServerInfo)RmsXmlLoader.Load(cmdResult.BodyResult, typeof(RmsServerInfo));
				if (serverInfo != null)
				{
					client.UpdateServerInfo(serverInfo);
				}
				else
				{
					cmdResult.ResponseFailure = true;
				}
			}

			return cmdResult;
		}

		public static RmsCommandResult RegisterClientGateway(RmsClient client)
		{
			// Sends the gateway's XML to clients/{Id} with PUT. The gateway the server returns
			// replaces client.RmsClientGateway, whose Id RegisterAsset reads later.
			HttpWebRequest request = GetRequest(client.Configuration, Put, "clients/" + Id);
			string requestBody = client.RmsClientGateway.ToString();
			SetBody(request, requestBody);

			RmsCommandResult cmdResult = Execute(request);
			if (cmdResult.Success() && !cmdResult.EmptyBody())
			{
				var clientGateway = (ClientGateway)RmsXmlLoader.Load(cmdResult.BodyResult, typeof(ClientGateway));
				if (clientGateway != null)
				{
					client.RmsClientGateway = clientGateway;
				}
				else
				{
					cmdResult.ResponseFailure = true;
				}
			}

			return cmdResult;
		}

		public static RmsCommandResult GetLocation(RmsClient client)
		{
			RmsCommandResult cmdResult = Execute(GetRequest(client.Configuration, Get, "clients/" + Id + "/location"));
			if (cmdResult.Success() && !cmdResult.EmptyBody())
			{
				var location = (RmsLocation)RmsXmlLoader.Load(cmdResult.BodyResult, typeof(RmsLocation));
				if (location != null)
				{
					client.Location = location;
				}
				else
				{
					cmdResult.ResponseFailure = true;
				}
			}

			return cmdResult;
		}

		public static RmsCommandResult GetMessages(RmsClient client)
		{
			RmsCommandResult cmdResult = Execute(GetRequest(client.Configuration, Get, "clients/" + Id + "/messages"));
			if (cmdResult.Success() && !cmdResult.EmptyBody())
			{
				var messages = (RmsMessages)RmsXmlLoader.Load(cmdResult.BodyResult, typeof(RmsMessages));
				if (messages != null)
				{
					cmdResult.ResponseObject = messages;
				}
				else
				{
					cmdResult.ResponseFailure = true;
				}
			}

			return cmdResult;
		}

		public static RmsCommandResult DeleteMessages(RmsClient client, string[] msgIds)
		{
			// Joins the ids into one path segment: {"3","7"} becomes "3,7," and then "3,7". An
			// empty array leaves the path ending in messages/.
			var result = msgIds.Aggregate(string.Empty, (current, msg) => current + (msg + ",")); 
			result = result.TrimEnd(',');
			
			return Execute(GetRequest(client.Configuration, Delete, "clients/" + Id + "/messages/" + result));
		}

		public static RmsCommandResult SyncDateTime(RmsClient client)
		{
			RmsCommandResult cmdResult = Execute(GetRequest(client.Configuration, Get, "clients/" + Id + "/datetime"));
			if (cmdResult.Success() && !cmdResult.EmptyBody())
			{
				var dateTime = (RmsDateTime) RmsXmlLoader.Load(cmdResult.BodyResult, typeof(RmsDateTime));
				cmdResult.ResponseObject = dateTime;
			}

			return cmdResult;
		}

		public static RmsCommandResult RegisterAsset(RmsClient client, Asset asset)
		{
			// Reads client.RmsClientGateway.Id, so a gateway must be set on the client before any
			// asset is registered. Version and location are blanked here and then handed to
			// RemoveReadOnlyData for removal.
			asset.ClientGateway = client.RmsClientGateway.Id;
			asset.Version = string.Empty;
			asset.Location = string.Empty;
			// The asset is addressed by its GlobalKey with PUT. The Asset the server returns goes
			// into ResponseObject and is not copied back into the argument.
			HttpWebRequest request = GetRequest(client.Configuration, Put, "assets/key/" + asset.GlobalKey);
			string requestBody = asset.ToString();
			requestBody = RemoveReadOnlyData(requestBody, "version", "location");

			SetBody(request, requestBody);
			RmsCommandResult cmdResult = Execute(request);
			if (cmdResult.Success() && !cmdResult.EmptyBody())
			{
				var serverAsset = (Asset) RmsXmlLoader.Load(cmdResult.BodyResult, typeof(Asset));
				cmdResult.ResponseObject = serverAsset;
			}

			return cmdResult;
		}

		/// <summary>
		/// Removes every non-greedy match of &lt;first...&gt;...&lt;/first&gt;, then does the same
		/// for second; an empty name skips that pass. For example,
		/// "&lt;a&gt;&lt;version&gt;3&lt;/version&gt;&lt;name&gt;x&lt;/name&gt;&lt;/a&gt;" with
		/// "version" gives "&lt;a&gt;&lt;name&gt;x&lt;/name&gt;&lt;/a&gt;". Since . does not match
		/// newlines, an element is removed only if it opens and closes on one line.
		/// </summary>
		public static string RemoveReadOnlyData(string assetStr, string first, string second)
		{
			if(first != string.Empty)
				assetStr = Regex.Replace(assetStr, "<" + first + "(.*?)</" + first + ">", "");

			if (second != string.Empty)
				assetStr = Regex.Replace(assetStr, "<" + second + "(.*?)</" + second + ">", "");

			return assetStr;
		}

		/// <summary>
		/// Common path for the asset sub-resources: sends the body with httpType, which is POST
		/// unless given, and on a 2xx reply with text loads it as type into ResponseObject. A null
		/// load is stored without setting ResponseFailure.
		/// </summary>
		private static RmsCommandResult RegisterType(RmsClient client, string body, string url, Type type, string httpType = "POST")
		{
			HttpWebRequest request = GetRequest(client.Configuration, httpType, url);

			SetBody(request, body);
			RmsCommandResult cmdResult = Execute(request);
			if (cmdResult.Success() && !cmdResult.EmptyBody())
			{
				var result = RmsXmlLoader.Load(cmdResult.BodyResult, type);
				cmdResult.ResponseObject = result;
			}

			return cmdResult;
		}

		public static RmsCommandResult RegisterAssetMetaData(RmsClient client, Asset asset)
		{
			// Metadata is XmlIgnore on Asset, so it is serialized here on its own, minus its
			// version element, and sent to assets/{asset.Id}/metadata.
			string requestBody = asset.Metadata.ToString();
			requestBody = RemoveReadOnlyData(requestBody, "version", string.Empty);

			string url = "assets/" + asset.Id + "/metadata";

			return RegisterType(client, requestBody, url, typeof(MetadataValues));
		}

		public static RmsCommandResult RegisterParameters(RmsClient client, Parameters parameters, int assetId)
		{
			string requestBody = parameters.ToString();

			string url = "assets/" + assetId + "/params";

			return RegisterType(client, requestBody, url, typeof(Parameters));
		}

		public static RmsCommandResult UpdateParameters(RmsClient client, ParameterValues parameterValues, int assetId)
		{
			string requestBody = parameterValues.ToString();

			string url = "assets/" + assetId + "/params/values";

			return RegisterType(client, requestBody, url, typeof(ParamUpdateResultValues));
		}

		public static RmsCommandResult UpdateParameter(RmsClient client, ParameterValue parameterValue, int assetId, string key)
		{
			string requestBody = parameterValue.ToString();

			string url = "assets/" + assetId + "/params/key/" + key + "/value";

			// This single-value update uses PUT on the parameter's key path, while the collection
			// calls keep the POST default.
			return RegisterType(client, requestBody, url, typeof(ParameterUpdateResult), Put);
		}
		public static RmsCommandResult RegisterControlMethods(RmsClient client, Methods methods, int assetId)
		{
			string requestBody = methods.ToString();

			string url = "assets/" + assetId + "/methods";

			return RegisterType(client, requestBody, url, typeof(Methods));
		}
	}
}
