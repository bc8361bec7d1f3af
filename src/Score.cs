/*
 * Serializable record of one game's reputation, money, night count and whether it ended in
 * victory.
 */
using System;
using UnityEngine;

[Serializable()]
public class Score
{
    public int reputation;
    public int money;
    public int night;
    public bool victory;

    public Score (int reputation, int money, int night, bool victory)
    {
        this.reputation = reputation;
        this.money = money;
        this.night = night;
        this.victory = victory;
    }
}
