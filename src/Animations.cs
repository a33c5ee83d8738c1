/*
 * Runs the card game's UI animations as Unity coroutines: dealing cards from a source to each
 * seat, flipping cards face up, flying discarded, picked and moved cards between containers,
 * filling a seat's turn timer, and sliding panels in and out with DOTween tweens. Nested
 * coroutines are started through the static Instance, which Start assigns, so this component must
 * have started before any of them runs. The public dealing coroutine launches one per-card
 * coroutine for each card, and both share user1MyCards and userCardsArray: the per-card coroutines
 * fill the slots, and the outer one waits on them before fanning other seats' cards. ImageArcFill
 * and timer share a ValueWrapper flag, and timer clears it to end the fill loop.
 */
using DG.Tweening;
using Sfs2X.Entities.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/***
 * This class handles all animation of this game
 */
public class Animations : MonoBehaviour {

    /// <summary>
    /// Cards per player; it sizes the per-seat card arrays and sets the number of deal rounds.
    /// </summary>
    private int cardCount = 13;

    /// <summary>
    /// Assigned in Start, and nested coroutines run on this instance, so it is null until the
    /// component has started.
    /// </summary>
    public static Animations Instance;

    /// <summary>
    /// Raised every frame by ImageArcFill with the fractional seconds left on the running turn
    /// timer.
    /// </summary>
    public static event RemainningTimerEvent RemainningTimerEventer;

    /// <summary>
    /// The local player's dealt clones, indexed by deal round and rebuilt at the start of each
    /// deal.
    /// </summary>
    private GameObject[] user1MyCards;

    /// <summary>
    /// Holds one GameObject[cardCount] per destination, at the same index as in the destinations
    /// array, with that seat's clones stored by deal round.
    /// </summary>
    private ArrayList userCardsArray;

    void Start()
    {
        Instance = this;
    }

    void Update()
    {
    }

