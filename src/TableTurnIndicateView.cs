using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Seat markers on a table's tab: 2 or 6 slots, the taken ones marked, and the one whose turn it
/// is. Indexes follow the board's list with the user first (0 = user).
/// </summary>
public class TableTurnIndicateView : MonoBehaviour
{
    public Image[] seats;
    public Sprite emptySeat;
    public Sprite playerSeat;
    public Sprite turnSeat;

    private int slots = 6;
    private int players = 0;

    public void updatePlayer(bool twoPlayers, int count)
    {
        slots = twoPlayers ? 2 : 6;
        players = count;
        for (int i = 0; i < seats.Length; i++)
        {
            seats[i].gameObject.SetActive(i < slots);
            seats[i].sprite = i < players ? playerSeat : emptySeat;
        }
    }

    public void activePlayer(bool twoPlayers, int index)
    {
        updatePlayer(twoPlayers, players);
        if (index >= 0 && index < slots && index < seats.Length)
        {
            seats[index].sprite = turnSeat;
        }
    }
}
