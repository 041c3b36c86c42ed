/*
 * Event arguments carrying one RetrieverItem. The item is set in the constructor and can be
 * changed only from inside the class.
 */
using System;

namespace SharedTypes
{
    public class RetrieverItemEventArgs : EventArgs
    {
        public RetrieverItemEventArgs(RetrieverItem retriever)
        {
            this.Retriever = retriever;
        }

        public RetrieverItem Retriever { get; private set; }
    }
}
