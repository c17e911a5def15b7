/*
 * Animator state behaviour for a monster's moving phase. On entry it picks a target by type and
 * starts moving toward it. Healers look for a monster to cure, Ranged monsters look for a
 * long-distance target, and all other types look for a short-distance target. Each update goes
 * idle when GetTeamCount returns zero or inDistance is true; otherwise it picks the target again
 * and keeps moving.
 */
using UnityEngine;

public class Run : StateBase
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(m_monster.monsterInfo.Type == (float)Type.Healer)
        {
            m_monster.FindCureMonster();
        }
        else if(m_monster.monsterInfo.Type == (float)Type.Ranged)
        {
            m_monster.FindLongDistance();
        }
        else
        {
            m_monster.FindShortDistance();
        }
        m_monster.MoveStart();
        m_monster.MoveToTarget(m_monster.attackTarget);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Death is checked first, so a dead monster stops and leaves the state instead of picking
        // a new target.
        if (m_monster.monsterInfo.HP <= 0)
        {
            m_monster.MoveStop();
            m_monster.SetTrigger("ToDeath");
            return;
        }

        if (m_monster.GetTeamCount() == 0 || m_monster.inDistance())
        {
            m_monster.SetTrigger("ToIdle");
        }
        else
        {
            if(m_monster.monsterInfo.Type == (float)Type.Healer)
            {
                m_monster.FindCureMonster();
            }
            else if (m_monster.monsterInfo.Type == (float)Type.Ranged)
            {
                m_monster.FindLongDistance();
            }
            else
            {
                m_monster.FindShortDistance();
            }
            m_monster.MoveToTarget(m_monster.attackTarget);
            m_monster.MoveStart();
        }
    }
}
