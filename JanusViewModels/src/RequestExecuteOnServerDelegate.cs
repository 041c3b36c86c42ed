/*
 * Signature for handlers of requests to execute something on the server.
 */
namespace JanusViewModels
{
    public delegate void RequestExecuteOnServerDelegate(object sender, RequestExecuteOnServerArgs e);
}
