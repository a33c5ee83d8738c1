using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The table's info panel: bet, game id and type, prize, game clock, round, the tournament box
/// (id, level, level countdown) and the user's real chips.
/// </summary>
public class GameInfoView : MonoBehaviour
{
    public Text bet;
    public Text gameId;
    public Text gameSubType;
    public Text gameType;
    public Text prize;
    public Text timer;
    public Text round;
    public Text tournaId;
    public Text currentLevel;
    public Text levelTimer;
    public Text accountRealChips;
    public GameObject prizeBox;
    public GameObject tournaBox;
    public GameObject accountRealChipsBox;

    /// <summary>
    /// Each startTimerLevel call takes a new number, so an older countdown stops writing.
    /// </summary>
    private int levelTimerCount = 0;

    public void setBet(string value)
    {
        bet.text = value;
    }

    public void setGameId(string value)
    {
        gameId.text = value;
    }

    public void setGameSubType(string value)
    {
        gameSubType.text = value == null ? "" : Constants.KeyValue.value(value);
    }

    public void setGameType(string value)
    {
        gameType.text = value == null ? "" : Constants.KeyValue.value(value);
    }

    public void setPrize(string value)
    {
        prize.text = value;
    }

    public void setTimer(string value)
    {
        timer.text = value;
    }

    public void setRound(string value)
    {
        round.text = value;
    }

    public void setTournaId(string value)
    {
        tournaId.text = value;
    }

    public void setCurrentLevel(string value)
    {
        currentLevel.text = value;
    }

    public void setActiveTournaBox(bool active)
    {
        tournaBox.SetActive(active);
    }

    public void prizeEnable(bool enable)
    {
        prizeBox.SetActive(enable);
    }

    public void enableAccountRealChips(bool enable)
    {
        accountRealChipsBox.SetActive(enable);
    }

    public void setAccountRealChips()
    {
        User user = ApplicationModel.user;
        accountRealChips.text = (user == null || user.realChipsStr == null) ? "" : "₹" + user.realChipsStr;
    }

    /// <summary>
    /// Counts down to 00:00 once a second, e.g. 125 shows "02:05" first.
    /// </summary>
    public IEnumerator startTimerLevel(int seconds)
    {
        int count = ++levelTimerCount;
        while (seconds >= 0 && this != null && count == levelTimerCount)
        {
            levelTimer.text = (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
            yield return new WaitForSeconds(1f);
            seconds--;
        }
    }
}
