/*
 * Drives a KYC form for an Aadhar number, a date of birth and an ID image. Start fills the date
 * dropdowns and subscribes to ServerManager's upload, detail and update events. Start and OnEnable
 * both request the saved details, and userKycDetailEvent writes them into the form, locking it
 * when the server marks them verified. Picking an image shows it and uploads it, and
 * imageUploadEvent keeps the returned URL. updateKyc then sends that URL with the number and a
 * day/month/year string. OnDestroy removes the three handlers so the static events stop calling
 * this view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using SimpleJSON;

public class AadharCardView : MonoBehaviour
{

	[System.Serializable]
	public class IdImage{
		public InputField aadharNumberInput;
		public Dropdown bday;
		public Dropdown bmonth;
		public Dropdown byear;
		public Image idImage;
		public Button idImageChoose;
		public Image idStatus;
	}

	public Text message;
	public Text playerId;
	public Sprite approvedSprite;
	public IdImage idImage;

	public Button editButton;
	public Button updateButton;
	public Sprite defaultSpriteImage;
	public DashboardView dashView;
	private string idImagePath;
	private string idImageUrl;
	private User user;

    // Start is called before the first frame update
    void Start()
    {	
    	user = DashboardController.getUserStatic();
    	idEditable(false);
    	idImageUrl="";
    	// The empty SFSObject asks for the current user's details; the reply arrives later through
    	// userKycDetailEvent.
    	ServerManager.Instance.getUserKyc(new SFSObject());
		ServerManager.ImageUploadEventer += imageUploadEvent;
		ServerManager.UserKycDetailEventer += userKycDetailEvent;
		ServerManager.UserKycUpdateEventer += userKycUpdateEvent;
		for(int i=1;i<=31;i++)
		{
			idImage.bday.options.Add(new Dropdown.OptionData((i>=10?"":"0") + i.ToString()));
		}
		idImage.bday.RefreshShownValue();
		for(int i=1;i<=12;i++)
		{
			idImage.bmonth.options.Add(new Dropdown.OptionData((i>=10?"":"0") + i.ToString()));
		}
		idImage.bmonth.RefreshShownValue();
		// Years run newest first, 2020 down to 1950, so option text rather than index is used to
		// find a saved year.
		for(int i=2020;i>=1950;i--)
		{
			idImage.byear.options.Add(new Dropdown.OptionData( i.ToString()));
		}
		idImage.byear.RefreshShownValue();
		
    }

    void OnEnable()
    {
		// OnEnable can run before Start; the null check keeps the reset away from a view whose
		// fields are not yet assigned.
		if(idImage!=null)
		{
			idEditable(false);
			user = DashboardController.getUserStatic();
			idImagePath = "";
			idImageUrl="";
			message.text = "";
			// Every visit starts from a blank form and an empty idImageUrl until the server's
			// details arrive.
			idImage.idImage.sprite = defaultSpriteImage;
			idImage.bday.value = 0;
			idImage.bmonth.value = 0;
			idImage.byear.value = 0;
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

	public void userKycDetailEvent(ISFSObject param)
	{
		// user is read in Start and OnEnable; without it the player id line cannot be written, so
		// the reply is ignored.
		if(user==null)
		{
			return ;
		}
		Debug.Log("userKycDetailEvent: " + param.GetDump());
		playerId.text = "Player Id: " + user.userName;
		idImage.aadharNumberInput.text = param.GetUtfString("UID");
		string bdate = param.GetUtfString("UID_DOB");
		if(!string.IsNullOrEmpty(bdate))
		{
			string[] dobArray = bdate.Split('/');
			// A saved day "07" becomes "007", which parses to 7 and selects option index 7.
			// updateKyc treats index 0 as no choice, so days are expected from index 1. The "0"
			// prefix turns an empty segment into 0 instead of a parse error.
			idImage.bday.value= int.Parse("0" + dobArray[0]);
			idImage.bmonth.value= int.Parse("0" + dobArray[1]);
			for(int i=0;i<idImage.byear.options.Count ;i++)
			{
				if(idImage.byear.options[i].text == dobArray[2])
				{
					idImage.byear.value = i;
					break;
				}
			}

		}
		DashboardView.loadImage(param.GetUtfString("UID_IMG"), idImage.idImage, null);
		idImageUrl = param.GetUtfString("UID_IMG");
		// Only a trimmed, case-insensitive "y" counts as verified; any other value leaves the form
		// editable.
		bool verified = "y" == param.GetUtfString("UID_VERIFIED").Trim().ToLower();
		if(verified)
		{
			idImage.idStatus.gameObject.SetActive(true);
			idImage.idStatus.sprite = approvedSprite;
		}else{
			idImage.idStatus.gameObject.SetActive(false);
		}
		idEditable(!verified);
	}
	
	public void userKycUpdateEvent(ISFSObject param)
	{
		dashView.hideDialogStanderd();
		Debug.Log("User Kyc Update Event..........");
		message.text = param.GetUtfString("RESULT_MESSAGE");

		// After a successful update the button stays disabled, so the same data is not sent twice;
		// any other opcode lets the user retry.
		if(param.GetUtfString("OPCODE") == "200")
		{
			updateButton.interactable = false;
		}else{
			updateButton.interactable = true;
		}
	}

	public void idEditable(bool ena)
	{
		Debug.Log("idEditable Calledxxxxxxxxxx=" + ena.ToString());
		idImage.aadharNumberInput.interactable = ena;
		idImage.idImageChoose.interactable = ena;
		idImage.bday.interactable = ena;
		idImage.bmonth.interactable = ena;
		idImage.byear.interactable = ena;
		idImage.idImageChoose.interactable = ena;
		updateButton.interactable = ena;
	}

	public void pickIdImage()
	{
		Debug.Log("pickImage Called");
	}
	
	public void onIDImageCompleted(string path)
	{
		Debug.Log("ID Image Path=" + path);
		idImagePath = path;
		DashboardView.loadImageFromFile(idImagePath, idImage.idImage);
		// This tag is returned as __FILE_UPLOAD_ID, so imageUploadEvent knows the upload was the
		// ID image.
		string fileParam = "&__FILE_UPLOAD_ID=UID_IMG";
		// The dialog stays up until imageUploadEvent hides it, whatever the upload's result.
		dashView.openSimpleMessageDialog("Image uploading...", false,true);
		ServerManager.Instance.UploadFile(idImagePath,user.userName + "_id.png", fileParam);
	}

	public void imageUploadEvent(ISFSObject param)
	{
		 message.text = "";
		// On a failed upload idImageUrl keeps its old value and the message stays empty.
		if(param.GetUtfString("OPCODE")=="200")
		{
			updateButton.interactable = true;
			string imageId = param.GetUtfString("__FILE_UPLOAD_ID");
			if(imageId == "UID_IMG")
			{
				idImageUrl = param.GetUtfString("IMAGE_URL");
			}
			message.text = "File upload successfully.";
		}
		Debug.Log("Hide...");
		dashView.hideDialogStanderd(); 
	}

	public void logout() {
		gameObject.SetActive(false);
		dashView.gameObject.GetComponent<LoginRegistrationView>().logout();
    }

	public void updateKyc()
	{
		message.text = "";
		// Checks run in order and stop at the first failure, so only one message shows at a time.
		if(string.IsNullOrEmpty(idImage.aadharNumberInput.text) || idImage.aadharNumberInput.text.Length!=12)
		{
			message.text = "Aadhar card number can't be empty or required 12 digit!";
			return ;
		}
		if(idImage.bday.value==0 || idImage.bmonth.value ==0 || idImage.byear.value==0)
		{
			message.text = "Please select Date of birth!";
			return ;
		}
		// An image must be saved already or uploaded in this visit; OnEnable clears idImageUrl
		// until the server's details come back.
		if(string.IsNullOrEmpty(idImageUrl))
		{
			message.text = "Image can't be empty!";
			return ;
		}
		ISFSObject param = new SFSObject();
		param.PutUtfString("UID",idImage.aadharNumberInput.text);
		param.PutUtfString("UID_IMG",idImageUrl);
		// The date is built from the shown option texts, for example "05/03/1990", in the same
		// day/month/year order that userKycDetailEvent splits on '/'.
		param.PutUtfString("UID_DOB", idImage.bday.options[idImage.bday.value].text + "/" + idImage.bmonth.options[idImage.bmonth.value].text + "/" + idImage.byear.options[idImage.byear.value].text);
		dashView.openSimpleMessageDialog("Updating kyc...", false,true);
		ServerManager.Instance.updateUserKyc(param);
	}

	public void resendVarificationEmail()
	{
		Dictionary<string, string> data = new Dictionary<string, string>();

		data.Add("username", user.userName);

		dashView.openSimpleMessageDialog("Requesting...", false,true);

		// The callback parses the reply as JSON; a reply that does not parse shows the retry
		// message, and both dialogs close either way.
		ServerManager.Instance.wsPost(Constants.SiteUrl.VARIFICATION_EMAIL_RESEND, data, (str) =>
		{
			JSONNode json = JSON.Parse(str);
			Debug.Log("ResendVarificationEmail=" + str);
			if (json != null)
			{
				message.text =  (string)json["message"] ?? "";
				
			}else{
				message.text = "Server not responding. Please retry again!";
			}
			dashView.hideDialogStanderd();

			dashView.hideDialogs();
		});
	}
}
