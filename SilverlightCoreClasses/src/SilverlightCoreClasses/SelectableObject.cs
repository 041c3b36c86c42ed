/*
 * Base view model for a selectable item: changing Selected raises OnSelected so an owning
 * collection can react, then the property notifications; Editable needs both selection and
 * authentication.
 */
using System;
namespace SilverlightCoreClasses {
	public class SelectableObject : CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels.AuthenticatableObject, ISelectable
	{
		private bool selected;

		#region ISelectable Members

		public event Action<ISelectable> OnSelected;

		public bool Editable {
			get {
				return Selected && Authenticated;
			}
		}

		public object OwnerList
		{
			get;
			set;
		}

		public bool Selected
		{
			get
			{
				return selected;
			}
			set
			{
				if (selected != value)
				{ 
				selected = value;
				if (OnSelected != null)
					OnSelected(this);
				NotifyPropertyChanged("Selected");
					NotifyPropertyChanged("Editable");
				}
			}
		}

		/// <summary>
		/// Editable also depends on Authenticated, so it is announced again here.
		/// </summary>
		protected override void AfterAuthenticatedChange() {
			base.AfterAuthenticatedChange();
			NotifyPropertyChanged("Editable");
		}

		#endregion

	}
}
