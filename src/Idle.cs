/*
 * Idle state behaviour that picks a target on entry and decides the next state each frame. Healers
 * take the weakest ally, Ranged units the farthest enemy and the rest the nearest. While enemies
 * remain, a unit in range attacks once the clip passes its attackTime, and one out of range runs.
 */
using UnityEngine;


/// <summary>
/// 休闲状态
/// </summary>
public class Idle : StateBase
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (m_monster.monsterInfo.Type != (float)Type.Healer)
        {
            if (m_monster.monsterInfo.Type == (float)Type.Ranged)
            {
                m_monster.FindLongDistance();
            }
            else
            {
                m_monster.FindShortDistance();
            }
        }
        else
        {
            m_monster.FindCureMonster();
        }
        //停止移动，等待一会
        m_monster.MoveStop();
    }



    //休闲状态更新，监听战斗中怪物死亡，执行攻击动作等状态
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_monster.MoveStop();
        //生命值为0时，切换到死亡状态
        if (m_monster.monsterInfo.HP <= 0)
        {
            m_monster.SetTrigger("ToDeath");
            // SetTrigger resets the other triggers, so returning here keeps a later ToAttack or
            // ToRun from replacing ToDeath.
            return;
        }

        //如果战斗还未结束
        if (m_monster.GetTeamCount() != 0)
        {
            //在攻击范围内，切换到攻击动作
            if (m_monster.inDistance())
            {
                m_monster.MoveStop();
                //等待设定的时间点后再攻击
                if (stateInfo.normalizedTime >= m_monster.monsterInfo.attackTime)
                {
                    m_monster.SetTrigger("ToAttack");
                }
            }

            //不在攻击范围内往目标移动
            if (m_monster.GetTeamCount() > 0 && !m_monster.inDistance())
            {
                m_monster.SetTrigger("ToRun");
            }
        }
    }
}
