/*
 * Keeps the wizard pages in registration order and links each new page to the previous tail
 * through its Previous and Next properties, forming a doubly linked chain. Registration ignores
 * any Uri that is already present. Enumeration yields the pages in the order they were added.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JanusWizard
{
    public class WizardPageRegistry : IEnumerable<WizardPage>
    {
        private readonly List<WizardPage> pages = new List<WizardPage>();

        public int PageCount
        {
            get
            {
                return pages.Count();
            }
        }

        public WizardPage First()
        {
            // Returns null instead of throwing when no page is registered.
            return pages.FirstOrDefault();
        }

        public bool HasPages()
        {
            return (pages.Count() > 0);
        }

        public void RegisterPage(string pageTitle, Uri uri)
        {
            // Do not add a page if another page with this Uri exists
            if (pages.Where(page => page.Uri == uri).Count() <= 0)
            {
                // Read before Add so it holds the old tail; on an empty list it is null, leaving
                // the first page with a null Previous.
                WizardPage previousPage = pages.LastOrDefault();
                pages.Add( new WizardPage( pageTitle, uri ) );
                WizardPage currentPage = pages.Last();
                currentPage.Previous = previousPage;
                if ( previousPage != null )
                {
                    previousPage.Next = currentPage;
                }
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return pages.GetEnumerator();
        }

        System.Collections.Generic.IEnumerator<WizardPage> System.Collections.Generic.IEnumerable<WizardPage>.GetEnumerator()
        {
            return pages.GetEnumerator();
        }
    }
}
