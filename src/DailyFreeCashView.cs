/*
 * Shows a seven-slot daily reward strip and lets the user claim the current day. Whether the
 * reward is already collected comes from FUN_STATUS in LobbyView.instance.userDailyChipsRes, where
 * "1" disables collectButton. Start posts the userid to fetch the day list, then fills each
 * DailyItem with its amount, a cash or bonus icon and a condition line. DAY_DIFF from the same
 * lobby data picks today's slot, which is enlarged, brought to the front and animated.
 * getCashRewards sends that day's dailytblid, shows the server's message and asks ServerManager to
 * refresh the daily-chips state.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
public class DailyFreeCashView : MonoBehaviour
{
    public DailyItem[] dailyItems;
    public Button collectButton;
    private DailyRes dailyRes;
    // Start is called before the first frame update
    void Start()
    {
        // Placeholder text until the list arrives; the loop expects at least seven entries in
        // dailyItems.
        for (int i = 0; i < 7; i++)
        {
            dailyItems[i].amountText.text = "₹";
        }
        // FUN_STATUS "1" means today's reward is already taken; any other value, including a
        // missing one, leaves the button enabled.
        if(LobbyView.instance.userDailyChipsRes.GetUtfString("FUN_STATUS") == "1")
        {
            collectButton.interactable = false;
        }
        else
        {
            collectButton.interactable = true;
        }
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("userid", ApplicationModel.user.userid);
        ServerManager.Instance.wsPost(Constants.SiteUrl.GET_DAILY_FREE_CASH_LIST,param, (string data)=>{
            Debug.Log("Cash List=" + data);
            dailyRes = Newtonsoft.Json.JsonConvert.DeserializeObject<DailyRes>(data);
            // Reads data[0] to data[6] directly, so the reply must contain at least seven entries
            // in the same order as the slots.
            for (int i = 0; i < 7; i++)
            {
                dailyItems[i].amountText.text = "₹" + dailyRes.data[i].amount;
                // The comparison ignores case, so "Cash" and "CASH" both show the cash icon; every
                // other type is shown as a bonus.
                if(dailyRes.data[i].type.ToLower() == "cash")
                {
                    dailyItems[i].cashImage.gameObject.SetActive(true);
                    dailyItems[i].bonusImage.gameObject.SetActive(false);
                }
                else
                {
                    dailyItems[i].cashImage.gameObject.SetActive(false);
                    dailyItems[i].bonusImage.gameObject.SetActive(true);
                    dailyItems[i].bonusTypeText.text = "Bonus";
                }
                // A play_condition that is neither "login" nor "games" leaves that slot's
                // conditionText unchanged.
                if(dailyRes.data[i].play_condition.ToLower() == "login")
                {
                    dailyItems[i].conditionText.text = "Login and Claim";
                }
                else if(dailyRes.data[i].play_condition.ToLower() == "games")
                {
                    // With min_game_played "3" the line reads "Play 3 games and Claim"; the field
                    // is a string, so it is inserted as received.
                    dailyItems[i].conditionText.text = "Play " + dailyRes.data[i].min_game_played + " games and Claim";
                }
            }
            // DAY_DIFF counts from 1, so "3" selects index 2, the third slot; int.Parse throws if
            // the value is not a whole number.
            int dayDiff = int.Parse(LobbyView.instance.userDailyChipsRes.GetUtfString("DAY_DIFF"));

            dailyItems[dayDiff-1].transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            // The layout group is turned off before the slot is moved to the end of the sibling
            // list, so its position stays put while it is drawn over its neighbours at 1.2 scale.
            dailyItems[dayDiff - 1].transform.parent.GetComponent<HorizontalLayoutGroup>().enabled = false;
            dailyItems[dayDiff - 1].transform.SetAsLastSibling();
            dailyItems[dayDiff - 1].animator.gameObject.SetActive(true);
            
            // The claim button shows today's day number on a second line, for example "Day\n3".
            GameUtil.findChildGameObject(collectButton.gameObject,"Day").GetComponent<Text>().text = "Day\n"+dayDiff;
            if(LobbyView.instance.userDailyChipsRes.GetUtfString("FUN_STATUS") == "1")
            {
                GameUtil.findChildGameObject(collectButton.gameObject, "Text").GetComponent<Text>().text = "Collected";
            }
            else
            {
                GameUtil.findChildGameObject(collectButton.gameObject, "Text").GetComponent<Text>().text = "Claim Now";
            }
        });
    }

    /// <summary>
    /// Re-applies the button state each time the panel is shown again, because FUN_STATUS may have
    /// changed after a claim.
    /// </summary>
    void OnEnable()
    {
        if(collectButton != null)
        {
            if (LobbyView.instance.userDailyChipsRes.GetUtfString("FUN_STATUS") == "1")
            {
                collectButton.interactable = false;
            }
            else
            {
                collectButton.interactable = true;
            }
        }
        
    }

    /// <summary>
    /// Field names match the JSON keys of each day entry; min_game_played is kept as a string.
    /// </summary>
    public class Data
    { 
        public int id;
        public int amount;
        public int dailytblid;
        public string type;
        public string modified;
        
        public string play_condition;
        public string min_game_played;
    }

    public class DailyRes
    {
        public int code;
        public bool error;
        public string message;
        public List<Data> data;
    }
    /// <summary>
    /// Needs dailyRes from Start's response to pick today's claim id; a tap before it has arrived
    /// does nothing.
    /// </summary>
    public void getCashRewards()
    {
        if (dailyRes == null) { return; }
        // Disabled before the request goes out, so further taps while it is pending send nothing.
        collectButton.interactable = false;
        int dayDiff = int.Parse(LobbyView.instance.userDailyChipsRes.GetUtfString("DAY_DIFF"));
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("userid", ApplicationModel.user.userid);
        // The claim id comes from the slot picked by DAY_DIFF, for example dailytblid 12 on day 3
        // sends "12".
        param.Add("claimid", dailyRes.data[dayDiff-1].dailytblid+"");
        ServerManager.Instance.wsPost(Constants.SiteUrl.GET_DAILY_FREE_CASH_COLLECT, param, (string data) =>
        {
            Debug.Log("Cash List=" + data);
            DailyRes res = Newtonsoft.Json.JsonConvert.DeserializeObject<DailyRes>(data);
            collectButton.interactable = false;
            MessageView.open(res.message);
            // Asks the server for fresh daily-chips data, so a later OnEnable can read the updated
            // FUN_STATUS.
            ServerManager.Instance.userDailyChipsRequest(new Sfs2X.Entities.Data.SFSObject());
        });
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
