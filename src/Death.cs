/*
 * Unregisters the unit from its team and removes its navigation agent on entry, then destroys it
 * when the clip ends, taking the parent object instead for Artillery units.
 */
using UnityEngine;

public class Death : StateBase
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_monster.Death();
       
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(stateInfo.normalizedTime>=1f)
        {
            if (m_monster.monsterInfo.Type != (float)Type.Artillery)
                Destroy(m_monster.gameObject);
            else
                Destroy(m_monster.transform.parent.gameObject);
        }
    }
}
