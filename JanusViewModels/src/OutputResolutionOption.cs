/*
 * Abstract selectable option whose description only derived classes can set.
 */
using SilverlightCoreClasses;

namespace JanusViewModels
{
    public abstract class OutputResolutionOption : SelectableObject
    {
        public string Description { get; protected set; }
    }
}
