/*
 * Plain singleton, created on first access to Instance, holding the Blue and Red unit lists that
 * targeting and the win checks read. GetRedTeam and GetBlueTeam append every object currently
 * carrying the tag without checking for duplicates, so callers run Clear first. Units leave the
 * lists through Monster.Death.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterManager
{
    //实例
    private static MonsterManager m_instance;

    //用来存储入场兵种
    public List<GameObject> blueTeam = new List<GameObject>();
    //用来存储入侵怪物
    public List<GameObject> redTeam = new List<GameObject>();
    //单例
    public static MonsterManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new MonsterManager();
            }
            return m_instance;
        }
    }

    //清空信息
    public void Clear()
    {
        blueTeam.Clear();
        redTeam.Clear();
    }
    //获得红色团队
    public void GetRedTeam()
    {
        // FindGameObjectsWithTag returns only active objects.
        GameObject[] gs = GameObject.FindGameObjectsWithTag("Red");
        foreach (GameObject b in gs)
        {
            redTeam.Add(b);
        }
    }
    //获得蓝色团队
    public void GetBlueTeam()
    {
        GameObject[] gs = GameObject.FindGameObjectsWithTag("Blue");
        foreach (GameObject b in gs)
        {
            blueTeam.Add(b);
        }
    }
    public int GetRedCount()
    {
        return redTeam.Count;
    }
    public int GetBlueCount()
    {
        return blueTeam.Count;
    }
}
