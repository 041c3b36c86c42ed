/*
 * A list of RetrieverItem that holds one authenticated flag, copies it to every item each time it
 * is set, and finds items by name.
 */
using System.Collections.Generic;

namespace SharedTypes
{
    public class RetrieverList : List<RetrieverItem>
    {
        bool authenticated;
        public bool Authenticated 
        {
            get { return authenticated; }
            // The setter copies the value only to the items present at that moment, so items added
            // later keep their own value until the next set.
            set 
            { 
                authenticated = value;
                UpdateItemAuthenticated();
            }
        }

        /// <summary>
        /// Matching uses exact, case-sensitive string equality and returns the first match, or null
        /// when no item has the name.
        /// </summary>
        public RetrieverItem FindRetriever(string name)
        {
            RetrieverItem ret = null;

            foreach (RetrieverItem item in this)
            {
                if (item.Name == name)
                {
                    ret = item;
                    break;
                }
            }

            return ret;
        }

        void UpdateItemAuthenticated()
        {
            foreach (RetrieverItem item in this)
            {
                item.Authenticated = authenticated;
            }
        }
    }
}
