/*
 * Shows each player's discarded cards as a row of tabs. showTabs, run from Start and again from
 * OnEnable, labels one tab per user from the controller's user list, marks the first tab and asks
 * the controller for its discards. Each tab handler does the same for its own index. Replies
 * arrive in discardCardsEvent and are drawn only when they name the currently selected user, so a
 * reply for a tab no longer selected is ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Sfs2X.Entities.Data;
using Sfs2X;
public class DialogDiscard : MonoBehaviour
{

    public GameObject [] tabs;
    public GameObject gamePlay;
    public GameObject cardsContainer;
    public GameObject preFabsCardBack55;

    Sprite deactiveSprite;
    Sprite activeSprite;
    GameBoardController gbController;

    Coroutine coroutine;

    string usernameSelected;    
    // Start is called before the first frame update
    void Start()
    {
        // The two tab looks are taken from the scene at start: tab 0 gives the inactive sprite and
        // tab 2 the active one, so at least three tabs must exist and be set up that way.
        deactiveSprite = tabs[0].GetComponent<Image>().sprite;
        activeSprite = tabs[2].GetComponent<Image>().sprite;
        gbController = gamePlay.GetComponent<GameBoardController>();
        hideAllTab();
        showTabs();

    
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnDestroy() {
        
    if(coroutine!=null){
        Animations.Instance.StopCoroutine(coroutine);
    }


    }

    private void hideAllTab(){

        foreach(GameObject go in  tabs){

            go.SetActive(false);

        }

    }
    
    private void deactiveAllTab(){

        foreach(GameObject go in  tabs){

            go.GetComponent<Image>().sprite = deactiveSprite;

        }

    }

    private void showTabs(){

        // Unity calls OnEnable before Start, so the first OnEnable returns here; Start then fills
        // the tabs once the controller is known.
        if(gbController==null){
            return;
        }
        ISFSArray array =  gbController.getUserList();

      
         
        if(array==null){
                return;

        }

        // One tab per user, in list order, so tabs must have at least as many entries as there are
        // users.
        for(int i=0; i<array.Size();i++){
            
            ISFSObject u = array.GetSFSObject(i);
            tabs[i].SetActive(true);
            // A missing or blank full name falls back to the user name passed through
            // GameUtil.mobileNoMasking.
            tabs[i].transform.GetChild(0).GetComponent<Text>().text = ((u.GetUtfString("USER_FULL_NAME")??"").Trim()=="")?  
            GameUtil.mobileNoMasking(u.GetUtfString("USER_NAME")):u.GetUtfString("USER_FULL_NAME").Trim();
            tabs[i].GetComponent<DiscardTabView>().username =  u.GetUtfString("USER_NAME");
        }
        // Each time the dialog is shown, the first tab is selected again and its discards are
        // requested.
        if(array.Size()>0){
            deactiveAllTab();
            tabs[0].GetComponent<Image>().sprite = activeSprite;
            gbController.requestDiscardCards(0,discardCardsEvent);
            usernameSelected = tabs[0].GetComponent<DiscardTabView>().username;
        }



    }

    void OnDisable() {
        Debug.Log("PrintOnDisable: script was disabled");


       
        
    }
    void OnEnable() {
        Debug.Log("PrintOnEnable: script was enabled");
        
        showTabs();

        
    }




    /// <summary>
    /// tab1 to tab6 map to tab indexes 0 to 5; each resets all tab looks, marks its own and records
    /// its user before any reply arrives.
    /// </summary>
    public void  tab1(){
            deactiveAllTab();
        tabs[0].GetComponent<Image>().sprite = activeSprite;
        gbController.requestDiscardCards(0,discardCardsEvent);
        usernameSelected = tabs[0].GetComponent<DiscardTabView>().username;

    }
    public void  tab2(){
            deactiveAllTab();
        tabs[1].GetComponent<Image>().sprite = activeSprite;
        gbController.requestDiscardCards(1,discardCardsEvent);
        usernameSelected = tabs[1].GetComponent<DiscardTabView>().username;
    }
    public void  tab3(){
            deactiveAllTab();
        tabs[2].GetComponent<Image>().sprite = activeSprite;
        gbController.requestDiscardCards(2,discardCardsEvent);
        usernameSelected = tabs[2].GetComponent<DiscardTabView>().username;
    }
    public void  tab4(){
            deactiveAllTab();
        tabs[3].GetComponent<Image>().sprite = activeSprite;
        gbController.requestDiscardCards(3,discardCardsEvent);
        usernameSelected = tabs[3].GetComponent<DiscardTabView>().username;
    }
    public void  tab5(){
            deactiveAllTab();
        tabs[4].GetComponent<Image>().sprite = activeSprite;
        gbController.requestDiscardCards(4,discardCardsEvent);
        usernameSelected = tabs[4].GetComponent<DiscardTabView>().username;
    }
    public void  tab6(){
            deactiveAllTab();
        tabs[5].GetComponent<Image>().sprite = activeSprite;
        gbController.requestDiscardCards(5,discardCardsEvent);
        usernameSelected = tabs[5].GetComponent<DiscardTabView>().username;
    }



    public void discardCardsEvent(ISFSObject param){

        Debug.Log("Hello We receive discareded Cards from server =" + param.GetDump());
        ISFSArray array = param.GetSFSArray("DISCARDED_CARD_LIST");
        // The reply is drawn only when its user matches the current selection.
        if(param.GetUtfString("DISCARDED_CARD_USER_NAME")==usernameSelected){
        showCards(array);
        }


    }

    private void showCards(ISFSArray list){


        // Destroy is deferred to the end of the frame, so childCount stays the same during this
        // loop and every old card is removed.
        for (int i = 0; i < cardsContainer.transform.childCount; i++)
             {
                 Destroy(cardsContainer.transform.GetChild(i).gameObject);
             }

        for (int i = 0; i < list.Size(); i++)
            {
                ISFSObject cardInfo = list.GetSFSObject(i);

                GameObject clone = Instantiate(preFabsCardBack55, preFabsCardBack55.transform.position, preFabsCardBack55.transform.rotation);
                clone.transform.SetParent(cardsContainer.transform);
                clone.SetActive(true);
                clone.transform.localScale = new Vector3(cardsContainer.transform.localScale.x, cardsContainer.transform.localScale.y, 1);

                CardProperty cardProperty = clone.GetComponent<CardProperty>();
                cardProperty.setData(cardInfo);
                // The clone is named by its card number, and its face sprite is loaded from
                // Resources under "sm/" plus that number.
                clone.name = cardProperty.cardNo;
                Image clImg = clone.GetComponent<UnityEngine.UI.Image>();
                clImg.preserveAspect = true;
                Sprite sprite = Resources.Load("sm/" + cardProperty.cardNo, typeof(Sprite)) as Sprite;
                clImg.sprite = sprite;



            }

            // Resets the horizontal scrollbar to zero after the cards are rebuilt.
            cardsContainer.transform.parent.parent.GetComponent<ScrollRect>().horizontalScrollbar.value = 0;
    }








}