    /***
     * card distribution animation on beginViwe
     */
    public IEnumerator cardDistributeAnimation(GameObject preFabsCardBack, GameObject preFabsCardBack55, GameObject source, GameObject[] destinations, 
        GameObject unvisibleDestination, Image parent,
        GameObject rightCardOpen, GameObject leftCardOpen,
        ISFSObject[] cards, float seconds)
    {
        // Deals cardCount rounds to every destination, flips the local player's row, flies two
        // open cards built from cards[13] and cards[14] to the right and left spots, then shows a
        // fan and a card image for each other seat. cards needs at least 15 entries: the per-card
        // coroutine reads cards[0] to cards[12], and the open cards read indices 13 and 14.
        float secondsPerCard = seconds / (destinations.Length * 1.5f);
        float sainter = 0.5f;
        rate = sainter / secondsPerCard;

        var rnd = new System.Random();
        user1MyCards = new GameObject[cardCount];

        userCardsArray = new ArrayList();


        for (int i = 0; i < destinations.Length; i++)
        {
            userCardsArray.Add(new GameObject[cardCount]);
        }

        // The layout group is switched off so it does not reposition the local row's children
        // while clones are inserted and flown into it.
        HorizontalLayoutGroup h = unvisibleDestination.gameObject.GetComponent<HorizontalLayoutGroup>();
        if (h != null)
        {
            h.enabled = false;
        }

        //Yield a cycle
    
        yield return new WaitForSeconds(0.2f);

        

       // j is the deal round and cardNo counts the cards dealt so far. With 4 destinations, round
       // 0 gives cardNo 0 to 3 and round 1 gives 4 to 7, so cardNo % 4 equals the destination
       // index i.
       for (int j = 0,cardNo=0; j < cardCount; j++)
        {
            for (int i = 0; i < destinations.Length; i++)
            {
                // Each card flies in its own coroutine, and this loop only staggers their starts
                // by 0.11 s. With 4 seats that is 52 starts over about 5.7 s, so several cards are
                // in the air at once.
                Instance.StartCoroutine(cardDistributeAnimation(preFabsCardBack,preFabsCardBack55, source, destinations[i],unvisibleDestination,parent,cardNo,cards,j, destinations.Length));
                //Yield a cycle
                yield return new WaitForSeconds(0.11f);
                cardNo++;
            }
        }
    

        preFabsCardBack.SetActive(false);
        unvisibleDestination.gameObject.AddComponent<HorizontalLayoutGroup>();

        // Once the deal is done the local row is laid out again, and a spacing of -40 makes
        // neighbouring cards overlap.
        HorizontalLayoutGroup horOrVer = unvisibleDestination.gameObject.GetComponent<HorizontalLayoutGroup>();
        horOrVer.enabled = true;
        horOrVer.spacing = -40;

        //yield a cycle
        yield return new WaitForSeconds(1f);

        // Flips every card of the local row at the same time, each in its own coroutine, and
        // passes cards[13] as the cut joker used to pick the face sprite.
        for (int i = 0; i < user1MyCards.Length; i++)
        {
            GameObject obj = user1MyCards[i];
            Instance.StartCoroutine(cardRotate(obj,cards[13]));
        }



        // The right open card is built from cards[13] with clicks disabled, and it flies from
        // source to rightCardOpen.
        GameObject openCard = Instantiate(preFabsCardBack55, source.transform.position, source.transform.rotation);
        openCard.transform.SetParent(rightCardOpen.transform);
        openCard.SetActive(true);
        // The destination's x and y scale are copied and z is fixed at 1, which keeps a flat
        // UI card the same size as the player's row.
        openCard.transform.localScale = new Vector3(unvisibleDestination.transform.localScale.x, unvisibleDestination.transform.localScale.y, 1);
        openCard.GetComponent<CardClick>().enabled=false;
        CardProperty cardProperty = openCard.GetComponent<CardProperty>();
        cardProperty.setData(cards[13]);
        openCard.name = cardProperty.cardNo;


        Vector3 vecSource = source.transform.position;
        Vector3 destpositions = rightCardOpen.transform.position;

        float p = 0f;
        while (p < 1f)
        {
            // Vector3.Lerp clamps its factor to 1, so the last frame lands exactly on the target.
            // A rate of 11 makes this flight about 0.09 s, against 0.5 s for the left card at a
            // rate of 2.
            p += Time.deltaTime * 11.0f;
            //Move card to right side
            openCard.transform.position = Vector3.Lerp(vecSource, destpositions, p);
            yield return null;
        }

        rightCardOpen.SetActive(true);
        // Reassigning the parameter makes the later cardRotate call flip the new card rather than
        // the spot it sits in.
        rightCardOpen = openCard;


        //Left side open card

        openCard = Instantiate(preFabsCardBack55, source.transform.position, source.transform.rotation);
        openCard.transform.SetParent(leftCardOpen.transform);
        openCard.SetActive(true);
        openCard.transform.localScale = new Vector3(unvisibleDestination.transform.localScale.x, unvisibleDestination.transform.localScale.y, 1);
        cardProperty = openCard.GetComponent<CardProperty>();
        cardProperty.setData(cards[14]);
        openCard.name = cardProperty.cardNo;


        vecSource = source.transform.position;
        destpositions = leftCardOpen.transform.position;

        p = 0f;
        while (p < 1f)
        {
            p += Time.deltaTime * 2.0f;
            //Move card to left side
            openCard.transform.position = Vector3.Lerp(vecSource, destpositions, p);
            yield return null;
        }

        leftCardOpen.SetActive(true);
        leftCardOpen = openCard;

        // Both open cards are flipped with cards[13] as the cut joker.
        Instance.StartCoroutine(cardRotate(leftCardOpen,cards[13]));
        Instance.StartCoroutine(cardRotate(rightCardOpen,cards[13]));


        for (int i = 0; i < destinations.Length; i++)
        {
            // The local seat is skipped, so its cards stay in its own row.
            if (unvisibleDestination != destinations[i])
            {

                GameObject cardsContainer = GameUtil.findChildGameObject(destinations[i], "CardsContainer");
                GameObject[] userCards = (GameObject[])userCardsArray[i];
                for (int j = 0; j < userCards.Length; j++)
                {
                    // The per-card coroutines run on their own, so this waits until the clone for
                    // slot j has landed and been stored before moving it. The wait sits inside the
                    // iteration, so j does not change while the lambda is checked.
                    yield return new WaitWhile(() => userCards[j] == null);
                    userCards[j].transform.position = cardsContainer.transform.position;
                    userCards[j].transform.SetParent(cardsContainer.transform);
                    userCards[j].SetActive(true);
                    // Each card is shrunk, turned 164 degrees and moved to sibling index 0, so
                    // each newly placed card is drawn behind the ones before it.
                    userCards[j].GetComponent<RectTransform>().sizeDelta = new Vector2(19.75f, 26.4f);
                    userCards[j].transform.Rotate(new Vector3(0, 0, 164));
                    userCards[j].transform.SetSiblingIndex(0);
                }

                // cardExpend turns card i by a further i*10 degrees, so 13 cards spread from 0 to
                // 120 degrees; it runs alongside this coroutine and is not waited on.
                Instance.StartCoroutine(cardExpend(userCards));


                if (i == 0)
                {
                    // Only the first destination's container is turned upside down.
                    cardsContainer.transform.Rotate(new Vector3(0, 0, 180));
                }
                //yield a cycle
                yield return new WaitForSeconds(0.3f);

                GameObject cardsImage = GameUtil.findChildGameObject(destinations[i], "CardsImage");
                cardsImage.SetActive(true);

                // Destroy takes effect at the end of the frame, so childCount and GetChild stay
                // stable while this loop removes every fanned card, and the seat then shows only
                // its CardsImage.
                for (int j = 0; j < cardsContainer.transform.childCount; j++)
                {
                    Destroy(cardsContainer.transform.GetChild(j).gameObject);
                }

                cardsImage.SetActive(true);

            }
        }


    }

