/*
 * Shows and submits the player's KYC documents: a PAN number with its image, and an ID type with
 * its image. Details are requested from ServerManager on Start and on each re-enable.
 * userKycDetailEvent then fills the fields, stored URLs, ID type list and verified badges, locking
 * any section already verified. Picking an image previews it and uploads it, and imageUploadEvent
 * stores the returned URL. updateKyc validates the number and both URLs before sending them. Start
 * subscribes three server handlers and OnDestroy removes them.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class KycView : MonoBehaviour
{
	public Text message;
	public Text playerId;
	public Sprite approvedSprite;

	[Serializable]
	public class PanCard
	{
		public InputField pancardNoEdit;
		public Image pancardImage;
		public Button pancardImageChoose;
		public Image pancardStatus;
	}

	[Serializable]
	public class IdImage
	{
		public Dropdown idTypeDropDown;

		public Image idImage;
		public Button idImageChoose;
		public Image idStatus;
	}

	public PanCard pancard;

	public IdImage idImage;

	public Button editButton;

	public Button updateButton;

	public Sprite defaultSpriteImage;
    public DashboardView dashView;

	/// <summary>
	/// Taken from DashboardController on Start and on each enable; userKycDetailEvent ignores
	/// replies while it is null.
	/// </summary>
	User user;

	void Start()
	{
		user = DashboardController.getUserStatic();
	
	   	pancardEditable(false);
		idEditable(false);
		// Both URLs must be filled, from the saved details or by successful uploads, before
		// updateKyc will submit.
		pancardImageUrl = "";
		idImageUrl = "";

		ServerManager.Instance.getUserKyc(new SFSObject());
	    // These are static events, so the handlers stay attached until OnDestroy removes them.
	    ServerManager.ImageUploadEventer += imageUploadEvent;
		ServerManager.UserKycDetailEventer += userKycDetailEvent;
		ServerManager.UserKycUpdateEventer += userKycUpdateEvent;
	}

	void OnEnable()
	{
		// Skips the reset when the idImage group is not assigned. Otherwise it clears every field,
		// URL and preview and fetches the details again, so reopening shows server data rather
		// than unsaved edits.
		if (idImage != null) {
			
			pancardEditable(false);
			idEditable(false);
			user = DashboardController.getUserStatic();
			pancardImagePath = "";
			pancardImageUrl = "";
			idImagePath = "";
			idImageUrl = "";
			pancard.pancardNoEdit.text = "";
			message.text = "";
			if (idImage.idTypeDropDown.options.Count > 0) {
				idImage.idTypeDropDown.value=0;
				idImage.idTypeDropDown.RefreshShownValue();
			}
			pancard.pancardImage.sprite = defaultSpriteImage;
			idImage.idImage.sprite = defaultSpriteImage;
			ServerManager.Instance.getUserKyc(new SFSObject());
		}
	}

	void OnDestroy()
	{
		ServerManager.ImageUploadEventer -= imageUploadEvent;
		ServerManager.UserKycDetailEventer -= userKycDetailEvent;
		ServerManager.UserKycUpdateEventer -= userKycUpdateEvent;
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void onPanChange(String inputText)
	{
		// Writes only when the text is not yet upper case, so "abcde1234f" becomes "ABCDE1234F"
		// and a later call with that text changes nothing.
		if (inputText != inputText.ToUpper()) {
			pancard.pancardNoEdit.text = inputText.ToUpper();
		}
	}

	public void userKycDetailEvent(ISFSObject param)
	{
		if (user == null) {
			return;
		}

		playerId.text = "Player Id: "+user.userName;

		pancard.pancardNoEdit.text = param.GetUtfString("PAN_CARD");
		DashboardView.loadImage (param.GetUtfString("PAN_IMG"), pancard.pancardImage, null);
		// Keeping the saved URL lets updateKyc submit without uploading the image again.
		pancardImageUrl = param.GetUtfString("PAN_IMG");

		// Rebuilds the ID type list from UID_TYPE. The selected index is the last case-insensitive
		// match with UID, or 0 if none matches. For example, types ["Voter","Passport"] with UID
		// "passport" select index 1.
		idImage.idTypeDropDown.options.Clear ();
		ISFSArray idArray = param.GetSFSArray ("UID_TYPE");
		int selectedIndex = 0;
		for (int i = 0; i < idArray.Count; i++) {
			if (idArray.GetUtfString (i).ToLower () == param.GetUtfString ("UID").ToLower ()) {
				selectedIndex = i;
			}
			idImage.idTypeDropDown.options.Add (new Dropdown.OptionData (idArray.GetUtfString (i)));
		}
		Debug.Log ("SelectedIndex=" + selectedIndex);
		idImage.idTypeDropDown.value = selectedIndex;
		idImage.idTypeDropDown.RefreshShownValue ();

		DashboardView.loadImage (param.GetUtfString("UID_IMG"), idImage.idImage, null);
		idImageUrl = param.GetUtfString("UID_IMG");

		// Trimmed and lower-cased, so " Y " counts as verified; a verified section shows the
		// approved badge and is locked against edits.
		bool verified = "y" == param.GetUtfString ("PAN_VERIFIED").Trim ().ToLower ();
		if (verified) {
			pancard.pancardStatus.gameObject.SetActive(true);
			pancard.pancardStatus.sprite = approvedSprite;
		} else {
			pancard.pancardStatus.gameObject.SetActive(false);
		}
		pancardEditable (!verified);

		verified = "y" == param.GetUtfString ("UID_VERIFIED").Trim ().ToLower ();
		if (verified) {
			idImage.idStatus.gameObject.SetActive(true);
			idImage.idStatus.sprite = approvedSprite;
		} else {
			idImage.idStatus.gameObject.SetActive(false);
		}
		idEditable (!verified);
	}

	public void userKycUpdateEvent(ISFSObject param)
	{
		dashView.hideDialogStanderd ();
		Debug.Log ("User Kyc Update Event..........");
		// On success the update button is disabled; on any other code it is re-enabled so the
		// player can retry.
		if (param.GetUtfString ("OPCODE") == "200") {
			updateButton.interactable = false;
			message.text = "Your document update successfully.";
		} else {
			updateButton.interactable = true;
			message.text = "Your document not updated. Please try again later!";
		}
	}

	public void pancardEditable(bool ena)
	{
		Debug.Log ("pancardEditable Calledxxxxxxxxxx=" + ena);
		pancard.pancardNoEdit.interactable = ena;
		pancard.pancardImageChoose.interactable = ena;
	}

	public void idEditable(bool ena)
	{
		Debug.Log ("idEditable Calledxxxxxxxxxx=" + ena);
		idImage.idTypeDropDown.interactable = ena;
		idImage.idImageChoose.interactable = ena;
	}

	public void pickIdImage()
	{
		Debug.Log ("pickImage Called");
	}

	public void pickPancardImage()
	{
	}

	/// <summary>
	/// Paths are local files chosen by the player; URLs come from saved details or upload replies,
	/// and only the URLs are submitted.
	/// </summary>
	string pancardImagePath;
	string pancardImageUrl;
	string idImagePath;
	string idImageUrl;

	public void onIDImageCompleted(String path)
	{
		Debug.Log ("ID Image Path=" + path);
		idImagePath = path;
		// The preview appears before the upload finishes, so a failed upload leaves the preview
		// but no new URL.
		DashboardView.loadImageFromFile (idImagePath, idImage.idImage);
		// The tag names the upload, and imageUploadEvent reads it back from __FILE_UPLOAD_ID to
		// decide which URL to store.
		string embedParam = "&__FILE_UPLOAD_ID=UID_IMG";
		dashView.openSimpleMessageDialog ("Image uploading...",false,true);
		ServerManager.Instance.UploadFile (idImagePath, user.userName + "_id.png", embedParam);
	}

	public void onPancardImageCompleted(String path)
	{
		Debug.Log ("pancard Image Path=" + path);
		pancardImagePath = path;
		DashboardView.loadImageFromFile (pancardImagePath, pancard.pancardImage);
		string embedParam = "&__FILE_UPLOAD_ID=PAN_IMG";
		dashView.openSimpleMessageDialog ("Image uploading...",false,true);
		ServerManager.Instance.UploadFile (pancardImagePath, user.userName + "_pancard.png", embedParam);
	}

	public void imageUploadEvent(ISFSObject param)
	{
		//hide dialog
		if (param.GetUtfString ("OPCODE") == "200") {
			// Only a 200 reply stores a URL and enables updating; the progress dialog is hidden in
			// every case.
			updateButton.interactable = true;
			if (param.GetUtfString ("__FILE_UPLOAD_ID") == "UID_IMG") {
				idImageUrl = param.GetUtfString("IMAGE_URL");
			} else if (param.GetUtfString ("__FILE_UPLOAD_ID") == "PAN_IMG") {
				pancardImageUrl = param.GetUtfString("IMAGE_URL");
			}
		} 
		Debug.Log ("Hide...");
		dashView.hideDialogStanderd ();
	}
	public void logout()
	{
		gameObject.SetActive (false);
		dashView.gameObject.GetComponent<LoginRegistrationView> ().logout();
		// Clears all saved PlayerPrefs keys after the dashboard's logout runs.
		PlayerPrefs.DeleteAll ();
	}

	public void updateKyc()
	{
		// Checks run in order and stop at the first failure: PAN image URL, non-blank PAN number,
		// PAN pattern, then ID image URL.
		message.text = "";
		if (string.IsNullOrEmpty(pancardImageUrl)) {
			message.text = "Pancard image can't be empty!";
			return;
		}
		if (pancard.pancardNoEdit.text.Trim() == "") {
			message.text = "Pancard No can't be empty!";
			return;
		}

		if (!isValidPanCard (pancard.pancardNoEdit.text)) {
			message.text = "Pancard No is not valid.";
			return;
		}

		if (string.IsNullOrEmpty(idImageUrl)) {
			message.text = "Image can't be empty!";
			return;
		}

		SFSObject param = new SFSObject ();
		param.PutUtfString ("PAN_CARD", pancard.pancardNoEdit.text);
		param.PutUtfString ("PAN_IMG", pancardImageUrl);
		// Sends the text of the selected ID type option, so the dropdown must have options.
		param.PutUtfString ("UID", idImage.idTypeDropDown.options[idImage.idTypeDropDown.value].text);
		param.PutUtfString ("UID_IMG", idImageUrl);

		// The progress dialog stays open until userKycUpdateEvent hides it.
		dashView.openSimpleMessageDialog ("Updating kyc...",false,true);
		ServerManager.Instance.updateUserKyc (param);
	}

	bool isValidPanCard(string cardNo)
	{
		// Five letters, four digits, then one letter, anchored at both ends. For example
		// "ABCDE1234F" passes and "ABCD1234F" fails. The pattern is matched against the PAN input
		// field's current text.
		string strRegEx = "^[a-zA-Z]{5}[0-9]{4}[a-zA-Z]{1}$";
		Regex re = new Regex (strRegEx);
		return re.Match (pancard.pancardNoEdit.text).Success;
	}

	public void resendVarificationEmail()
	{
		Dictionary<string,string> param = new Dictionary<string, string> {
			{ "username", user.userName }
		};
		dashView.openSimpleMessageDialog ("Requesting...",false,true);
		ServerManager.Instance.wsPost(Constants.SiteUrl.VARIFICATION_EMAIL_RESEND,param, (str) => {

			Debug.Log ("ResendVarificationEmail=" + str);
			// A reply that does not parse shows the retry text; a parsed reply without "message"
			// shows an empty message.
			SimpleJSON.JSONNode json = SimpleJSON.JSONNode.Parse(str);
			if (json != null) {
				message.text = json["message"] ?? "";
			} else {
				message.text = "Server not responding. Please retry again!";
			}
				
			dashView.hideDialogStanderd ();
			dashView.hideDialogs();
		});
	}
}
