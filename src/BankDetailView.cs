/*
 * Shows, edits and submits the user's bank details and passbook image. OnEnable subscribes to
 * three server events, clears the text fields and requests the stored details; OnDisable
 * unsubscribes. The detail reply fills the fields, loads the passbook image, rebuilds the bank
 * drop-down and locks or unlocks editing by approval status. A chosen image is uploaded in
 * onBankImageCompleted, and the URL that comes back is stored in bankImageUrl. updateBankDetail
 * refuses to submit without that URL.
 */
using System;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class BankDetailView : MonoBehaviour
{
    public Dropdown bankNameDropDown;
    public InputField branchName,accountHolderName, accountNo, IFSCCode;
    public Text errorText;

    public Image bankPassbookImage;
    public Button edit, submit, selectImageChoose;

    public DashboardView dashView;

    /// <summary>
    /// Read in Start and used only to name the uploaded passbook file.
    /// </summary>
    User user;
    private string bankImagePath;
    private string bankImageUrl;

    /// <summary>
    /// Runs after OnEnable, so the handlers are already subscribed; fields stay locked until the
    /// detail reply decides their state.
    /// </summary>
    private void Start()
    {
        user = DashboardController.getUserStatic();
        Debug.Log("User Bank Detail Called Detail");
        ServerManager.Instance.getUserBankDetail(new SFSObject());
        enableAllFeild(false);
        errorText.text = "Submit your bank details to redeem your cash. We use your bank details for redeeming cash only.";
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnEnable()
    {
        ServerManager.UpdateUserBankDetailEventer += updateUserBankDetailEvent;
        ServerManager.UserBankDetailEventer += userBankDetailEvent;
        ServerManager.ImageUploadEventer += imageUploadEvent;
        if (errorText != null)
        {
            ServerManager.Instance.getUserBankDetail(new SFSObject());
            errorText.text = "Submit your bank details to redeem your cash. We use your bank details for redeeming cash only.";
            branchName.text = "";
            accountHolderName.text = "";
            accountNo.text = "";
            IFSCCode.text = "";
        }
    }

    public void OnDisable()
    {
        ServerManager.UpdateUserBankDetailEventer -= updateUserBankDetailEvent;
        ServerManager.UserBankDetailEventer -= userBankDetailEvent;
        ServerManager.ImageUploadEventer -= imageUploadEvent;
    }


    /// <summary>
    /// If wired to the field's value-changed event, setting IFSCCode.text fires it again. The
    /// second call sees text already in uppercase, so the comparison stops further calls.
    /// </summary>
    public void onIfscChange(string inputText)
    {
        if (inputText != inputText.ToUpper())
        {
            IFSCCode.text = inputText.ToUpper();
        }
        
    }

    public void editBankDetail()
    {
        enableAllFeild(true);
    }
    public void updateBankDetail()
    {
        errorText.text = "";


        // Checked first, so an empty account number gets this length message. Example: 4
        // characters fail, 5 and 30 pass, 31 fails.
        if (accountNo.text.Length < 5 || accountNo.text.Length > 30 ) {
            errorText.text = "Account No should be 5 to 30 characters only.";
            return;
        }

        // Branch name is not required here.
        if (string.IsNullOrEmpty(accountHolderName.text) || string.IsNullOrEmpty(accountNo.text) || string.IsNullOrEmpty(IFSCCode.text))
        {
            errorText.text = "Please fill all fields.";
            return;
        }
        // bankImageUrl is the passbook image loaded from the server or a successful upload in
        // this view.
        if (string.IsNullOrEmpty(bankImageUrl))
        {
            errorText.text = "Passbook image can't be empty.";
            return;
        }

        var param = new SFSObject();
        // Sends the visible text of the selected option, not its index.
        param.PutUtfString("BANK_NAME", bankNameDropDown.options[bankNameDropDown.value].text);
        param.PutUtfString("BRANCH_NAME", branchName.text);
        param.PutUtfString("ACCOUNT_HOLDER_NAME", accountHolderName.text);
        param.PutUtfString("ACCOUNT_NUMBER", accountNo.text);
        param.PutUtfString("IFSC_CODE", IFSCCode.text);
        param.PutUtfString("BANK_IMG", bankImageUrl);

        ServerManager.Instance.updateUserBankDetail(param);
        // Fields are locked right after sending, before the server's reply arrives.
        enableAllFeild(false);
    }


    public void updateUserBankDetailEvent(ISFSObject param)
    {


        // Both branches show RESULT_MESSAGE, so success and failure differ only in the text the
        // server sends.
        if (param.GetUtfString("OPCODE") == "200")
        {
           

            errorText.text = param.GetUtfString("RESULT_MESSAGE");

        }
        else
        {
            errorText.text = param.GetUtfString("RESULT_MESSAGE");
        }
    }



    public void userBankDetailEvent(ISFSObject param)
    {
        Debug.Log("bank Detil Event: " + param.GetDump());
        

        if (string.IsNullOrEmpty(param.GetUtfString("ACCOUNT_NUMBER")))
        {
            enableAllFeild(true);
        }

        // This decides the final edit state: only the exact lowercase "approved" locks the fields
        // and disables Edit. Any other status unlocks both.
        if (param.GetUtfString("APPROVED_STATUS") == "approved" )
        {
            enableAllFeild(false);
            edit.interactable = false;
        }
        else
        {
            enableAllFeild(true);
            edit.interactable = true;
        }
        branchName.text = param.GetUtfString("BRANCH_NAME");
        accountHolderName.text = param.GetUtfString("ACCOUNT_HOLDER_NAME");
        accountNo.text = param.GetUtfString("ACCOUNT_NUMBER");
        IFSCCode.text = param.GetUtfString("IFSC_CODE");

        DashboardView.loadImage(param.GetUtfString("BANK_IMG"), bankPassbookImage, null);
        // Keeping the stored URL lets the user resubmit without uploading a new image.
        bankImageUrl = param.GetUtfString("BANK_IMG");

        bankNameDropDown.options.Clear();

        var bankNameArr = param.GetSFSArray("ALL_BANKS_NAME");
        // Matching ignores case and the loop doesn't stop, so the last match wins. With no match
        // the index stays 0, so the first bank is shown.
        int selectedIndex=0;
        for (int i=0;i< bankNameArr.Count; i++)
        {
            if (bankNameArr.GetUtfString(i).ToLower() == param.GetUtfString("BANK_NAME").ToLower())
            {
                selectedIndex = i;
            }
            bankNameDropDown.options.Add(new Dropdown.OptionData(bankNameArr.GetUtfString(i)));
        }
        Debug.Log("SelectedIndex=" + selectedIndex);
        // Options were changed in place, so RefreshShownValue redraws the caption even when value
        // itself didn't change.
        bankNameDropDown.value = selectedIndex;
        bankNameDropDown.RefreshShownValue();
    }


    public void pickBankPassbookImage()
    {
    }


    /// <summary>
    /// The local file is previewed at once, while the upload runs behind a message dialog. The file
    /// is named after userName. The __FILE_UPLOAD_ID tag is what imageUploadEvent checks in the
    /// reply.
    /// </summary>
    public void onBankImageCompleted(string path)
    {
        Debug.Log("Bank Image Path="+path);
        bankImagePath = path;
        DashboardView.loadImageFromFile(bankImagePath, bankPassbookImage);
        var param = "&__FILE_UPLOAD_ID=BANK_IMG";
        dashView.openSimpleMessageDialog("Image uploading...",false,true);
        ServerManager.Instance.UploadFile(bankImagePath, user.userName + "_bankImage.png",param);
    }

    /// <summary>
    /// The dialog is hidden whatever the result. Only a successful reply tagged BANK_IMG replaces
    /// bankImageUrl, because this event is shared with other uploads. On failure the message is
    /// left empty and the earlier URL is kept.
    /// </summary>
    public void imageUploadEvent(ISFSObject param)
    {
       
        errorText.text = "";

        if (param.GetUtfString("OPCODE") == "200")
        {
            if (param.GetUtfString("__FILE_UPLOAD_ID") == "BANK_IMG")
            {
                bankImageUrl = param.GetUtfString("IMAGE_URL");
            }
            
            errorText.text = "File upload successfully.";
        }
        Debug.Log("Hide...");
        dashView.hideDialogStanderd();
    }

    /// <summary>
    /// True makes every input editable and shows Submit instead of Edit; false does the reverse.
    /// </summary>
    public void enableAllFeild(bool editEnable)
    {

        bankNameDropDown.interactable = editEnable;
        branchName.interactable = editEnable;
        accountHolderName.interactable = editEnable;
        accountNo.interactable = editEnable;
        IFSCCode.interactable = editEnable;

        selectImageChoose.interactable = editEnable;

        submit.gameObject.SetActive(editEnable);
        edit.gameObject.SetActive(!editEnable);
    }
}