    /// <summary>
    /// Flips a card around Y at 190 degrees per second for about one second. The main Image is made
    /// transparent and the back child (index 1) is shown. Past 0.5 s, at about 95 degrees and
    /// edge-on, the front child (index 0) replaces it and the main Image gets the face sprite from
    /// GameUtil.loadCard. obj needs at least two children.
    /// </summary>
    private IEnumerator cardRotate(GameObject obj, ISFSObject cutJoker)
    {
        if (obj == null) yield break;

        Image imgM = obj.GetComponent<Image>();
        CardProperty cp = obj.GetComponent<CardProperty>();
        GameObject front = obj.transform.GetChild(0).gameObject;
        GameObject back = obj.transform.GetChild(1).gameObject;
        front.SetActive(false);
        back.SetActive(true);

        Color c = imgM.color;
        c.a = 0f;
        imgM.color = c;


        Image img = front.GetComponent<Image>();
        Sprite cardImg = GameUtil.loadCard(cp, cutJoker, null);
        img.sprite = cardImg;



        float seconds = 0f;
        float tRotate = 0f;

        while (seconds < 1f)
        {
            seconds += Time.deltaTime;

            float f = 190 * Time.deltaTime;
            tRotate = tRotate + f;
            obj.transform.Rotate(new Vector3(0, f,0));

            if (seconds > 0.5f)
            {
                front.SetActive(true);
                back.SetActive(false);
                Sprite cardImg1 = GameUtil.loadCard(cp, cutJoker, null);
                imgM.sprite = cardImg1;
            }
            yield return null;

        }

        // The identity rotation clears the flip; the front and back children are hidden again
        // because the main image now holds the face.
        Quaternion q = Quaternion.identity;
        obj.transform.localRotation = q;

        front.SetActive(false);
        back.SetActive(false);


        // Restoring full alpha shows the main Image, which now carries the face sprite.
        c.a = 1.0f;
        imgM.color = c;
    }

