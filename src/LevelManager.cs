/*
 * Builds ten Level entries from the player's progress and hands them out by page, with page size
 * 12 and the current page kept in m_CurrPage. Levels above player.level are locked; unlocked ones
 * carry stars and best time from the player. SetLevel accepts a level only up to player.level and
 * stores it as curLevel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager:Single<LevelManager>
{
    private readonly List<Level> list = new List<Level>();
    private readonly int m_Level_Max = 10;
    private readonly int m_PageNum = 12;
    private int m_CurrPage = 1;

    public LevelManager()
    {
        // The constructor reads PlayerManager.Instance, so the player must exist before this is
        // built.
        InitLevel();
    }

    public List<Level> PageLevels()
    {
        // With ten levels and a page size of 12, the else branch runs.
        if (list.Count > m_PageNum)
        {
            return list.GetRange((m_CurrPage - 1) * m_PageNum, m_PageNum);
        }
        else
        {
            return list.GetRange((m_CurrPage - 1) * m_PageNum, list.Count);
        }
    }

    public List<Level> PrePageLevels()
    {
        if (m_CurrPage - 1 <= 0)
            return null;
        m_CurrPage--;

        return list.GetRange((m_CurrPage - 1) * m_PageNum, m_PageNum);
    }

    public List<Level> NextPageLevels()
    {
        // With 10 levels, 10 / 12 is 0 in integer division, so from page 1 this returns null.
        if (m_CurrPage > list.Count / m_PageNum)
            return null;
        m_CurrPage++;
        if (m_CurrPage * m_PageNum >= list.Count)
        {
            return list.GetRange((m_CurrPage - 1) * m_PageNum, list.Count - (m_CurrPage - 1) * m_PageNum);
        }
        return list.GetRange((m_CurrPage - 1) * m_PageNum, m_PageNum);
    }

    public void InitLevel()
    {
        list.Clear();
        int levelNum = PlayerManager.Instance.player.level;
        for (int i = 1; i <= m_Level_Max; i++)
        {
            Level lev = new Level();
            lev.Index = i;
            lev.Name = "Level" + i;
            if (i > levelNum)
            {
                lev.Lock = true;
            }
            else
            {
                lev.Lock = false;
                lev.Star = PlayerManager.Instance.player.GetStars(lev.Index);
                lev.BestTime = PlayerManager.Instance.player.GetBestTime(lev.Index);
            }

            list.Add(lev);
        }
    }

    public bool SetLevel(int lev)
    {
        // Zero stands for the player's highest unlocked level.
        if (lev == 0)
        {
            lev = PlayerManager.Instance.player.level;
        }
        if (lev <= 0 || lev > list.Count)
            return false;
        // With player.level 3, SetLevel(4) returns false and SetLevel(3) sets curLevel to 3.
        if (PlayerManager.Instance.player.level < lev)
            return false;
        else
            PlayerManager.Instance.player.curLevel = lev;
        return true;
    }
}
