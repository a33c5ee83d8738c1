/*
 * Builds the on-screen list of invite addresses and keeps it in step with the ReferEarnController
 * on the same GameObject, which holds the addresses and sends them. Each row's close button
 * carries its address in an EmailId component. The count text shows the controller's count out of
 * 25.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ReferEarnView : MonoBehaviour
{
    private ReferEarnController controller;
    public InputField inputEmail;
    public Text totalEmailText;
    public GameObject emailIdContainer;
    public GameObject emailItemPrefab;
    private int emailCount;

    // Use this for initialization
    void Start()
    {
        controller = GetComponent<ReferEarnController>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void addEmail()
    {
        // Empty input and a full list of 25 are ignored before any row is made.
        if (emailCount == 25)
            return;
        if (inputEmail.text == "")
            return;
        GameObject emailItem = Instantiate(emailItemPrefab);
        emailItem.transform.SetParent(emailIdContainer.transform);
        emailItem.transform.localScale = new Vector3(1,1,1);
        emailItem.SetActive(true);
        GameUtil.findGameObject(emailItem, "Text").GetComponent<Text>().text = inputEmail.text ?? "";
        Button button = GameUtil.findGameObject(emailItem, "close").GetComponent<Button>();
        button.onClick.AddListener(deleteEmails);
        button.GetComponent<EmailId>().emailId = inputEmail.text??"";

        // The count comes from the controller, so the label matches its list.
        emailCount = controller.addEmail(inputEmail.text);
        inputEmail.text = "";
        totalEmailText.text = emailCount + "/25";
    }

    public void clearTextFeild()
    {
        inputEmail.text = "";
    }

    public void clearEmails()
    {
        controller.clearEmails();
        foreach (Transform deleteObj in emailIdContainer.transform)
        {
            Destroy(deleteObj.gameObject);
        }
        emailCount = 0;
        totalEmailText.text = 0 + "/25";
    }

    public void deleteEmails()
    {
        // The clicked close button is the selected object, and its parent is the row that gets
        // destroyed.
        GameObject selectedObj = EventSystem.current.currentSelectedGameObject;
        string email = selectedObj.GetComponent<EmailId>().emailId;
        int count = controller.deleteEmails(email);
        emailCount = count;
        totalEmailText.text = count + "/25";
        Destroy(selectedObj.transform.parent.gameObject);
    }

    public void sendInvite()
    {
        controller.sendInvite();
    }
}
