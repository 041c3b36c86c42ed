/*
 * String constants naming XML elements (input, modules, module, param) and relation attributes
 * (dllname, name).
 */
namespace CALLABEX.IS.Janus.XMLHandling
{
    public class XMLTags
    {
        //Relation attributes
        public const string dllname = "dllname";
        public const string name = "name";

        public const string LC_INPUT	= "input";
        public const string LC_MODULES = "modules";
        public const string LC_MODULE = "module";
        public const string LC_PARAM = "param";


    }
}
