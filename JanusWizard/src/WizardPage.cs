/*
 * One node in the doubly linked page chain; PageInstance holds the Page created on its first
 * visit, so later visits and saving reuse that instance.
 */
using System;
using System.Windows.Controls;

namespace JanusWizard
{
    public class WizardPage
    {
        public WizardPage(string pageTitle, Uri uri)
        {
            PageTitle = pageTitle;
            Uri = uri;
        }

        public Page PageInstance { get; set; }

        public string PageTitle { get; set; }

        public Uri Uri { get; private set; }

        public WizardPage Previous { get; set; }

        public WizardPage Next { get; set; }
    }
}
