/*
 * Fetches the preset deposit amounts on start, deserializes the JSON reply into CashDepositRes,
 * and builds one button per preset from itemPref under container. A deposit can start from a
 * preset button or from the amount typed into cashInput. Either way it ends in cashPredefineClick
 * or cashDeposit, which open an external URL carrying the user's token and the amount joined by a
 * dash and encoded. Only the typed amount is checked against the 50 to 50000 range; preset amounts
 * go straight to the URL.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
public class CashDespositView : MonoBehaviour
{
    [SerializeField] InputField cashInput;
    public GameObject itemPref;
    public GameObject container;
    /// <summary>
    /// Shape of the list reply; Newtonsoft.Json fills these properties by name, and each CashItem
    /// supplies the main_amt shown on its button.
    /// </summary>
    public class CashDepositRes
    {
        public int code { get; set; }
        public bool error { get; set; }
        public string message { get; set; }
        public List<CashItem> data { get; set; }
    }
    private CashDepositRes cashDepositRes;
    private int choosedIndex;
    void Start()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        // The request sends an empty parameter dictionary; the list is built only once the
        // callback runs, so the panel stays empty until then.
        ServerManager.Instance.wsPost(Constants.SiteUrl.GET_CASH_DEPOSIT_LIST,param, (string data)=>{
            Debug.Log("Cash List=" + data);
            cashDepositRes = Newtonsoft.Json.JsonConvert.DeserializeObject<CashDepositRes>(data);
            Debug.Log("cashDepositRes.data=" + cashDepositRes.data.Count);
            predefineClick(cashDepositRes.data);
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void predefineClick(List<CashItem> data)
    {
        // An empty list returns before the container is cleared, so any buttons already shown stay
        // in place.
        if (data.Count == 0)
        {
            return;
        }
        // Clearing first means a second response replaces the buttons instead of adding a
        // duplicate set.
        GameUtil.Clear(container.transform);
        for (int i = 0; i < data.Count; i++)
        {
            CashItem cashItem = data[i];
            GameObject predefineObject = Instantiate(itemPref, container.transform.position, container.transform.rotation);
            predefineObject.transform.SetParent(container.transform);
            // Copies only the container's x and y scale and forces z to 1.
            predefineObject.transform.localScale = new Vector3(container.transform.localScale.x, container.transform.localScale.y, 1);
            predefineObject.SetActive(true);
            GameUtil.findGameObject(predefineObject, "Amount").GetComponent<Text>().text = "₹ " + cashItem.main_amt;
            // cashItem is declared inside the loop, so each button keeps its own amount rather than the
            // last one.
            predefineObject.GetComponent<Button>().onClick.AddListener(delegate {
                cashPredefineClick(cashItem.main_amt);
            });
        }
    }
    public void cashDeposit()
    {
        // The "0" prefix turns an empty field into 0, which then fails the minimum check; "75"
        // becomes "075", which is 75. Text that is not a whole number also counts as 0.
        int amount;
        int.TryParse("0" + cashInput.text, out amount);
        if (amount < 50)
        {
            MessageView.open("Minimum add cash is Rs.50/-");
            return;
        }
        if (amount > 50000)
        {
            MessageView.open("Maximum add cash is Rs.50,000/-");
            return;
        }
        // The stored token is decoded with GameUtil.ToBase64Decode, then joined as "token-amount"
        // and encoded again with ToBase64Encode to form the last URL segment.
        string uToken = GameUtil.ToBase64Decode(ApplicationModel.user.token);
        Application.OpenURL(Constants.SiteUrl.BUY_CHIP_WITH_CASH_OPTION_URL + "/" + GameUtil.ToBase64Encode(uToken + "-" + amount));
    }
    /// <summary>
    /// The float is turned into text by concatenation, so 100f appears as "100" and 99.5f as "99.5"
    /// in the encoded segment.
    /// </summary>
    public void cashPredefineClick(float cash)
    {
        string uToken = GameUtil.ToBase64Decode(ApplicationModel.user.token);
        Debug.Log("cashPredefineClick=" + cash);
        Application.OpenURL(Constants.SiteUrl.BUY_CHIP_WITH_CASH_OPTION_URL + "/" + GameUtil.ToBase64Encode(uToken + "-" + cash));
    }

}
