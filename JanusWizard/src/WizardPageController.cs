/*
 * Walks a linked chain of registered pages in a WPF Frame and reports each arrival as the first,
 * last or an intermediate page. A page's first visit navigates the frame by URI and is reported
 * when the frame's Navigated event fires. Later visits reuse the cached Page and are reported at
 * once. The direction of the latest move is kept in a field, so the asynchronous Navigated handler
 * knows which bound to check.
 */
using System;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace JanusWizard
{
    public class WizardPageController
    {
        public delegate void PageNavigatedEventHandler(object sender, PageNavigatedEventArgs ea);

        private WizardPage currentPage;

        private readonly Frame hostFrame;

        private NavigationKind navigationKind;

        private readonly WizardPageRegistry pages = new WizardPageRegistry();

        public WizardPageController(Frame hostFrame, UriMapperBase uriMapper)
        {
            this.hostFrame = hostFrame;
            this.hostFrame.UseUriMapper(uriMapper);
            this.hostFrame.Navigated += hostFrame_Navigated;
        }

        public WizardPage CurrentPage
        {
            get
            {
                return currentPage;
            }
        }

        public int PageCount
        {
            get
            {
                return pages.PageCount;
            }
        }

        public event PageNavigatedEventHandler PageNavigated;

        public void GotoFirst()
        {
            if (pages.HasPages())
            {
                currentPage = pages.First();
                // Arriving at the first page counts as a backward move, so the report checks
                // Previous and yields FirstPage.
                NavigateToPage(NavigationKind.Previous);
            }
        }

        public void GotoNext()
        {
            // GotoFirst must already have run with pages registered, since currentPage is null
            // before that; at the last page this does nothing and raises no event.
            if (currentPage.Next != null)
            {
                currentPage = currentPage.Next;
                NavigateToPage(NavigationKind.Next);
            }
        }

        public void GotoPrevious()
        {
            if (currentPage.Previous != null)
            {
                currentPage = currentPage.Previous;
                NavigateToPage(NavigationKind.Previous);
            }
        }

        public void RegisterPage(string pageTitle, Uri uri)
        {
            pages.RegisterPage(pageTitle, uri);
        }

        public void SaveAll()
        {
            // Only visited pages hold a PageInstance, and unvisited pages are skipped.
            foreach (var page in pages)
            {
                if (page.PageInstance != null)
                {
                    var dataContext = page.PageInstance.DataContext;
                    // GetMethod finds a public method named Save and throws
                    // AmbiguousMatchException when it is overloaded; the method is invoked with no
                    // arguments.
                    var methodInfo = dataContext != null ? dataContext.GetType().GetMethod("Save") : null;
                    if (methodInfo != null)
                    {
                        methodInfo.Invoke(dataContext, null);
                    }
                }
            }
        }

        protected void OnPageNavigated(object sender, PageNavigatedEventArgs e)
        {
            if (PageNavigated != null)
                PageNavigated(sender, e);
        }

        private void hostFrame_Navigated(object sender, NavigationEventArgs e)
        {
            // Every registered URI must resolve to a Page; any other content makes this cast
            // throw. WPF's frame also navigates, with no address, to a cached page set as Content,
            // which NavigateToPage has reported already.
            if (e.Uri == null)
            {
                return;
            }
            PageChanged((Page)e.Content, e);
        }

        private void NavigateToPage(NavigationKind navigationKind)
        {
            // Set before navigating, so the Navigated handler, which may fire later, reports with
            // the right direction.
            this.navigationKind = navigationKind;
            if (currentPage.PageInstance == null)
            {
                hostFrame.Navigate(currentPage.Uri);
            }
            else
            {
                hostFrame.Content = currentPage.PageInstance;
                // A cached page has no frame navigation arguments, so null is passed on to
                // subscribers.
                PageChanged(currentPage.PageInstance, null);
            }
        }

        private void PageChanged(Page page, NavigationEventArgs e)
        {
            currentPage.PageInstance = page;
            switch (navigationKind)
            {
                case NavigationKind.Previous:
                    // Only the bound on the side travelled is tested, so a backward move never
                    // reports LastPage and a forward move never reports FirstPage.
                    OnPageNavigated(this, new PageNavigatedEventArgs((currentPage.Previous == null) ? PageBound.FirstPage : PageBound.Intermediate, e));
                    break;
                case NavigationKind.Next:
                    OnPageNavigated(this, new PageNavigatedEventArgs((currentPage.Next == null) ? PageBound.LastPage : PageBound.Intermediate, e));
                    break;
                default:
                    break;
            }
        }
    }
}
