/*
 * Binding model for the wizard host; it raises PropertyChanged only when a value actually changes,
 * so repeated identical assignments stay silent.
 */
using System.ComponentModel;

namespace JanusWizard
{
	public class WizardHostModel : INotifyPropertyChanged
	{
		private bool authenticated;
		private bool isFirstPage;
		private bool isLastPage;

		public bool Authenticated
		{
			get { return authenticated; }
			set
			{
				if (value != authenticated)
				{
					authenticated = value;
					NotifyPropertyChanged("Authenticated");
				}
			}
		}

		public bool IsFirstPage
		{
			get { return isFirstPage; }
			set
			{
				if (value != isFirstPage)
				{
					isFirstPage = value;
					NotifyPropertyChanged("IsFirstPage");
					// OnePageOnly is computed from both flags and has no setter, so each change to
					// either flag also announces it.
					NotifyPropertyChanged("OnePageOnly");
				}
			}
		}

		public bool IsLastPage
		{
			get { return isLastPage; }
			set
			{
				if (value != isLastPage)
				{
					isLastPage = value;
					NotifyPropertyChanged("IsLastPage");
					NotifyPropertyChanged("OnePageOnly");
				}
			}
		}

		/// <summary>
		/// True only while a navigation has marked the page as both first and last, which
		/// WizardHost does when exactly one page is registered.
		/// </summary>
		public bool OnePageOnly
		{
			get { return IsFirstPage && IsLastPage; }
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void NotifyPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
