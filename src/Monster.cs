/*
 * Controls one unit's targeting, movement and health. Awake hands this component to every
 * StateBase on its Animator, and those states call the target searches, MoveStop and SetTrigger
 * here. Targets come from MonsterManager's team lists, chosen by comparing this object's tag, Red
 * or Blue. The Reduce methods run on the struck unit when the Attack state sends them by name, and
 * Death removes the unit from its team list so counts and later searches no longer see it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

//怪物控制脚本
public class Monster : MonoBehaviour
{
    //怪物信息
    public MonsterInfo monsterInfo = new MonsterInfo();
    //怪物攻击目标
    public GameObject attackTarget;
    //怪物特殊攻击
    public SpecialAttack specialAttack = new SpecialAttack();
    //怪物动画
    Animator m_anim;
    //导航
    NavMeshAgent m_navMeshAgent;
    
    //怪物攻击音效
    public AudioClip attackClip;
    AudioSource m_audio;

    private void Awake()
    {
        m_navMeshAgent = gameObject.GetComponent<NavMeshAgent>();
        m_anim = gameObject.GetComponent<Animator>();


        
        
        //为所有状态机设置此脚本，因为StateBase包含的内容为公用的，分开设置比较方便。
        StateBase[] stateBases = m_anim.GetBehaviours<StateBase>();
        // Done in Awake, before any Update, so the states already hold m_monster when the Animator
        // runs them.
        foreach (var stateBase in stateBases)
        {
            stateBase.m_monster = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        m_audio = gameObject.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.P))
        {
            Debug.Log("this is " + gameObject.name + "  target:" + attackTarget);
        }
    }

    //攻击音效
    public void PlayAudio()
    {
        if(attackClip!=null)
        {
            // 0.2 scales the clip's volume.
            m_audio.PlayOneShot(attackClip, 0.2f);
        }
    }

    //移动到攻击目标
    public void MoveToTarget(GameObject target)
    {
        // Dead units ignore movement requests; a missing target sends the unit back to Idle, whose
        // entry picks a new one.
        if (monsterInfo.HP > 0)
        {
            //目标不为空，设置目标为导航终点
            if (target != null)
            {
                m_navMeshAgent.SetDestination(target.transform.position);
            }
            //状态切换
            else
            {
                SetTrigger("ToIdle");
            }
        }
    }


    //寻找最近的怪兽
    public GameObject FindShortDistance()
    {
        // Starting at 1000 means enemies 1000 units away or more are never chosen, and the result
        // stays null.
        float minDistance = 1000;
        GameObject target = null;
        // Blue units search redTeam and Red units search blueTeam; any other tag leaves the target
        // null.
        if (gameObject.tag == "Blue")
        {
            foreach (var b in MonsterManager.Instance.redTeam)
            {
                float temp = Vector3.Distance(b.transform.position, transform.position);
                if (minDistance > temp)
                {
                    minDistance = temp;
                    target = b;
                }
            }
        }
        if (gameObject.tag == "Red")
        {
            foreach (var b in MonsterManager.Instance.blueTeam)
            {
                if(b!=null)
                {
                    float temp = Vector3.Distance(b.transform.position, transform.position);
                    if (minDistance > temp)
                    {
                        minDistance = temp;
                        target = b;
                    }
                }

            }
        }
        // Overwritten even with null, which inDistance and MoveStop treat as no target.
        attackTarget = target;
        return target;
    }


    //寻找最远的怪物
    public GameObject FindLongDistance()
    {
        // Starting at 0 lets any enemy at positive distance win; ties keep the earlier list entry.
        float maxDistance = 0;
        //防止没有找到攻击目标
        GameObject target = null;
        if (gameObject.tag == "Blue")
        {
            foreach (var b in MonsterManager.Instance.redTeam)
            {
                float temp = Vector3.Distance(b.transform.position, transform.position);
                if (maxDistance < temp)
                {
                    maxDistance = temp;
                    target = b;
                }
            }
        }
        if (gameObject.tag == "Red")
        {
            foreach (var b in MonsterManager.Instance.blueTeam)
            {
                float temp = Vector3.Distance(b.transform.position, transform.position);
                
                if (maxDistance < temp)
                {
                    maxDistance = temp;
                    target = b;
                }
            }
        }
        attackTarget = target;
        return target;
    }

    public void SetTrigger(string name)
    {
        // All four triggers are reset first, so a trigger left pending from an earlier frame
        // cannot fire a second transition after the requested one.
        m_anim.ResetTrigger("ToIdle");
        m_anim.ResetTrigger("ToDeath");
        m_anim.ResetTrigger("ToRun");
        m_anim.ResetTrigger("ToAttack");
        m_anim.SetTrigger(name);
    }

    /// <summary>
    /// Returns the opposing team's size, which Idle uses to decide whether fighting continues;
    /// untagged units get 0.
    /// </summary>
    public int GetTeamCount()
    {
        if (gameObject.tag == "Red")
        {
            return MonsterManager.Instance.GetBlueCount();
        }
        else if (gameObject.tag == "Blue")
        {
            return MonsterManager.Instance.GetRedCount();
        }
        return 0;
    }
    public int GetOurTeamCount()
    {
        if (gameObject.tag == "Blue")
        {
            return MonsterManager.Instance.GetBlueCount();
        }
        else if (gameObject.tag == "Red")
        {
            return MonsterManager.Instance.GetRedCount();
        }
        return 0;
    }
    /// <summary>
    /// Removing the unit from its list lowers the count that ButtonManager's win and defeat checks
    /// read.
    /// </summary>
    public void Death()
    {
        attackTarget = null;
        if (gameObject.tag == "Red")
        {
            MonsterManager.Instance.redTeam.Remove(gameObject);
        }
        else if (gameObject.tag == "Blue")
        {
            MonsterManager.Instance.blueTeam.Remove(gameObject);
        }
        Destroy(m_navMeshAgent);
    }
    public void MoveStop()
    {
        // Dead units are skipped. When a target exists, the unit turns to face it before stopping.
        if (monsterInfo.HP > 0)
        {
            if (attackTarget != null)
            {
                transform.LookAt(attackTarget.transform.position);
                m_navMeshAgent.isStopped = true;
            }
            else
            {
                m_navMeshAgent.isStopped = true;
            }
        }
    }

    public void MoveStart()
    {
        if (monsterInfo.HP > 0)
        {
            m_navMeshAgent.isStopped = false;
        }
    }

    //distance to Enemy
    public bool inDistance()
    {
        // False with no target, so Idle triggers Run while enemies remain.
        return attackTarget != null && Vector3.Distance(attackTarget.transform.position, transform.position) <= monsterInfo.attackDistance;
    }

    public void ReduceBlood(float blood)
    {
        // A negative amount heals, and the result is capped at maxHP. Example: HP 90, maxHP 100
        // and blood -20 gives 100 instead of 110.
        if (monsterInfo.HP - blood > monsterInfo.maxHP)
        {
            monsterInfo.HP = monsterInfo.maxHP;
        }
        else
        {
            monsterInfo.HP -= blood;
        }
    }
    /// <summary>
    /// Runs on the struck unit. The splash centres on the attacker and
    /// skips this unit, which takes the full Attack instead.
    /// </summary>
    public void ReduceOwnBlood(Monster attacker)
    {
        if (attacker.gameObject.tag == "Blue")
        {
            foreach (var t in MonsterManager.Instance.redTeam)
            {
                if (Vector3.Distance(t.transform.position, attacker.transform.position) <= attacker.specialAttack.ownAttackDistance)
                {
                    if (t != gameObject)
                        t.GetComponent<Monster>().ReduceBlood(attacker.specialAttack.ownAttack);
                }
            }
        }
        else
        {
            foreach (var t in MonsterManager.Instance.blueTeam)
            {
                if (Vector3.Distance(t.transform.position, attacker.transform.position) <= attacker.specialAttack.ownAttackDistance)
                {
                    if (t != gameObject)
                        t.GetComponent<Monster>().ReduceBlood(attacker.specialAttack.ownAttack);
                }
            }
        }
        // The struck unit takes the full Attack directly, without the maxHP cap in ReduceBlood.
        monsterInfo.HP -= attacker.monsterInfo.Attack;
    }

    /// <summary>
    /// Runs on the struck unit: its teammates within enemyAttackDistance of it take the attacker's
    /// enemyAttack, then it takes the attacker's full Attack. The team is chosen from this unit's
    /// own tag.
    /// </summary>
    public void ReduceEnemyBlood(Monster m)
    {
        if (gameObject.tag == "Red")
        {
            foreach (var t in MonsterManager.Instance.redTeam)
            {
                if (Vector3.Distance(t.transform.position, transform.position) <= m.specialAttack.enemyAttackDistance)
                {
                    if (t != gameObject)
                        t.GetComponent<Monster>().ReduceBlood(m.specialAttack.enemyAttack);
                }
            }
        }
        else
        {
            foreach (var t in MonsterManager.Instance.blueTeam)
            {
                if (Vector3.Distance(t.transform.position, transform.position) <= m.specialAttack.enemyAttackDistance)
                {
                    if (t != gameObject)
                        t.GetComponent<Monster>().ReduceBlood(m.specialAttack.enemyAttack);
                }
            }
        }
        monsterInfo.HP -= m.monsterInfo.Attack;
    }
    public void ReduceAndCreate(Monster m)
    {
        float blood = m.monsterInfo.Attack;
        // Struck units at or below half maxHP take 1.5 times Attack. Example: Attack 20 against HP
        // 40 of 100 deals 30, leaving HP 10, and the attacker gets ReduceBlood(-10), which heals
        // 10 up to its maxHP.
        if (monsterInfo.HP <= monsterInfo.maxHP / 2)
        {
            monsterInfo.HP -= blood*1.5f;
        }
        else
        {
            monsterInfo.HP -= blood;
        }

        m.ReduceBlood(-blood/2);
    }

    /// <summary>
    /// Chooses the lowest-HP non-healer on this unit's own team, so a healer never picks itself.
    /// Units at 1000 HP or more are never picked, and attackTarget becomes null when nothing
    /// qualifies.
    /// </summary>
    public void FindCureMonster()
    {
        GameObject temp = null;
        float minHP = 1000;
        if (gameObject.tag == "Blue")
        {
            foreach (GameObject team in MonsterManager.Instance.blueTeam)
            {
                Monster monster = team.GetComponent<Monster>();
                if (monster.monsterInfo.HP < minHP&&monster.monsterInfo.Type!=(float)Type.Healer)
                {
                    minHP = monster.monsterInfo.HP;
                    temp = team;
                }
            }
        }
        if (gameObject.tag == "Red")
        {
            foreach (GameObject team in MonsterManager.Instance.redTeam)
            {
                Monster monster = team.GetComponent<Monster>();
                if (monster.monsterInfo.HP < minHP&&monster.monsterInfo.Type!=(float)Type.Healer)
                {
                    minHP = monster.monsterInfo.HP;
                    temp = team;
                }
            }
        }
        attackTarget = temp;
    }
}


/// <summary>
/// Serializable so these per-unit stats can be set in the Inspector on the Monster component.
/// </summary>
[System.Serializable]
public class MonsterInfo
{
    //血量
    public float HP;
    //最大血量
    public float maxHP;
    //攻击力
    public float Attack;
    //怪物种类
    public float Type;
    //攻击距离
    public float attackDistance;
    //攻击动作设定值
    public float attackTime;
    //兵种消耗
    public int cost;
}
