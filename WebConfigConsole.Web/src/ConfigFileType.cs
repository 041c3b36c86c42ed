/*
 * Names the two kinds of configuration file the console distinguishes.
 */
namespace WebConfigConsole.Web
{
    public enum ConfigFileType { WebConfig, AppConfig }
}
