/*
 * Buy-in dialog. setData fills in the bet, the buy-in limits and the balance from a game record
 * and a user, and pre-fills a suggested chip amount. Pressing OK parses the entered amount as a
 * float and passes it to dialogCallback.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogBuyIn : MonoBehaviour
{
    public delegate void DialogCallback(float amount);
    public DialogCallback dialogCallback;
    public Text bet;
    public Text minBuyIn;
    public Text maxBuyIn;
    public Text currentBalance;
    /// <summary>
    /// Static, so the auto-buy choice made through changeAutoBuy is shared by every instance of the
    /// dialog.
    /// </summary>
    public static bool autoBuy;
    public InputField chips;
    public Button okButton;

    // Start is called before the first frame update
    void Start()
    {
        okButton.onClick.AddListener(() =>
        {
            if (dialogCallback != null)
            {
                // The "0" prefix makes an empty field parse as 0; "25" becomes "025", which still
                // parses as 25.
                dialogCallback(float.Parse("0" + chips.text));
            }
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void setData(GameRecord gr, User user)
    {
        bet.text = gr.bet;
        minBuyIn.text = gr.minBuyin;
        maxBuyIn.text = gr.maxBuyin;
        float minBuyInF = float.Parse("0" + gr.minBuyin);
        // For any other game type, the balance and the chip field keep their previous text.
        if (gr.gameType == "PFF")
        {
            currentBalance.text = "" + user.playChips;
            // Suggests three times the minimum buy-in, capped at the balance: with a minimum of
            // 100, a balance of 250 gives 250 and a balance of 500 gives 300.
            chips.text = "" + (minBuyInF * 3 < user.playChips ? (minBuyInF * 3) : user.playChips);
            Debug.Log("chips.text" + chips.text);

        }
        else if (gr.gameType == "PFC")
        {
            currentBalance.text = "" + user.realChips;
            chips.text = "" + (minBuyInF * 3 < user.realChips ? (minBuyInF * 3) : user.realChips);
            Debug.Log("chips.text" + chips.text);
        }

    }
    public void changeAutoBuy(bool enable)
    {
        Debug.Log("AutoBuyDialog=" + enable);
        autoBuy = enable;
    }
}
