/*
 * Shared steps for method messages: ParseOutMessgeData rewrites the raw data before XML loading,
 * and Execute restores argument values and hands each method to the RmsClient resolved from the
 * container.
 */
namespace RMSClient
{
    using System;

    using Unity;

    using RMSClient.XMLStructs;
    using log4net;

    internal static class InnerExecuteMethod
    {
        public static void ParseOutMessgeData(ClientMessage message)
        {
            message.Data = message.Data.Replace("&", "");
            // "£" is swapped to "¦" here and back in each argument value in Execute, whereas "&"
            // and "+" are removed for good, so "A&B+£5" reaches handlers as "AB£5".
            message.Data = message.Data.Replace("£", "¦");
            message.Data = message.Data.Replace("+", "");
        }

        public static void Execute(ClientMessage message, IUnityContainer container, MethodExecuteResult data)
        {
            // A null method is logged with the full message data and not forwarded to the client.
            if (data == null)
            {
                ILog log = container.Resolve<ILog>();
                log.Error("RMS has sent invalid XML. Cannot proccess the following data: " + message.Data);
                return;
            }

            MethodExecuteResult methodExecuteResult = data;
            foreach (var currArg in methodExecuteResult.Arguments)
            {
                currArg.Value = currArg.Value.Replace("¦", "£");
            }

            RmsClient client = container.Resolve<RmsClient>();
            client.ExecuteAssetMethod(methodExecuteResult);
        }
    }
}
