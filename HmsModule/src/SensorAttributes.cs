/*
 * Plain value type holding a sensor's name, id and type strings.
 */
namespace HmsModule
{
    public struct SensorAttributes
    {
        public string Name;

        public string Id;

        public string Type;
    }
}