    /// <summary>
    /// Fans the cards by adding i*10 degrees of Z rotation to card i, one card per 0.01 s wait, and
    /// skips empty slots. The final 2 s wait only delays the end of the coroutine.
    /// </summary>
    public IEnumerator cardExpend(GameObject[] objs)
    {
        for (int i = 0; i < objs.Length; i++)
        {
            if (objs[i] == null) continue;
            objs[i].transform.Rotate(new Vector3(0, 0, (i * 10)));
            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(2f);

    }

    /// <summary>
    /// Sets each card's Z angle to degree, starting from the last card, one card per frame.
    /// </summary>
    IEnumerator cardPack(GameObject[] objs,float degree)
    {

        for (int i = (objs.Length - 1); i >= 0; i--)
        {
            objs[i].transform.eulerAngles = new Vector3(0, 0, degree);
            yield return null;
        }

    }

    private float rate;

    /// <summary>
    /// Flies one clone from source to destination in about 1/9 s at a rate of 9. For the local
    /// seat, preFabsCardBack55 is inserted at sibling index 0 of its row; other seats get
    /// preFabsCardBack under parent.
    /// </summary>
    IEnumerator cardDistributeAnimation(GameObject preFabsCardBack, GameObject preFabsCardBack55, GameObject source, GameObject destination, 
        GameObject unvisibleDestination, Image parent, int cardNo, ISFSObject[] cards,int userCardNo,int totalDestinations)
    {
        if (destination == null)
        {
            yield return null;
        }

        float i = 0f;
        GameObject imgDestination = destination;
        {

            GameObject clone;
            if (unvisibleDestination == imgDestination)
            {
                clone =Instantiate(preFabsCardBack55, source.transform.position, source.transform.rotation);
                clone.transform.SetParent(unvisibleDestination.transform);
                clone.transform.SetSiblingIndex(0);
            }
            else
            {
                clone = Instantiate(preFabsCardBack, source.transform.position, source.transform.rotation);
                clone.transform.SetParent(parent.transform);
            }
            clone.SetActive(true);
            clone.transform.localScale = new Vector3(unvisibleDestination.transform.localScale.x , 1, unvisibleDestination.transform.localScale.y);
             
            if (SettingView.settingView.isAudio())
            {
                SoundManager.Instance.playCardMoveAudio();
            }
             
            //Caches
            Vector3 vecSorce = source.transform.position;
            Transform a = imgDestination.transform;
            Vector3 destposition = a.position;
              
           
            //Layout for userself
            if (unvisibleDestination == imgDestination && user1MyCards[0]!=null)
            {
                // Once the first local card has landed, each new local card aims 0.7 units left of
                // the previous round's card instead of at the row itself. For example, round 3
                // targets user1MyCards[2].
                a = user1MyCards[userCardNo - 1].transform;
                destposition = new Vector3(a.position.x - 0.7f, a.position.y, a.position.z);
            }

            while (i < 1f)
            {
                i += Time.deltaTime * 9;
                clone.transform.position = Vector3.Lerp(vecSorce, destposition, i);
                yield return null;
            }

            // After landing, the clone gets its data from cards[userCardNo], so every seat's j-th
            // card carries cards[j]. Other seats' clones are stored by cardNo % totalDestinations,
            // which is the destination index: with 4 destinations, cardNo 9 (round 2, seat 1) goes
            // to userCardsArray[1][2].
            CardProperty cardProperty = clone.GetComponent<CardProperty>();
            cardProperty.setData(cards[userCardNo]);

            //Clonde in table
            if (unvisibleDestination == imgDestination)
            {
                clone.name = cardProperty.cardNo;
                // Only the local player's cards get a DragOrderObject component.
                clone.AddComponent(typeof(DragOrderObject));
                user1MyCards[userCardNo] = clone;
            }
            else if (cardNo % totalDestinations == 0)
            {
                ((GameObject[])userCardsArray[0])[userCardNo] = clone;
            }
            else if (cardNo % totalDestinations == 1)
            {
                ((GameObject[])userCardsArray[1])[userCardNo] = clone;
            }
            else if (cardNo % totalDestinations == 2)
            {
                ((GameObject[])userCardsArray[2])[userCardNo] = clone;
            }
            else if (cardNo % totalDestinations == 3)
            {
                ((GameObject[])userCardsArray[3])[userCardNo] = clone;
            }
            else if (cardNo % totalDestinations == 4)
            {
                ((GameObject[])userCardsArray[4])[userCardNo] = clone;
            }
            else if (cardNo % totalDestinations == 5)
            {
                ((GameObject[])userCardsArray[5])[userCardNo] = clone;
            }


            if (unvisibleDestination != imgDestination)
            {
                // Other seats' clones are hidden after landing, and the outer coroutine shows them
                // again when it moves them into the seat's CardsContainer.
                clone.SetActive(false);
            }
        }

        preFabsCardBack.SetActive(false);

    }

    /// <summary>
    /// Flies a copy of card from source into destination at a rate of 2.2, about 0.45 s. The clone
    /// is parented to destination from the start and stays there. When isShow is false, its Image
    /// gets the face sprite from GameUtil.loadCard; otherwise it keeps the prefab's sprite.
    /// </summary>
    public IEnumerator discardCardAnimation(GameObject source, GameObject destination, ISFSObject card, ISFSObject cutJoker, GameObject preFabsCardBack55,bool isShow)
    {
        if (destination == null)
        {
            yield return null;
        }

        float i = 0f;
        GameObject imgDestination = destination;
        {
            GameObject clone = Instantiate(preFabsCardBack55, source.transform.position, source.transform.rotation);
            clone.transform.SetParent(destination.transform);
            clone.SetActive(true);
            clone.transform.localScale = new Vector3(destination.transform.localScale.x, destination.transform.localScale.y, 1);
            CardProperty cardProperty = clone.GetComponent<CardProperty>();
            cardProperty.setData(card);
            clone.name = cardProperty.cardNo;
            if (!isShow)
            {
                Image img = clone.GetComponent<Image>();
                Sprite cardImg = GameUtil.loadCard(cardProperty, cutJoker, null);
                img.sprite = cardImg;
            }


            //Animation
            Vector3 vecSorce = source.transform.position;
            Transform a = imgDestination.transform;
            Vector3 destposition = a.position;

            while (i < 1f)
            {
                i += Time.deltaTime * 2.2f;
                // The clone is checked each frame because other code can destroy it during the
                // flight.
                if (clone != null)
                {
                    clone.transform.position = Vector3.Lerp(vecSorce, destposition, i);
                }
                yield return null;
            }
        }
    }

    /// <summary>
    /// Flies a card from source to destination while it is parented to source, then moves it into a
    /// group under subDestination and hands it to onCoroutineFinish. When card data is given, the
    /// face sprite is set from halfway through the flight.
    /// </summary>
    public IEnumerator pickCardAnimation(GameObject source, GameObject destination, GameObject subDestination, ISFSObject card, ISFSObject cutJoker, GameObject preFabsCardBack55, OnCoroutineFinish onCoroutineFinish)
    {
        if (destination == null)
        {
            yield return null;
        }

        float i = 0f;
        GameObject imgDestination = destination;
        {
            GameObject clone = Instantiate(preFabsCardBack55, source.transform.position, source.transform.rotation);
            clone.transform.SetParent(source.transform);
            clone.SetActive(true);

            if (clone == null)
            {
                yield return null;
            }

            if (destination == null)
            {
                yield return null;
            }

            if (destination != null)
            {
                clone.transform.localScale = new Vector3(destination.transform.localScale.x, destination.transform.localScale.y, 1);
            }
            //Set card effect
            CardProperty cp = clone.GetComponent<CardProperty>();
            if (card != null)
            {
                cp.setData(card);
                // A null cardNo gives the clone an empty name.
                clone.name = cp.cardNo == null ? "" : cp.cardNo;
            }



            //Animation
            Vector3 vecSorce = source.transform.position;
            if (imgDestination.transform == null) yield return null;
            Transform a = imgDestination.transform;
            Vector3 destposition = a.position;

            while (i < 1f)
            {

                i += Time.deltaTime * 2.2f;
                // Ends the coroutine without placing anything if the clone was destroyed in
                // mid-flight.
                if (clone == null) yield break;

                clone.transform.position = Vector3.Lerp(vecSorce, destposition, i);


                if (card != null && i > 0.5f)
                {
                    Image imgM = clone.GetComponent<Image>();
                    Sprite cardImg = GameUtil.loadCard(cp, cutJoker, null);
                    imgM.sprite = cardImg;
                }

                yield return null;
            }

            if (subDestination != null)
            {
                // Targets the last group under subDestination, or the one before it when the last
                // is empty. With groups 0 to 3 and group 3 empty, the card joins group 2; an empty
                // last group needs at least two children.
                GameObject group = subDestination.transform.GetChild(subDestination.transform.childCount - 1).gameObject;
                if (group.transform.childCount == 0)
                {
                    group = subDestination.transform.GetChild(subDestination.transform.childCount - 2).gameObject;
                }

                clone.transform.SetParent(group.transform);

                clone.AddComponent(typeof(DragOrderObject));


                if (onCoroutineFinish != null)
                {
                    onCoroutineFinish(clone);
                }
            }
            else
            {
                // Without a subDestination, the flown card is removed once it arrives.
                Destroy(clone);
                Debug.Log("Cards Destroy because parent null");
            }
        }





    }


    /// <summary>
    /// Fills a seat's TimerImage arc and counts down its text while a separate timer coroutine runs
    /// through the remaining whole seconds.
    /// </summary>
    public IEnumerator ImageArcFill(GameObject userSeat, int totalTime, int completeTime)
    {
        Debug.LogFormat("ImageArcFill={0} completeTime={1}", totalTime, completeTime);

        Image imgArcFill = GameUtil.findGameObject(userSeat, "TimerImage").GetComponent<Image>();
        // Resumes a timer that is already running. totalTime 30 with completeTime 9 starts the arc
        // at 10/30 = 0.33, while completeTime 0 starts it empty; a totalTime of 0 makes the float
        // division give NaN or infinity.
        imgArcFill.fillAmount = (completeTime == 0 ? 0f : (completeTime + 1f)) / totalTime;
        Debug.LogFormat("imgArcFill.fillAmount={0}", imgArcFill.fillAmount);
        // With the same numbers, remainingTime starts at 22, and the display shows its whole part
        // as it counts down.
        float remainingTime = totalTime - completeTime + 1;
        var wrappedBool = new ValueWrapper<bool>(true);

        // timer waits 21 one-second steps and then clears the flag. Each frame the arc grows by
        // deltaTime/totalTime, so over 21 s it gains 0.7 and reaches about 1.03, which Image
        // clamps to a full arc.
        Instance.StartCoroutine(timer(totalTime - completeTime, wrappedBool));
        GameUserView gameUserView = userSeat.GetComponent<GameUserView>();
        Text timeDisplay = null;
        if (gameUserView != null)
        {
            timeDisplay = gameUserView.getTimerTextObject();
        }
        // The implicit conversion of ValueWrapper reads the shared flag on each frame.
        while (wrappedBool)
        {
            if (imgArcFill != null)
            {
                float diff = Time.deltaTime;
                imgArcFill.fillAmount += diff / totalTime;
                remainingTime -= diff;


                if (timeDisplay != null)
                {
                    timeDisplay.text = ((int)remainingTime).ToString();
                }
            }
            else
            {
                break;
            }

            //table timer
            if (GameBoardView.Source == userSeat)
            {
                // The seat set as GameBoardView.Source also mirrors the count on the table timer.
                GameBoardView.AddTableTimer.text = ((int)remainingTime).ToString();
            }

            if (RemainningTimerEventer != null)
            {
                RemainningTimerEventer(remainingTime);
            }

            yield return null;
        }

        if (imgArcFill != null)
        {
            Image image = imgArcFill.GetComponent<Image>();
            Color c = image.color;
        }
    }

    /// <summary>
    /// Hides the seat's CardsImage and resets each child of its CardsContainer to a Z angle of 0,
    /// starting from the last child, one per frame, which undoes the fan.
    /// </summary>
    public IEnumerator cardPack(GameObject userSeat)
    {
        GameObject images = GameUtil.findChildGameObject(userSeat, "CardsImage");
        if (images != null)
        {
            images.SetActive(false);
        }


        GameObject cardGroup = GameUtil.findGameObject(userSeat, "CardsContainer");
        // The children are copied into an array first, so the loop works from a fixed list.
        GameObject[] objs = new GameObject[cardGroup.transform.childCount];
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i] = cardGroup.transform.GetChild(i).gameObject;
        }

