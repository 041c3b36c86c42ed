/*
 * List of RetrieverItem that pushes a shared Authenticated flag onto its items and finds items by
 * name.
 */
using System.Collections.Generic;

namespace SharedTypes
{
    public class RetrieverList : List<RetrieverItem>
    {
        private bool authenticated;
        public bool Authenticated
        {
            get
            {
                return authenticated;
            }
            set
            {
                // Every assignment, even of an unchanged value, is copied to the current items;
                // items added later keep their own value until the next assignment.
                authenticated = value;
                UpdateItemAuthenticated();
            }
        }

        /// <summary>
        /// Returns the first item whose name matches exactly, or null when no item matches.
        /// </summary>
        public RetrieverItem FindRetriever(string name)
        {
            RetrieverItem tmpRetriever = null;
            foreach (RetrieverItem retriever in this)
            {
                if (retriever.Name == name)
                {
                    tmpRetriever = retriever;
                    break;
                }
            }
            return tmpRetriever;
        }

        private void UpdateItemAuthenticated()
        {
            foreach (RetrieverItem item in this)
            {
                item.Authenticated = authenticated;
            }
        }
    }
}
