/*
 * Event data that carries the RetrieverItem a request was raised for.
 */
namespace SharedTypes
{
    public class RetrieverItemEventArgs
        : System.EventArgs
    {
        public RetrieverItemEventArgs(RetrieverItem retriever)
        {
            this.Retriever = retriever;
        }

        public RetrieverItem Retriever { get; private set; }
    }
}
