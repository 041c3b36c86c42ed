/*
 * Supplies ready-built service requests: one for get-config, and one for execute that carries a
 * parameter string.
 */
namespace HmsModule.WebConfig
{
    using HmsModule.WebConfigServiceReference;

    public interface IWebConfigRequest
    {
        GetConfigRequest GetConfigRequest();

        ExecuteRequest GetExecuteRequest(string param);
    }
}
