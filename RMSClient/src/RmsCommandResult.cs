/*
 * Carries the outcome of one server call made by RmsCommands: the status code, body text, parsed
 * object and error text. Success means a status from 200 through 206.
 */
namespace RMSClient
{
	public class RmsCommandResult
	{
		public string BodyResult = string.Empty;
		public string WebException = string.Empty;

		public int HTTPResult;
		public object ResponseObject;
		public bool ResponseFailure;

		public bool Success()
		{
			return HTTPResult >= 200 && HTTPResult <= 206;
		}

		public bool NotFound()
		{
			return HTTPResult == 404;
		}

		public bool EmptyBody()
		{
			return string.IsNullOrEmpty(BodyResult);
		}

		public string ErrorSummary
		{
			get { return WebException; }
		}

	}
}
