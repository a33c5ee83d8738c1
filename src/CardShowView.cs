/*
 * Keeps up to four card groups, each parked as the single child of one of four hanger objects, and
 * turns a hanger's cards into an SFSArray on request. addGroupSet places a set in the first empty
 * hanger, the removeHanger methods move a set back to superContainer and then call
 * gameView.makeGroup, and getHanger reads one hanger's cards. A hanger counts as empty when it has
 * no children and as holding a set when it has exactly one. startTimer clears all hangers and runs
 * a prompt countdown on the shared Animations coroutine host.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using System;
using Sfs2X;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;


public class CardShowView : MonoBehaviour
{

    /// <summary>
    /// The four hangers are always checked in order 1 to 4, and each is meant to hold one set
    /// object whose children are the cards.
    /// </summary>
    public GameObject hanger1;
    public GameObject hanger2;
    public GameObject hanger3;
    public GameObject hanger4;
    public Text timerValues;
    public GameObject superContainer;

    /// <summary>
    /// Both references are filled in Start, so the removeHanger methods must not be called before
    /// this component has started.
    /// </summary>
    GameObject parent;
    GameBoardView gameView;

    void Start()
    {

        // Requires this object's direct parent to carry a GameBoardView; otherwise gameView stays
        // null.
        parent = gameObject.transform.parent.gameObject;
        gameView = parent.GetComponent<GameBoardView>();
    }

    // Update is called once per frame
    void Update()
    {


    }

    /// <summary>
    /// Fills the first empty hanger; for example, with hangers 1 and 2 occupied the set goes to
    /// hanger 3. When all four are occupied the method returns without moving the set, so it stays
    /// under its current parent.
    /// </summary>
    public void addGroupSet(GameObject set)
    {
        // A set with no cards is ignored, so no hanger is ever taken up by an empty group.
        if (set.transform.childCount == 0)
        {
            return;
        }
        if (hanger1.transform.childCount == 0)
        {
            set.transform.SetParent(hanger1.transform);
            return;
        }
        if (hanger2.transform.childCount == 0)
        {
            set.transform.SetParent(hanger2.transform);
            return;
        }
        if (hanger3.transform.childCount == 0)
        {
            set.transform.SetParent(hanger3.transform);
            return;
        }
        if (hanger4.transform.childCount == 0)
        {
            set.transform.SetParent(hanger4.transform);
            return;
        }



    }
    /// <summary>
    /// The set goes back under superContainer, and makeGroup receives an empty ArrayList even when
    /// the hanger was already empty.
    /// </summary>
    public void removeHanger1()
    {


        // Only a hanger with exactly one child is emptied, which matches the single-set rule kept
        // by addGroupSet.
        if (hanger1.transform.childCount == 1)
        {

            hanger1.transform.GetChild(0).transform.SetParent(superContainer.transform);
        }

        gameView.makeGroup(new ArrayList());
    }
    public void removeHanger2()
    {
        if (hanger2.transform.childCount == 1)
        {

            hanger2.transform.GetChild(0).transform.SetParent(superContainer.transform);
        }

        gameView.makeGroup(new ArrayList());
    }
    public void removeHanger3()
    {


        if (hanger3.transform.childCount == 1)
        {

            hanger3.transform.GetChild(0).transform.SetParent(superContainer.transform);
        }

        gameView.makeGroup(new ArrayList());
    }
    public void removeHanger4()
    {


        if (hanger4.transform.childCount == 1)
        {

            hanger4.transform.GetChild(0).transform.SetParent(superContainer.transform);
        }

        gameView.makeGroup(new ArrayList());
    }

    /// <summary>
    /// Holds the running timer coroutine and is cleared when the timer ends, so at most one timer
    /// started here runs at a time.
    /// </summary>
    Coroutine coroutine;

    /// <summary>
    /// Accepts ids 1 to 4; any other id falls through the switch and returns an empty array, as
    /// does an empty hanger.
    /// </summary>
    public ISFSArray getHanger(int id)
    {
        ISFSArray array = new SFSArray();
        switch (id)
        {
            case 1:
                if (hanger1.transform.childCount == 1)
                {
                    Transform set = hanger1.transform.GetChild(0);
                    for (int i = 0; i < set.childCount; i++)
                    {

                        CardProperty cp = set.GetChild(i).gameObject.GetComponent<CardProperty>();
                        // This assignment changes the card component itself, so the card keeps
                        // "NONE" as its user name after the call.
                        cp.userName = "NONE";
                        ISFSObject isf = cp.getData();

                        // A card whose CARD_INDEX is missing or blank is logged and left out, so
                        // the array can hold fewer entries than the set has cards.
                        if(isf.GetUtfString("CARD_INDEX")==null || isf.GetUtfString("CARD_INDEX").Trim()==""){
                            
                        Debug.Log("hanger1 Card Index not find*******************************************************************************" + isf.GetDump());
                        
                        }else{
                            
                                array.AddSFSObject(isf);
      }


                    }
                }
                break;
            case 2:
                if (hanger2.transform.childCount == 1)
                {
                    Transform set = hanger2.transform.GetChild(0);
                    for (int i = 0; i < set.childCount; i++)
                    {
                        CardProperty cp = set.GetChild(i).gameObject.GetComponent<CardProperty>();
                        cp.userName = "NONE";
                        ISFSObject isf = cp.getData();

                        if(isf.GetUtfString("CARD_INDEX")==null || isf.GetUtfString("CARD_INDEX").Trim()==""){
                            
                        Debug.Log("hanger2 Card Index not find*******************************************************************************" + isf.GetDump());
                        
                        }else{




                            array.AddSFSObject(isf);
                      
                        }

                    }
                }
                break;
            case 3:
                if (hanger3.transform.childCount == 1)
                {
                    Transform set = hanger3.transform.GetChild(0);
                    for (int i = 0; i < set.childCount; i++)
                    {
                        CardProperty cp = set.GetChild(i).gameObject.GetComponent<CardProperty>();
                        cp.userName = "NONE";
                        ISFSObject isf = cp.getData();

                        if(isf.GetUtfString("CARD_INDEX")==null || isf.GetUtfString("CARD_INDEX").Trim()==""){
                            
                        Debug.Log("hanger3 Card Index not find*******************************************************************************" + isf.GetDump());
                        
                        }else{



                            array.AddSFSObject(isf);
                        }

                    }
                }
                break;
            case 4:
                if (hanger4.transform.childCount == 1)
                {
                    Transform set = hanger4.transform.GetChild(0);
                    for (int i = 0; i < set.childCount; i++)
                    {
                        CardProperty cp = set.GetChild(i).gameObject.GetComponent<CardProperty>();
                        cp.userName = "NONE";
                        ISFSObject isf = cp.getData();

                        if(isf.GetUtfString("CARD_INDEX")==null || isf.GetUtfString("CARD_INDEX").Trim()==""){
                            
                        Debug.Log("hanger4 Card Index not find*******************************************************************************" + isf.GetDump());
                        
                        }else{




                            array.AddSFSObject(isf);
                       }

                    }
                }
                break;

        }

        return array;
    }

    /// <summary>
    /// The hangers are cleared on every call, even when a timer is already running and no new one
    /// is started.
    /// </summary>
    public void startTimer(int sec)
    {


        resetHangers();
        if (coroutine == null)
        {
            // The coroutine runs on Animations.Instance, so it keeps going while this component's
            // own object is inactive.
            coroutine = Animations.Instance.StartCoroutine(timer(sec));
        }
    }

    /// <summary>
    /// Rewrites the same prompt once per second for sec seconds; with sec = 3 it writes three times
    /// and ends after about three seconds, and with sec of 0 or less it ends at once.
    /// </summary>
    IEnumerator timer(int sec)
    {
        int seconds = sec;
        while (seconds > 0)
        {
            // A destroyed Text compares equal to null in Unity, so the loop stops early if the
            // label goes away.
            if (timerValues == null)
            {
                break;
            }
            timerValues.text = "Please group your cards and declare";
            seconds--;
            yield return new WaitForSeconds(1);
        }
        // Clearing the field lets the next startTimer call start a fresh timer.
        coroutine = null;

    }
    /// <summary>
    /// Unity's Destroy takes effect only at the end of the frame, so the hangers still report one
    /// child until then, and addGroupSet called in the same frame treats them as full.
    /// </summary>
    private void resetHangers()
    {
        if (hanger1.transform.childCount == 1)
        {
            Destroy(hanger1.transform.GetChild(0).gameObject);
        }
        if (hanger2.transform.childCount == 1)
        {
            Destroy(hanger2.transform.GetChild(0).gameObject);
        }
        if (hanger3.transform.childCount == 1)
        {
            Destroy(hanger3.transform.GetChild(0).gameObject);
        }
        if (hanger4.transform.childCount == 1)
        {
            Destroy(hanger4.transform.GetChild(0).gameObject);
        }


    }





}
