/*
 * Wraps the shared Player with coin and ticket arithmetic. The Add methods raise a balance; the
 * Get methods spend only when the balance covers the amount and report whether they did.
 */
using UnityEngine;

public class PlayerManager
{
    public static PlayerManager Instance;

    public Player player = new Player();
    public PlayerManager()
    {
        Instance = this;
    }

    public void AddCoins(int num)
    {
        player.Coins += num;
    }

    /// <summary>
    /// With 100 coins, GetCoins(150) returns false and leaves the balance unchanged; GetCoins(100)
    /// leaves 0.
    /// </summary>
    public bool GetCoins(int num)
    {
        if (num <= player.Coins)
        {
            player.Coins -= num;
            return true;
        }
        return false;
    }

    public void AddTickets(int num)
    {
        player.Tickets += num;
    }

    public bool GetTickets(int num)
    {
        if (num <= player.Tickets)
        {
            player.Tickets -= num;
            return true;
        }
        return false;
    }
}
