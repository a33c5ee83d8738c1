/*
 * Plays a cut-for-seat deal from a server object. Each listed card gets a card-back clone that
 * slides from cardSource to its seat slot, and the slot then shows the card's face sprite. The
 * slot whose card matches the selected card is recorded and then pulsed in size. Two-player games
 * use only slots 0 and 3. The game controller is looked up on the same object in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;

public class CutForSeatView : MonoBehaviour
{
    /// <summary>
    /// Needs at least as many slots as the server sends cards, since card i always goes to slot i
    /// of the chosen destinations.
    /// </summary>
    public GameObject[] cardsDestination;
    public GameObject cardSource;
    public GameObject preFabsCardBack;

    GameBoardController gameController;
    // Start is called before the first frame update
    void Start()
    {
        gameController = GetComponent<GameBoardController>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    GameObject selectedForCutSeatCard;
    public void distributCards(ISFSObject obj)
    {
        GameObject[] destinations;
        // maxPlayer is compared as the text "2"; any other value uses every slot.
        if (gameController.getGameRecord().maxPlayer == "2")
        {
            destinations = new GameObject[2];
            destinations[0] = cardsDestination[0];
            destinations[1] = cardsDestination[3];
        }
        else
        {
            destinations = cardsDestination;
        }
        ISFSArray cutForSeatCards = obj.GetSFSArray("CARD_LIST_CUT_FOR_SEAT");
        string selectedSeatingCard = obj.GetSFSObject("SELECTED_CARD_CUT_FOR_SEAT").GetUtfString("CARD_RESOURCE_VALUE");
        string[] cards = new string[cutForSeatCards.Size()];
        for (int i = 0; i < cutForSeatCards.Size(); i++)
        {
            cards[i] = cutForSeatCards.GetSFSObject(i).GetUtfString("CARD_RESOURCE_VALUE");
            // The pulsed slot is chosen by matching CARD_RESOURCE_VALUE. With no match the field
            // keeps whatever it held before this call.
            if (selectedSeatingCard == cards[i])
            {
                selectedForCutSeatCard = destinations[i];
            }
        }

        Animations.Instance.StartCoroutine(cardDistributeAnimation(preFabsCardBack, cardSource, destinations, cards, 1.0f));
    }
    public void hideCards()
    {
        foreach (GameObject go in cardsDestination)
        {
            go.SetActive(false);
        }

    }
    /// <summary>
    /// The per-card slides start about one frame apart, because WaitForSeconds lasts at least a
    /// frame. The pulse starts as soon as the last slide is launched, so it overlaps the slides
    /// rather than following them.
    /// </summary>
    private IEnumerator cardDistributeAnimation(GameObject preFabsCardBack, GameObject source, GameObject[] destinations, string[] cards, float seconds)
    {

        for (int z = 0; z < cards.Length; z++)
        {
            Animations.Instance.StartCoroutine(cardDistributeAnimation(preFabsCardBack, source, destinations[z], cards[z]));
            yield return new WaitForSeconds(0.001f);
        }


        Animations.Instance.StartCoroutine(selectedCardAnimation(selectedForCutSeatCard, 4));

    }
    /// <summary>
    /// Slides one card back from the source to the destination slot and then shows the real card
    /// there.
    /// </summary>
    private IEnumerator cardDistributeAnimation(GameObject preFabsCardBack, GameObject source, GameObject destination, string card)
    {

        if (destination == null)
        {
            yield return null;
        }
        float count = 0f;
        GameObject imgDestination = destination;
        // The clone starts at the destination and shares its parent; the loop below places it at
        // the source on its first frame.
        GameObject clone = Instantiate(preFabsCardBack, destination.transform.position, destination.transform.rotation);
        clone.SetActive(true);
        clone.transform.SetParent(destination.transform.parent);
        // Copies the destination's x and y scale, keeping z at 1.
        clone.transform.localScale = new Vector3(destination.transform.localScale.x, destination.transform.localScale.y, 1);
        Vector3 vecSorce = source.transform.position;
        Vector3 destposition = imgDestination.transform.position;
        while (count < 1.0f)
        {
            // Dividing by 0.5 makes the slide last about half a second, roughly 30 frames at 60
            // fps. Lerp clamps count above 1, so the clone ends exactly on the destination.
            count += Time.deltaTime / .5f;
            clone.transform.position = Vector3.Lerp(vecSorce, destposition, count);
            yield return null;
        }
        // The slot is hidden until the clone arrives. Its face sprite is then loaded from
        // Resources under "sm/" plus the card value.
        imgDestination.SetActive(true);
        Sprite sprite = Resources.Load("sm/" + card, typeof(Sprite)) as Sprite;
        Image img = imgDestination.GetComponent<Image>();
        img.sprite = sprite;

        Destroy(clone);



    }


    /// <summary>
    /// Adds 0.01 to x and y scale each frame until 0.2 has been added, about 20 frames, then
    /// shrinks back to the start and repeats for the given number of seconds.
    /// </summary>
    IEnumerator selectedCardAnimation(GameObject card, int seconds)
    {
        bool growing = true;
        float xChangeValues = 0.01f;
        float maxChangeValues = 0.2f;
        float incCount = 0f;
        float count = 0f;
        while (count < 1.0f)
        {
            count += Time.deltaTime / seconds;
            if (growing)
            {
                card.transform.localScale += new Vector3(xChangeValues, xChangeValues, 0f);
                incCount += xChangeValues;
                if (incCount >= maxChangeValues)
                {
                    growing = false;
                }

            }
            else
            {
                card.transform.localScale += new Vector3(-xChangeValues, -xChangeValues, 0f);
                incCount -= xChangeValues;
                if (incCount <= 0f)
                {
                    growing = true;
                }
            }
            yield return null;

        }

        // Removes whatever growth is left when time runs out; for example, if the loop stops at
        // +0.07 this subtracts 0.07, so the card returns close to its starting scale.
        card.transform.localScale += new Vector3(-incCount, -incCount, 0f);

    }
}
