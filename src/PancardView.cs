/*
 * Drives a PAN card KYC form: it loads the saved details, lets the user edit them and upload an
 * image, and submits the update. Start fills the day, month and year dropdowns, subscribes to
 * three ServerManager events and requests the KYC record; OnEnable clears the form and requests
 * the record again. userKycDetailEvent fills the fields and locks them when the server marks the
 * card verified. A picked image is uploaded, imageUploadEvent keeps the returned URL, and
 * updateKyc needs that URL before it sends; userPanUpdateEvent reports the outcome.
 */
using DG.Tweening;
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class PancardView : MonoBehaviour
{ 

    public Text message;
    public Text playerId;
    public Sprite approvedSprite;
    [Serializable]
    public class PanCard
    {
        public InputField pancardNoEdit;
        public Dropdown bday;
        public Dropdown bmonth;
        public Dropdown byear;
        public Image pancardImage;
        public Button pancardImageChoose;
        public Image pancardStatus;
    }
    public PanCard pancard;
    public Button editButton;
    public Button updateButton;
    public Sprite defaultSpriteImage;
    public DashboardView dashView;
    /// <summary>
    /// Local path of the last picked image, used for the preview and the upload.
    /// </summary>
    private String pancardImagePath;
    /// <summary>
    /// Server URL of the card image, taken from the KYC record or a finished upload; updateKyc
    /// refuses to send while it is empty.
    /// </summary>
    private String pancardImageUrl;
    private User user;

    // Start is called before the first frame update
    void Start()
    {
        // Handlers use user.userName, so user must be set first; userKycDetailEvent returns early
        // when it is null.
        user = DashboardController.getUserStatic();
        // Fields start locked and are unlocked only when the KYC reply shows an unverified card.
        pancardEditable(false);

        pancardImageUrl = "";
        ServerManager.Instance.getUserKyc(new SFSObject());
        ServerManager.ImageUploadEventer += imageUploadEvent;
        ServerManager.UserKycDetailEventer += userKycDetailEvent;
        ServerManager.UserPanUpdateEventer += userPanUpdateEvent;

        // Day and month options are zero-padded, so day 7 reads "07". Options are appended after
        // whatever the dropdown already holds.
        for (int i = 1; i <= 31; i++)
        {
            pancard.bday.options.Add(new Dropdown.OptionData(i >= 10 ? i + "" : "0" + i));
        }
        pancard.bday.RefreshShownValue();

        for (int i = 1; i <= 12; i++)
        {
            pancard.bmonth.options.Add(new Dropdown.OptionData(i >= 10 ? i + "" : "0" + i));
        }
        pancard.bmonth.RefreshShownValue();

        // Years run newest first: 2020 down to 1950 gives 71 options.
        for (int i = 2020; i >= 1950; i--)
        {
            pancard.byear.options.Add(new Dropdown.OptionData(i + ""));
        }
        pancard.byear.RefreshShownValue();
    }

    /// <summary>
    /// On the first activation Unity calls OnEnable before Start, so the KYC record is requested
    /// from both.
    /// </summary>
    private void OnEnable()
    {
        if (pancard != null)
        {
            pancardEditable(false);
            user = DashboardController.getUserStatic();

            pancardImagePath = "";
            pancardImageUrl = "";

            pancard.pancardNoEdit.text = "";
            message.text = "";
            pancard.pancardImage.sprite = defaultSpriteImage;

            ServerManager.Instance.getUserKyc(new SFSObject());
        }
    }

    private void OnDestroy()
    {
        ServerManager.ImageUploadEventer -= imageUploadEvent;
        ServerManager.UserKycDetailEventer -= userKycDetailEvent;
        ServerManager.UserPanUpdateEventer -= userPanUpdateEvent;
    }

    void Update()
    {
    }


    public void onPanChange(string inputText)
    {
        // If this runs from the field's change event, the assignment re-enters once and then
        // stops, because the text is already upper case.
        if (inputText != inputText.ToUpper())
        {
            pancard.pancardNoEdit.text = inputText.ToUpper();
        }
    }

    public void userKycDetailEvent(ISFSObject param)
    {
        if (user == null)
            return;

        playerId.text = "Player Id: " + user.userName;

        // Expected as day/month/year, the same format updateKyc sends, for example "07/03/1990".
        string panCardDob = param.GetUtfString("PAN_DOB");
        if (!string.IsNullOrEmpty(panCardDob))
        {
            string [] dobArray= panCardDob.Split('/');
            // Each part is parsed as a number and used as the option index, so "07" selects index
            // 7 and "03" selects index 3. The leading "0" lets an empty part parse as 0.
            pancard.bday.value = int.Parse("0"+dobArray[0]);
            pancard.bmonth.value = int.Parse("0" + dobArray[1]);
            // The year is matched by option text rather than by index, because the year options
            // run in descending order.
            for (int i = 0; i < pancard.byear.options.Count; i++)
            {
                if (pancard.byear.options[i].text == dobArray[2])
                {
                    pancard.byear.value = i;
                    break;
                }
            }
        }
        
        pancard.pancardNoEdit.text = param.GetUtfString("PAN_CARD");
        DashboardView.loadImage(param.GetUtfString("PAN_IMG"), pancard.pancardImage);
        pancardImageUrl = param.GetUtfString("PAN_IMG");

        // Only "y", ignoring case and surrounding spaces, counts as verified.
        bool pancardVerified = "y" == param.GetUtfString("PAN_VERIFIED").Trim().ToLower();
                
        if (pancardVerified)
        {

            pancard.pancardStatus.gameObject.SetActive(true);
            pancard.pancardStatus.sprite = approvedSprite;
        }
        else
        {
            pancard.pancardStatus.gameObject.SetActive(false);
        }
        Debug.Log("<color=red> Fired===========================</color>" + !pancardVerified);
        // A verified card shows the approved badge and stays locked; any other value unlocks the
        // form for correction.
        pancardEditable(!(pancardVerified));
    }

    public void userPanUpdateEvent(ISFSObject param)
    {
        dashView.hideDialogStanderd();
        Debug.Log("User pan Kyc Update Event..........");

        // On OPCODE "200" the update button is left disabled; any other code re-enables it so the
        // user can submit again. Both cases show the server's message.
        if (param.GetUtfString("OPCODE") == "200")
        {
            updateButton.interactable = false;

            message.text = param.GetUtfString("RESULT_MESSAGE");
        }
        else
        {
            updateButton.interactable = true;
            message.text = param.GetUtfString("RESULT_MESSAGE");
        }


    }

    public void pancardEditable(bool ena)
    {
        Debug.Log("pancardEditable Calledxxxxxxxxxx=" + ena);
        pancard.pancardNoEdit.interactable= ena;
        pancard.pancardImageChoose.interactable = ena;
        pancard.bday.interactable = ena;
        pancard.bmonth.interactable = ena;
        pancard.byear.interactable = ena;
        pancard.pancardImageChoose.interactable = ena;
        updateButton.interactable = ena;
    }

    public void pickPancardImage()
    {
    }

    public void onPancardImageCompleted(string path)
    {
        Debug.Log("pancard Image Path=" + path);
        pancardImagePath = path;

        DashboardView.loadImageFromFile(pancardImagePath, pancard.pancardImage);

        // Tag that the upload reply echoes back in __FILE_UPLOAD_ID; imageUploadEvent keeps the
        // URL only when the tag reads "PAN_IMG".
        String fileParam = "&__FILE_UPLOAD_ID=PAN_IMG";

        dashView.openSimpleMessageDialog("Image uploading...");
        // The file is sent under the player's name plus "_pancard.png"; the loading dialog stays
        // open until imageUploadEvent hides it.
        ServerManager.Instance.UploadFile(pancardImagePath, user.userName + "_pancard.png", fileParam);

    }


    public void imageUploadEvent(ISFSObject param)
    {
        message.text = "";
        // A reply other than "200" leaves the message empty and the URL unchanged, but the dialog
        // is still hidden.
        if (param.GetUtfString("OPCODE") == "200")
        {
            updateButton.interactable = true;
            if (param.GetUtfString("__FILE_UPLOAD_ID") == "PAN_IMG")
            {
                pancardImageUrl = param.GetUtfString("IMAGE_URL");
            }

            message.text = "File upload successfully.";
        }
        Debug.Log("Hide...");
        dashView.hideDialogStanderd();
    }

    public void logout()
    {
        this.gameObject.SetActive(false);
        // Deactivates this panel first, then hands the logout to the LoginRegistrationView on the
        // dashboard's object.
        dashView.gameObject.GetComponent<LoginRegistrationView>().logout();

    }

    /// <summary>
    /// Checks run in order and stop at the first failure: number present, number format, all three
    /// date parts, then an image URL (saved or uploaded).
    /// </summary>
    public void updateKyc()
    {

        message.text = "";
        if (pancard.pancardNoEdit.text.Trim() == "")
        {
            message.text = "Pancard No can't be empty!";
            return;
        }

        if (!isValidPanCard(pancard.pancardNoEdit.text))
        {
            message.text = "Pancard No is not valid!";
            return;
        }

        // A value of 0 on any of the three dropdowns is treated as no date chosen.
        if (pancard.bday.value == 0 || pancard.bmonth.value == 0 || pancard.byear.value == 0)
        {
            message.text = "Please select Date of birth!";
            return;
        }
        if (string.IsNullOrEmpty(pancardImageUrl))
        {
            message.text = "Pancard image can't be empty!";
            return;
        }

        ISFSObject data = new SFSObject();
        data.PutUtfString("PAN_CARD", pancard.pancardNoEdit.text);
        data.PutUtfString("PAN_IMG", pancardImageUrl);
        // Built from the displayed option texts: day "07", month "03" and year "1990" give
        // "07/03/1990".
        data.PutUtfString("PAN_DOB", pancard.bday.options[pancard.bday.value].text + "/" +
            pancard.bmonth.options[pancard.bmonth.value].text + "/" +
            pancard.byear.options[pancard.byear.value].text);

        dashView.openSimpleMessageDialog("Updating pan card...");
        ServerManager.Instance.updateUserPan(data);
    }

    private bool isValidPanCard(string cardNo)
    {
        // Five letters, four digits, one letter, matched against the input field's current text;
        // "ABCDE1234F" passes and "ABCD1234F" fails.
        Regex regex = new Regex(@"^[a-zA-Z]{5}[0-9]{4}[a-zA-Z]{1}$");
        return regex.Match(pancard.pancardNoEdit.text).Success;

    }

    public void resendVarificationEmail()
    {
        Dictionary<String, String> JsonBodyRequest = new Dictionary<string, string>();
        JsonBodyRequest.Add("username", user.userName);
        dashView.openSimpleMessageDialog("Requesting...");
        ServerManager.Instance.wsPost(Constants.SiteUrl.VARIFICATION_EMAIL_RESEND, JsonBodyRequest, str =>
        {
            SimpleJSON.JSONNode json = SimpleJSON.JSONNode.Parse(str);
            Debug.Log("ResendVarificationEmail=" + str);
            if (json != null)
            {

                // A reply without a "message" key shows an empty message; only a reply that cannot
                // be parsed gets the retry text.
                message.text = (string)json["message"] ?? "";

            }
            else
            {
                message.text = "Server not responding. Please retry again!";
            }

            // Both kinds of dialog are hidden once the reply has been handled, whatever it said.
            dashView.hideDialogStanderd();
            dashView.hideDialogs();
        });
    }

  
}
