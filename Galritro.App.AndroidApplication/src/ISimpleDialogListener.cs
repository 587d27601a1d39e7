/*
 * Callbacks for a dialog's confirm or cancel, with requestCode and passThrough.
 */
namespace Galritro.App.AndroidApplication
{
	public interface ISimpleDialogListener
	{
		void OnConfirm(int requestCode, object passThrough);
		void OnCancel(int requestCode, object passThrough);
	}
}
