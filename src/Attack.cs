/*
 * Runs one attack swing as an animator state behaviour on the monster. Entering halts movement and
 * faces the target. The update plays the attack sound once at 35% of the clip, delivers one hit at
 * 50% by sending the target a message chosen by the attacker's Type, and requests Idle once the
 * clip reaches its end. Both flags are reset only on entry, so each entry yields at most one sound
 * and one hit.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 攻击动画状态机脚本
/// </summary>
public class Attack : StateBase
{
    /// <summary>
    /// Cleared after the hit is sent; without it every frame past 50% of the clip would deal damage
    /// again.
    /// </summary>
    bool attack = true;
    bool audioPlay =true;
    //进入攻击状态，动画开始时执行一次，用于数据的更改
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_monster.gameObject.SendMessage("AttackParticleStop");
        m_monster.MoveStop();
        if(m_monster.attackTarget!=null)
            m_monster.transform.LookAt(m_monster.attackTarget.transform.position);
        attack = true;
        audioPlay = true;
    }
    //攻击动画更新
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (m_monster.monsterInfo.HP <= 0)
        {
            m_monster.SetTrigger("ToDeath");
        }
        //攻击音效
        if(stateInfo.normalizedTime>=0.35f&&audioPlay)
        {
            m_monster.PlayAudio();
            audioPlay = false;
        }

        //攻击动作结束时过度到Idle状态
        if (stateInfo.normalizedTime>=1f)
        {
            m_monster.SetTrigger("ToIdle");
        }

        //设置攻击时间点，并假定此动画执行到规定时间点是攻击了敌人
        if (m_monster.attackTarget != null && stateInfo.normalizedTime >= 0.5f&&attack==true)
        {
            //判断特出兵种攻击类型
            m_monster.gameObject.SendMessage("AttackParticlePlay");
            // Melee, Artillery/Special and Boss send messages that pass the attacker itself, so
            // the target can apply splash or life steal; every other type sends just the Attack
            // value.
            if (m_monster.monsterInfo.Type == (float)Type.Melee)
            {
                //自带群攻
                m_monster.attackTarget.SendMessage("ReduceOwnBlood",m_monster);
            }
            else if (m_monster.monsterInfo.Type == (float)Type.Artillery || m_monster.monsterInfo.Type == (float)Type.Special)
            {
                //敌方被动群攻
                m_monster.attackTarget.SendMessage("ReduceEnemyBlood", m_monster);
            }
            else if(m_monster.monsterInfo.Type==(float)Type.Boss)
            {
                //攻击机制
                m_monster.attackTarget.SendMessage("ReduceAndCreate",m_monster);
            }
            else
            {
                //普通类型兵种
                m_monster.attackTarget.SendMessage("ReduceBlood", m_monster.monsterInfo.Attack);
            }
            attack = false;
        }

    }
    //攻击动画结束
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }



}
