/*
 * Contract for items that track and announce their selection and record an owning list.
 */
using System;

namespace SilverlightCoreClasses {
	public interface ISelectable
	{
		bool Selected { get; set; }
		event Action<ISelectable> OnSelected;
		object OwnerList { get; set; }
	}
}
