using UnityEngine;
using UnityEngine.UI;

public class DialogManager : MonoBehaviour {

	/// <summary>
	/// An empty explicit constructor. The class is used only through its static methods.
	/// </summary>
	public DialogManager() {
	}

	private static readonly string DIALOG_PASS = "Prefab/Dialog/";
	/// <summary>
	/// The order must match DIALOG_TYPE, because the enum value indexes this array.
	/// </summary>
	private static readonly string[] DialogName = new string[]{
		"BaseDialog",
		"ConfigDialog",
		"PurchaseDialog",
		"PurchaseConfirmDialog",
		"TermDialog"
	};

	public enum DIALOG_TYPE {
		BASIC,
		CONFIG,
		PURCHASE,
		PURCHASE_CONFIRM,
		TERMDIALOG

	}


	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
//----------------------------------------------------

	/// <summary>
	/// Opens the dialog.
	/// </summary>
	/// <param name="setText">Set text.</param>
	/// <param name="enableClose">Enable close.</param>
	/// <param name="okSendMessage">Ok send message.</param>
	public static void OpenDialog(string setText, bool enableClose = false, string okSendMessage = ""){

		//OpenTemplateDialog _ TypeBasic
		GameObject go = DialogManager.OpenTemplateDialog (DialogManager.DIALOG_TYPE.BASIC);
		if (go == null) {
			return;
		}
		//Dialog Close Button
		go.GetComponent<DialogBase> ().SetCloseButton (enableClose);
		//Message Text set
		go.GetComponent<DialogBase> ().SetText (setText);
		//Touch Ok Button Send Message from this Message string name
		go.GetComponent<DialogBase> ().SetSendMessage(okSendMessage);
	}

	/// <summary>
	/// Opens the template dialog.
	/// </summary>
	/// <returns>The template dialog.</returns>
	/// <param name="dialogType">Dialog type.</param>
	public static GameObject OpenTemplateDialog(DIALOG_TYPE dialogType){
		//get canvas
		GameObject canvas = GlobalData.GetCanvas().gameObject;
		// Only one dialog of each type can be open at a time. A second open returns null, and
		// OpenDialog then does nothing.
		if (canvas.transform.FindChild (DialogName [(int)dialogType]) != null) {
			return null;
		}

		// The prefab is loaded from Resources/Prefab/Dialog/<name>. It is renamed without the
		// "(Clone)" suffix so the duplicate check above finds it.
		GameObject dialog = (GameObject)GameObject.Instantiate (Resources.Load (DIALOG_PASS + DialogName [(int)dialogType]));
		dialog.name = DialogName[(int)dialogType];
		//set parent
		dialog.transform.SetParent (canvas.transform, false);
		return dialog;
	}

}
