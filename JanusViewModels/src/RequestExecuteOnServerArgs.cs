using System;

namespace JanusViewModels
{
    /// <summary>
    /// An action to be carried out on the server: a method of a server module with its parameter and the caller's tag.
    /// </summary>
    public class RequestExecuteOnServerArgs : EventArgs
    {
        public string ModuleName { get; set; }

        public string MethodName { get; set; }

        public string Param { get; set; }

        public string Tag { get; set; }
    }
}
