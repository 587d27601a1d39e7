/*
 * Callbacks for an edit dialog; only confirmation also passes the entered text.
 */
using System;

namespace Galritro.App.AndroidApplication
{
	public interface IEditDialogListener
	{
		void OnConfirm(int requestCode, object passThrough, String text);
		void OnCancel(int requestCode, object passThrough);
	}
}