        for (int i = (objs.Length - 1); i >= 0; i--)
        {
            objs[i].transform.eulerAngles = new Vector3(0, 0, 0);
            yield return null;
        }

    }



    /// <summary>
    /// Collapses the local row toward its centre, turning its last two cards to preFabCard55's
    /// sprite and disabling their clicks.
    /// </summary>
    public IEnumerator cardPackOfCurrentUser(GameObject userCardConatiner, GameObject preFabCard55)
    {
        RectTransform rtContent = userCardConatiner.GetComponent<RectTransform>();
        // A centred pivot and an x of 0 make the width shrink equally from both sides.
        rtContent.pivot = new Vector2(0.5f, 0.5f);
        Vector3 v = rtContent.localPosition;
        rtContent.localPosition = new Vector3(0, v.y, v.z);


        if (userCardConatiner.transform.childCount != 0)
        {
            // A row that is not empty needs at least two children here.
            GameObject card1 = userCardConatiner.transform.GetChild(userCardConatiner.transform.childCount - 1).gameObject;
            card1.GetComponent<Image>().sprite = preFabCard55.GetComponent<Image>().sprite;
            card1.GetComponent<CardClick>().enabled = false;

            GameObject card2 = userCardConatiner.transform.GetChild(userCardConatiner.transform.childCount - 2).gameObject;
            card2.GetComponent<Image>().sprite = preFabCard55.GetComponent<Image>().sprite;
            card2.GetComponent<CardClick>().enabled = false;

            float startWidth = rtContent.sizeDelta.x;

            float i = 0f;
            float width = 0f;
            while (i < 1f)
            {
                i += Time.deltaTime;
                // The width falls linearly over about one second and stops at 60: a start width of
                // 600 reaches 60 at i = 0.9, about 0.9 s. The height is fixed at 75.
                width = startWidth * (1 - i);
                if (rtContent == null)
                {
                    break;
                }
                rtContent.sizeDelta = new Vector2(width, 75);

                if (width <= 60)
                {
                    rtContent.sizeDelta = new Vector2(60, 75);
                    break;
                }

                yield return null;
            }


            if (userCardConatiner != null && userCardConatiner.GetComponent<HorizontalLayoutGroup>() != null)
            {
                // A spacing of -60 overlaps neighbouring cards in the collapsed row.
                userCardConatiner.GetComponent<HorizontalLayoutGroup>().spacing = -60;
            }
        }

        Debug.Log("Card Pack of Current user complete");

        yield return null;
    }
    /// <summary>
    /// Waits the given number of one-second steps, then clears the flag. With 0 or less,
    /// StartCoroutine runs it to the end at once, so ImageArcFill's loop ends before its first
    /// frame.
    /// </summary>
    private IEnumerator timer(int seconds, ValueWrapper<bool> enable)
    {
        for (int i = 0; i < seconds; i++)
        {
            yield return new WaitForSeconds(1);
        }
        enable.Value = false;
    }


    /// <summary>
    /// Places go one panel width left of x 0 inside its parent and clears the parent's backdrop,
    /// then tweens go to x 0 and the backdrop to 80% black over 0.5 s. The coroutine ends after one
    /// frame without waiting for the tweens.
    /// </summary>
    public IEnumerator slideRightOpen(GameObject go)
    {
        RectTransform rt = go.GetComponent<RectTransform>();
        Vector3 v = go.transform.localPosition;
        Transform parent = go.transform.parent;
        go.transform.localPosition = new Vector3(-rt.rect.width, v.y, v.z);
        Image img = parent.GetComponent<Image>();
        img.color = new Color(0, 0, 0, 0);
        go.SetActive(true);
        parent.gameObject.SetActive(true);
        go.transform.DOLocalMoveX(0, 0.500f);
        img.DOColor(new Color(0, 0, 0, 0.8f), 0.500f);

        yield return 0;
    }

    public IEnumerator slideRightClose(GameObject go)
    {

        if (go == null) yield break;

        Image img = go.transform.parent.GetComponent<Image>();

        RectTransform rt = go.GetComponent<RectTransform>();
        Vector3 v = go.transform.localPosition;
        go.transform.DOLocalMoveX(-rt.rect.width, 0.500f);
        img.DOColor(new Color(0, 0, 0, 0), 0.500f);
        // Waiting the tween's 0.5 s lets the slide and fade finish before the parent, and the
        // panel with it, is deactivated.
        yield return new WaitForSeconds(0.5f);
        go.transform.parent.gameObject.SetActive(false);
        yield return 0;
    }


    /// <summary>
    /// Mirrors slideRightOpen, starting from x 1024. A panel 300 wide ends at 1024 - 300 - 10 =
    /// 714.
    /// </summary>
    public IEnumerator slideLeftOpen(GameObject go)
    {
        RectTransform rt = go.GetComponent<RectTransform>();
        Vector3 v = go.transform.localPosition;
        Transform parent = go.transform.parent;
        go.transform.localPosition = new Vector3(1024, v.y, v.z);
        Image img = parent.GetComponent<Image>();
        img.color = new Color(0, 0, 0, 0);
        go.SetActive(true);
        parent.gameObject.SetActive(true);
        go.transform.DOLocalMoveX(1024- rt.rect.width-10, 0.500f);
        img.DOColor(new Color(0, 0, 0, 0.8f), 0.500f);

        yield return 0;
    }

    /// <summary>
    /// Slides the panel back to x 1024 and fades the backdrop, then deactivates the parent after
    /// the 0.5 s tween time.
    /// </summary>
    public IEnumerator slideLeftClose(GameObject go)
    {

        if (go == null) yield break;

        Image img = go.transform.parent.GetComponent<Image>();

        RectTransform rt = go.GetComponent<RectTransform>();
        Vector3 v = go.transform.localPosition;
        go.transform.DOLocalMoveX(1024, 0.500f);
        img.DOColor(new Color(0, 0, 0, 0), 0.500f);
        yield return new WaitForSeconds(0.5f);
        go.transform.parent.gameObject.SetActive(false);
        yield return 0;
    }
 

    /// <summary>
    /// Moves an existing card into destination. A copy flies from the card's world position at a
    /// rate of 5, about 0.2 s, while the original is hidden. Then the original is reparented under
    /// destination and shown, the copy is destroyed and callback runs. A null destination ends at
    /// once without calling callback.
    /// </summary>
    public IEnumerator cardMove(GameObject sourceParent,GameObject card, GameObject destination, System.Action callback)
    {
        if (destination == null)
        {
            yield break;
        }

        float i = 0f;
        float rate = 5;
        GameObject imgDestination = destination;
        {
            GameObject clone = Instantiate(card);
            clone.transform.SetParent(sourceParent.transform);
            clone.transform.localScale = new Vector3(destination.transform.localScale.x, destination.transform.localScale.y, 1);
            clone.SetActive(true);

            if (clone == null)
            {
                yield break;
            }

            clone.transform.localScale = new Vector3(1, 1, 1);



            Vector3 vecSorce = card.transform.position;
            Transform a = imgDestination.transform;
            Vector3 destposition = a.position;
            card.SetActive(false);

            while (i < 1f)
            {
                i += Time.deltaTime * rate;
                clone.transform.position = Vector3.Lerp(vecSorce, destposition, i);
                yield return null;
            }

            if (card != null)
            {
                card.transform.SetParent(imgDestination.transform);
                card.SetActive(true);
            }
            else
            {
                Debug.Log("Card is null");
            }

            Destroy(clone);
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// A reference box for a value. timer and ImageArcFill share one, so a change made by one
    /// coroutine is seen by the other.
    /// </summary>
    public class ValueWrapper<T>
    {
        public T Value { get; set; }

        public ValueWrapper()
        {
        }

        public ValueWrapper(T value)
        {
            Value = value;
        }

        /// <summary>
        /// Lets a wrapper be read as its value; a null wrapper reads as default(T), which is false
        /// for bool.
        /// </summary>
        public static implicit operator T(ValueWrapper<T> wrapper)
        {
            if (wrapper == null)
            {
                return default(T);
            }
            return wrapper.Value;
        }
    }

    /// <summary>
    /// Called by pickCardAnimation with the clone it placed.
    /// </summary>
    public delegate void OnCoroutineFinish(UnityEngine.Object message);

    /// <summary>
    /// Signature of RemainningTimerEventer; seconds is the fractional time left.
    /// </summary>
    public delegate void RemainningTimerEvent(float seconds);


}
