/*
 * Sends a redeem request. Start fills the player fields and the BANK and UPI dropdown, and
 * subscribes redeemEvent to ServerManager.RedeemEventer; it stays attached until OnDestroy, even
 * while the view is disabled. withdrw checks the entered amount and sends it with the chosen type
 * through redeemRequest. The server's reply arrives in redeemEvent, which reports the outcome and
 * can switch from the wallet dialog to the KYC dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Logging;

public class WithdrawView : MonoBehaviour
{
    public InputField redeemAmount;
    public Text playerId, totalAmount, message;
    public Dropdown dropdown;
    public GameObject dialogWallet, dialogKyc;

    void Start()
    {
        playerId.text = ApplicationModel.user.userName;
        totalAmount.text = ApplicationModel.user.winning;
        dropdown.ClearOptions();
        redeemTypes.Add(new Dropdown.OptionData("BANK"));
        redeemTypes.Add(new Dropdown.OptionData("UPI"));
        dropdown.options = redeemTypes;
        ServerManager.RedeemEventer += redeemEvent;
    }
    void OnEnable()
    {
        // On first activation this runs before Start; from then on it clears the form and
        // refreshes name and winnings each time the view is shown.
        if (playerId!=null)
        {
            message.text = "";
            redeemAmount.text = "";
            playerId.text = ApplicationModel.user.userName;
            totalAmount.text = ApplicationModel.user.winning;
        }
    }
    void OnDestroy()
    {
        ServerManager.RedeemEventer -= redeemEvent;
    }
    void Update()
    {
    }
    public void withdrw()
    {
        message.text = "";
        // An empty field returns quietly, without any message.
        if (redeemAmount.text.Length==0)
        {
            return;
        }

        // Non-numeric or overflowing text, for example "100.5", is refused like anything below
        // 100.
        int amount;
        if (!int.TryParse(redeemAmount.text, out amount) || amount <100)
        {
            DashboardView.Instance.openSimpleMessageDialog("Please Enter Minimum Redeem Rs.100",true,false);
            return;
        }
        ISFSObject param = new SFSObject();
        // The dropdown index maps straight into redeemTypes, so both lists must keep the same order
        // (0 = BANK, 1 = UPI).
        param.PutUtfString("REDEEM_TYPE", redeemTypes[dropdown.value].text);
        // The text is sent as typed, not the parsed number, so "0150" goes out as "0150".
        param.PutUtfString("REDEEM_AMOUNT", redeemAmount.text);
        ServerManager.Instance.redeemRequest(param);

    }
    private void redeemEvent(ISFSObject param)
    {
        message.text = "";
        Debug.Log("Your redeem request "+param.GetDump());
        // Only the OPCODE string "200" counts as success; then the amount field is cleared and a
        // redeem history request follows.
        if (param.GetUtfString("OPCODE") == "200")
        {
             DashboardView.Instance.openSimpleMessageDialog("Your redeem request accepted for amount send to Account No. " + param.GetUtfString("ACCOUNT_NUMBER")+" and your Redeem request will be complete within 7 working days.", true, false);
             message.text = param.GetUtfString("MESSAGE");
             redeemAmount.text = "";
            ServerManager.Instance.redeemHistoryRequest(new SFSObject());
        }
        else
        {
            Debug.Log("Your Redeem Failes");
            message.text = param.GetUtfString("MESSAGE");
        }
        // Checked after both branches, so this exact message swaps the wallet dialog for the KYC
        // dialog whatever the OPCODE.
        if (param.GetUtfString("MESSAGE")== "Please verify Your KYC")
        {
            dialogWallet.SetActive(false);
            dialogKyc.SetActive(true);
        }


    }
    /// <summary>
    /// Filled once in Start; serves both as the dropdown's options and as the lookup for the chosen
    /// type's text.
    /// </summary>
    List<Dropdown.OptionData> redeemTypes = new List<Dropdown.OptionData>();

}
