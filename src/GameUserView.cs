using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One seat at the table: name, chips, dealer mark, rank, enabled look, turn timer and chat
/// bubble. The seat also has the children "TimerImage", "CardsContainer" and "CardsImage" that
/// other scripts find by name.
/// </summary>
public class GameUserView : MonoBehaviour
{
    public Text userFullName;
    public Text userTableChips;
    public Text userRank;
    public Text timerText;
    public Text messageText;
    public Image profileImage;
    public GameObject dealer;
    public GameObject timer;
    public GameObject message;
    /// <summary>
    /// Greys the seat out while the player is not in the hand (dropped, waiting, left).
    /// </summary>
    public GameObject disabledMask;

    private string userName;
    private string profileUrl;
    private int messageCount = 0;

    public string getUserName()
    {
        return userName;
    }

    public Text getTimerTextObject()
    {
        return timerText;
    }

    public void setTimer(bool enable)
    {
        timer.SetActive(enable);
        if (!enable)
        {
            timerText.text = "";
        }
    }

    public void setUserEnable(bool enable)
    {
        disabledMask.SetActive(!enable);
    }

    public void setUserFullName(string fullName)
    {
        userFullName.text = fullName;
    }

    public void setUserName(string userName)
    {
        this.userName = userName;
    }

    /// <summary>
    /// The picture is downloaded only when the url changes.
    /// </summary>
    public void setProfileUrl(string url)
    {
        if (url == null || url.Trim() == "" || url == profileUrl)
        {
            return;
        }
        profileUrl = url;
        DashboardView.loadImage(url, profileImage);
    }

    public void setUserTableChips(string chips)
    {
        userTableChips.text = chips;
    }

    public void setDealer(bool isDealer)
    {
        dealer.SetActive(isDealer);
    }

    public void setUserRank(string rank)
    {
        userRank.text = rank;
    }

    /// <summary>
    /// Shows the chat bubble for 3 seconds; a newer message restarts the time.
    /// </summary>
    public void showMessage(string msg)
    {
        messageText.text = msg;
        message.SetActive(true);
        Animations.Instance.StartCoroutine(hideMessage(++messageCount));
    }

    private IEnumerator hideMessage(int count)
    {
        yield return new WaitForSeconds(3f);
        if (this != null && count == messageCount)
        {
            message.SetActive(false);
        }
    }
}
